// The start. The engine would load the front end's scene and run frames; this plays that part and
// no more: it builds the scene in the engine stand-in (the sheets of data/, the save data,
// achievements, the store and the screens), runs frames until the loading screen has handed over
// to the main menu and exits 0 then, or 1 if that doesn't happen within 30 s of game time.
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main()
    {
        // As the engine loads a scene: objects inactive, scripts added and set up, then activated.
        GameObject data = new GameObject("GoogleData");
        data.SetActive(false);
        data.AddComponent<GoogleDataController>();
        string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.tsv");
        Array.Sort(files);
        foreach (string file in files)
        {
            GlobalData sheet = data.AddComponent<GlobalData>();
            sheet.Name = Path.GetFileNameWithoutExtension(file);
            sheet.Data = File.ReadAllText(file);
        }

        GameObject game = new GameObject("GameData");
        game.SetActive(false);
        game.AddComponent<GlobalGameData>();
        game.AddComponent<AchievementController>();
        game.AddComponent<StoreController>();

        GameObject frontend = new GameObject("Frontend");
        frontend.SetActive(false);
        GameObject menu = new GameObject("MainMenu");
        menu.transform.parent = frontend.transform;
        menu.SetActive(false);
        GameObject loading = new GameObject("Loading");
        loading.transform.parent = frontend.transform;
        UILabel label = loading.AddComponent<UILabel>();
        loading.AddComponent<WaitForGoogle>().label = label;
        FrontendMaster master = frontend.AddComponent<FrontendMaster>();
        master.Roots = new GameObject[(int)FrontendMaster.Screens.Loading + 1];
        master.Roots[(int)FrontendMaster.Screens.MainMenu] = menu;
        master.Roots[(int)FrontendMaster.Screens.Loading] = loading;

        data.SetActive(true);
        game.SetActive(true);
        frontend.SetActive(true);

        string shown = null;
        while (Time.time < 30f)
        {
            Engine.Frame();
            if (label.text != shown)
                Console.WriteLine("Loading screen: " + (shown = label.text));
            if (menu.activeSelf && !loading.activeSelf)
            {
                Console.WriteLine("Main menu shown after " + Time.time.ToString("0.00") + " s");
                return 0;
            }
        }
        Console.WriteLine("The main menu did not come within 30 s");
        return 1;
    }
}
