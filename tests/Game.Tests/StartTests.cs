/*
 * Starts the game from scene 0 and checks the menu scene's results: its GameManager and main menu,
 * the checkIs value stored as fullfx, the font language matching the manager's, and the music and
 * service objects.
 */
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
    // Scene 0's boot script loads the menu, whose GameManager sets up profiles and language.
    [Fact]
    public void BootSceneMovesOnToTheMenuWhichSetsUpProfilesAndLanguage()
    {
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);

        Assert.Equal(1, Application.loadedLevel);
        Assert.True(GameManager.gManager);
        Assert.True(GameManager.gManager.mainMenu);
        // The nullfx default differs from the expected value, so this passes only if the menu
        // stored checkIs.
        Assert.Equal("fullfx", OS_GameplayClass.Upgrade.GameInfo.LoadStringStatic("checkIs", "nullfx"));
        Assert.Equal(GameManager.gManager.lanID, OS_ProcessorStatic.Fonts.languageID);
        Assert.True(GameObject.Find("MusicManager").GetComponent<MusicManager>());
        Assert.True(GameObject.Find("Services").GetComponent<GoogleLoadManager>());
    }
}
