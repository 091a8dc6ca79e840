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
    // TouchManagment; the menu also has the profile panel's ProfileScript, which reads the saved profiles back, and
    // the map shows the count of hunter levels.
    private static void Menu(bool mainMenu)
    {
        GameManager gm = NewGameManager();
        gm.mainMenu = mainMenu;
        gm.mainMap = !mainMenu;
        if (!mainMenu) gm.allHunterLevel = Label("AllHunterLevel");
        Camera();
        if (mainMenu) new GameObject("Profiles").AddComponent<ProfileScript>();
    }

    // Scene 3: the loading page that opens the chosen level (or goes back to the map or menu). Its Continue button
    // (id 200) turns the page off, which shows the level's camera.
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
        ItemsSelectionScript next = lp.activeContinue.AddComponent<ItemsSelectionScript>();
        next.id = 200;
        next.target = page;
    }

    // Scenes 4 and up: a level, with its GameManager and HUD texts, the camera with TouchManagment (and the info frame
    // it shows for a new kind of enemy) and the castle (tagged "player", which GameManager's Awake looks for and the
    // enemies swim to). Endless and arena levels show the highscore root, its progress bar and texts; endless levels
    // also the kill level-up banner with its texts.
    public static void Level()
    {
        GameManager gm = NewGameManager();
        gm.playerHealthHUD = Label("HealthHUD");
        gm.gemRequirementHUD = Label("GemRequirementHUD");
        gm.waveHUD = Label("WaveHUD");
        gm.coinScoreHUD = Label("CoinHUD");
        gm.highscoreRoot = new GameObject("HighscoreRoot");
        gm.highscoreProgress = Child("HighscoreProgress", gm.highscoreRoot);
        gm.highscoreProgress.AddComponent<Renderer>();
        gm.highscoreHUD = Label("HighscoreHUD", gm.highscoreRoot);
        gm.highscoreKillHUD = Label("HighscoreKillHUD", gm.highscoreRoot);
        gm.lastHighscoreHUD = Label("LastHighscoreHUD", gm.highscoreRoot);
        gm.highscoreKillLevelUpRoot = Child("KillLevelUp", gm.highscoreRoot);
        gm.highscoreKillLevelUpHUD = Label("KillLevelUpHUD", gm.highscoreKillLevelUpRoot);
        gm.highscoreNextKillNumberHUD = Label("NextKillNumberHUD", gm.highscoreKillLevelUpRoot);
        gm.gemsNumberByKillHUD = Label("GemsByKillHUD", gm.highscoreKillLevelUpRoot);
        gm.highscoreKillLevelUpRoot.SetActive(false);
        gm.highscoreRoot.SetActive(false);
        Camera().makeingGameInfoSys = InfoFrame();
        new GameObject("Castle").tag = "player";
    }

    private static GameManager NewGameManager()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.gameFonts = new[] { new gFonts(), new gFonts() };
        // Each language's two text tables and achievement texts, up to the highest id read (235, 70 and 119).
        gm.languageText = new[] { Table(236), Table(236), Table(71), Table(71) };
        gm.achievementText = new[] { Table(120), Table(120) };
        gm.gemHUD = Label("GemHUD");
        gm.googleConnectText = new GameObject("GoogleConnectText").AddComponent<UnityEngine.UI.Text>();
        gm.MessageManager = new GameObject("MessageManager");
        MessageBox(gm.MessageManager);
        gm.weatherController = new[] { new GameObject("Weather_0"), new GameObject("Weather_1") };
        foreach (GameObject weather in gm.weatherController) weather.SetActive(false);
        gm.SFX_Items = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Items_b = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Shooting = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Destroy = gm.gameObject.AddComponent<AudioSource>();
        gm.SFX_Lose = gm.gameObject.AddComponent<AudioSource>();
        gm.activeAchievements = EngineHost.Prefab("ActiveAchievements");
        gm.activeAchievements.AddComponent<AchievementManager>().receivedItems = true;
        GameObject row = Child("Achievement", gm.activeAchievements);
        row.AddComponent<ItemsSelectionScript>();
        foreach (string name in new[] { "_TitleAchieve", "_AchieveText", "_EarnpointNumber" }) Label(name, row);
        gm.musicPrefab = EngineHost.Prefab("MusicManager");
        gm.musicPrefab.AddComponent<AudioSource>();
        gm.musicPrefab.AddComponent<MusicManager>();
        return gm;
    }

    private static TouchManagment Camera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<UnityEngine.Camera>();
        return cam.AddComponent<TouchManagment>();
    }

    // The message dialog's parts, found by name under GameManager's message root (MessageManager.BuildMessage): the
    // yes button confirms (id 410), no and OK close the dialog (204), the link button opens the news link (2120).
    private static void MessageBox(GameObject root)
    {
        Child("_MSG_Manager", root).AddComponent<Animator>();
        foreach (string name in new[] { "_SmallMessage", "_BigMessage", "_LoadingMessage", "_msg_true_icon", "_msg_ok_icon" })
            Child(name, root);
        foreach (string name in new[] { "_MSGIconA", "_MSGIconB", "_MSGIconC", "_iconCastomize" })
            Child(name, root).AddComponent<Renderer>();
        foreach (string name in new[] { "_msgDescription", "_titleDescription", "_msg_true_title", "_msg_ok_title", "_msg_ok_number",
            "_msg_true_number", "_MSGIconAText", "_MSGIconBText", "_MSGIconCText", "_bigMsgDescription", "_titleDescriptionBig",
            "_bigmsg_ok_title", "_bigmsg_ok_number" })
            Label(name, root);
        foreach ((string name, int id) in new[] { ("hud_msg_true", 410), ("hud_msg_false", 204), ("hud_msg_ok", 204), ("hud_bigmsg_url", 2120) })
        {
            ItemsSelectionScript button = Child(name, root).AddComponent<ItemsSelectionScript>();
            button.id = id;
            button.target = root;
        }
    }

    // The info frame for a new kind of enemy (ids 1 to 29): its icon, and a title and text line per id in each
    // language's table.
    private static GameObject InfoFrame()
    {
        GameObject frame = EngineHost.Prefab("_NewItemsInfo");
        inGInfo info = frame.AddComponent<InGameNewInfoFrame>().infoGame;
        info.infoIcon = Child("Icon", frame);
        info.infoIcon.AddComponent<Renderer>();
        info.titleText = Label("Title", frame);
        info.infoText = Label("Text", frame);
        info.infoTextAssets = new[] { Table(2 * 29), Table(2 * 29) };
        info.infoTexture = new Texture[29];
        return frame;
    }

    // A text table as the scripts read it, one line per text id: blank placeholder lines.
    private static TextAsset Table(int lines)
    {
        return new TextAsset(new string('\n', lines));
    }

    // A blank text label: a TextMesh showing its text as set.
    private static PersianTextFixed Label(string name, GameObject parent = null)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<TextMesh>();
        PersianTextFixed text = go.AddComponent<PersianTextFixed>();
        text.persianActive = false;
        return text;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }
}
