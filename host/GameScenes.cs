// The scenes the scripts load, as the start gives them: for each, the root scripts the code itself looks for
// there, on blank objects (blank art, empty texts) and nothing more. Scenes are not written; this is the list.
using System;
using UnityEngine;

public static class GameScenes
{
    public const int FirstLevelScene = 4;
    public const int LevelCount = 20;

    public static void Register()
    {
        var scenes = new (string name, Action build)[FirstLevelScene + LevelCount];
        scenes[0] = ("StartScreen", Boot);
        scenes[1] = ("MainMenu", () => Menu(mainMenu: true));
        scenes[2] = ("LevelsMap", () => Menu(mainMenu: false));
        scenes[3] = ("LoadingMenu", Loading);
        for (int i = 1; i <= LevelCount; i++)
            scenes[FirstLevelScene + i - 1] = ("Level_" + i, Level);
        EngineHost.SetScenes(scenes);
    }

    // Scene 0: the boot script moves on to the next scene by itself. The Play Games save and load managers sit on
    // the ad plugin's object, which keeps itself alive across scenes: they are there before the menu's first save.
    private static void Boot()
    {
        new GameObject("ConnectionManager").AddComponent<ConnctionScript>();
        GameObject services = new GameObject("Services");
        services.AddComponent<GoogleGameSave>();
        GameObject coEvent = new GameObject("CoEvent");
        coEvent.transform.SetParent(services.transform);
        services.AddComponent<GoogleLoadManager>().coEvent = coEvent;
        services.AddComponent<AdadPlugin>();
    }

    // Scene 1 (menu) and 2 (levels map): GameManager (which brings in the music manager) and the camera with
    // TouchManagment; the menu also has the profile panel's ProfileScript, which reads the saved profiles back.
    private static void Menu(bool mainMenu)
    {
        GameManager gm = NewGameManager();
        gm.mainMenu = mainMenu;
        gm.mainMap = !mainMenu;
        Camera();
        if (mainMenu) new GameObject("Profiles").AddComponent<ProfileScript>();
    }

    // Scene 3: the loading page that opens the chosen level (or goes back to the map or menu).
    private static void Loading()
    {
        GameObject page = new GameObject("LoadingPage");
        LoadingPage lp = page.AddComponent<LoadingPage>();
        lp.randomHint = new GameObject("Hints");
        new GameObject("Hint").transform.SetParent(lp.randomHint.transform);
        new GameObject("Hint").transform.SetParent(lp.randomHint.transform);
        lp.loadingBar = new GameObject("LoadingBar");
        lp.activeContinue = new GameObject("Continue");
        lp.activeContinue.transform.SetParent(page.transform);
        lp.activeContinue.SetActive(false);
    }

    // Scenes 4 and up: a level, with its GameManager, the camera with TouchManagment and the castle (tagged
    // "player", which GameManager's Awake looks for and the enemies swim to).
    public static void Level()
    {
        NewGameManager();
        Camera();
        new GameObject("Castle").tag = "player";
    }

    private static GameManager NewGameManager()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.gameFonts = new[] { new gFonts(), new gFonts() };
        gm.languageText = new[] { new TextAsset(""), new TextAsset(""), new TextAsset(""), new TextAsset("") };
        gm.achievementText = new[] { new TextAsset(""), new TextAsset("") };
        gm.googleConnectText = new GameObject("GoogleConnectText").AddComponent<UnityEngine.UI.Text>();
        gm.MessageManager = new GameObject("MessageManager");
        gm.weatherController = new[] { new GameObject("Weather_0"), new GameObject("Weather_1") };
        foreach (GameObject weather in gm.weatherController) weather.SetActive(false);
        gm.SFX_Items = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Items_b = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Shooting = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Destroy = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Lose = gm.gameObject.AddComponent<AudioSource>();
        gm.activeAchievements = EngineHost.Prefab("ActiveAchievements");
        gm.activeAchievements.AddComponent<AchievementManager>();
        gm.musicPrefab = EngineHost.Prefab("MusicManager");
        gm.musicPrefab.AddComponent<AudioSource>();
        gm.musicPrefab.AddComponent<MusicManager>();
        return gm;
    }

    private static void Camera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<UnityEngine.Camera>();
        cam.AddComponent<TouchManagment>();
    }
}
