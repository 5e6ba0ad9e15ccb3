/*
 * Builds a front end of three screen roots under a FrontendMaster and checks which root is active
 * after the loading wait and after a change-screen click. Screens() returns the roots as main
 * menu, loading and achievements, and the tests index them in that order.
 */
using UnityEngine;
using Xunit;

public class FrontendTests : SceneTest
{
    static GameObject[] Screens(out FrontendMaster master)
    {
        GameObject frontend = Make("Frontend");
        GameObject[] roots = { Make("MainMenu", frontend), Make("Loading", frontend), Make("Achievements", frontend) };
        master = frontend.AddComponent<FrontendMaster>();
        master.Roots = roots;
        return roots;
    }

    [Fact]
    public void LoadingScreenShowsProgressThenChangesToTheMainMenuOnceEverySheetIsIn()
    {
        GameObject data = Make("GoogleData");
        data.AddComponent<GoogleDataController>();
        GlobalData sheet = data.AddComponent<GlobalData>();
        sheet.Name = "LevelInfo";
        // One sheet with one data row is enough for the controller to become ready and for the
        // loading screen to give way.
        sheet.Data = "Row\tLevelName\n0\tFarm";
        FrontendMaster master;
        GameObject[] roots = Screens(out master);
        UILabel label = Add<UILabel>(roots[1]);
        roots[1].AddComponent<WaitForGoogle>().label = label;
        Activate(data, master.gameObject);

        Engine.Frame();
        // On the first frame the progress shows 0 percent as three digits followed by a trailing
        // space.
        Assert.Equal("WAITING FOR GOOGLE DOCS DATA 000% ", label.text);
        Assert.True(roots[1].activeSelf);

        Engine.Run(0.5f);
        Assert.True(roots[0].activeSelf);
        Assert.False(roots[1].activeSelf);
        Assert.False(roots[2].activeSelf);
    }

    [Fact]
    public void ButtonChangeScreenClickShowsTheChosenScreenAndHidesTheOthers()
    {
        FrontendMaster master;
        GameObject[] roots = Screens(out master);
        ButtonChangeScreen button = Add<ButtonChangeScreen>(roots[0], "AchievementsButton");
        // Achievements matches roots[2], which is the only root left active after the click.
        button.Screen = FrontendMaster.Screens.Achievements;
        Activate(master.gameObject);

        Click(button.gameObject);

        Assert.False(roots[0].activeSelf);
        Assert.False(roots[1].activeSelf);
        Assert.True(roots[2].activeSelf);
    }
}
