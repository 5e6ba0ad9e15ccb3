using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh scene of the engine stand-in, an empty PlayerPrefs file and a billing
/// stand-in that answers unpaid. Scenes are built as the engine loads one: objects inactive,
/// scripts added and set up, then activated.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.Reset();
        Messenger.Cleanup();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        PlayerPrefs.DeleteAll();
        BillingService.AnswerPaid = false;
        AbilityData.Busy = AbilityData.ControlInput = false;
    }

    public void Dispose()
    {
        Engine.Reset();
        Messenger.Cleanup();
    }

    /// <summary>A root object (inactive until Activate) or a child of parent.</summary>
    protected static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.parent = parent.transform;
        return go;
    }

    protected static T Add<T>(GameObject parent, string name = null) where T : Component
    {
        return (name == null ? parent : Make(name, parent)).AddComponent<T>();
    }

    protected static void Activate(params GameObject[] roots)
    {
        foreach (GameObject go in roots)
            go.SetActive(true);
    }

    /// <summary>GoogleDataController with one GlobalData per file of data/, run until every sheet is in.</summary>
    protected static GameObject LoadSheets()
    {
        GameObject data = Make("GoogleData");
        data.AddComponent<GoogleDataController>();
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.tsv"))
        {
            GlobalData sheet = data.AddComponent<GlobalData>();
            sheet.Name = Path.GetFileNameWithoutExtension(file);
            sheet.Data = File.ReadAllText(file);
        }
        Activate(data);
        Engine.Run(0.2f);
        Assert.True(GoogleDataController.Ready());
        return data;
    }

    /// <summary>The save data, achievements and store, as the front end's scene holds them.</summary>
    protected static GameObject Globals()
    {
        GameObject game = Make("GameData");
        game.AddComponent<GlobalGameData>();
        game.AddComponent<AchievementController>();
        game.AddComponent<StoreController>();
        Activate(game);
        Engine.Frame();
        return game;
    }

    /// <summary>A creep with a sphere collider at x on that layer, activated unless asked not to be.</summary>
    protected static UnitCreep Creep(float life, int layer, float x, string name = "Creep", bool activate = true)
    {
        GameObject go = Make(name);
        go.layer = layer;
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<SphereCollider>();
        UnitCreep c = go.AddComponent<UnitCreep>();
        c.life = life;
        if (activate)
            Activate(go);
        return c;
    }

    protected static int Logged(string text)
    {
        return Engine.Logs.FindAll(l => l.Contains(text)).Count;
    }

    protected static void Click(GameObject button)
    {
        button.SendMessage("OnClick");
    }
}
