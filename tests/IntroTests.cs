/*
 * Drives the intro scene frame by frame through the World helpers and checks where it ends up: the
 * lobby scene with the player and rifle data loaded, the consent dialog for a European culture,
 * and string lookup by language. Each scene test starts from World.Fresh, which gives it a reset
 * engine and an empty data folder.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests
{
    [Fact]
    public void IntroReachesLobbyOutsideEu()
    {
        // The default en-US culture is expected to give a player outside the GDPR countries with
        // country code US.
        World.Fresh();
        IntroLoading intro = IntroScene.Build();
        World.RunUntilLobby();

        Assert.Equal("1_Lobby", SceneManager.GetActiveScene().name);
        Assert.False(Common.isGDPRCountry);
        Assert.Equal(4, GameDataBase.GetInstance().rifleDatase.Count);
        Assert.Equal(1, Common.mainUserInfo.level);
        Assert.Equal("US", Common.mainUserInfo.countryCode);
        // The label cycles through one to three dots, so the test checks the pattern rather than
        // one frame's text.
        Assert.Matches(@"^Loading\.{1,3}$", intro.loadingLabel.text);
    }

    [Fact]
    public void EuPlayerTicksBothBoxesOnceAndConsentLasts()
    {
        // A German culture is expected to make the player a GDPR-country one, which brings up the
        // consent dialog.
        World.Fresh("de-DE");
        IntroLoading intro = IntroScene.Build();
        World.Run(90);
        Assert.True(intro.gdprController.gameObject.activeSelf);

        // Ticking only the top box must neither store consent nor close the dialog.
        intro.OnApplyPrivateTop();
        World.Run(30);
        Assert.True(intro.gdprController.gameObject.activeSelf);
        Assert.False(Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false));

        intro.OnApplyPrivateBottom();
        World.RunUntilLobby();
        Assert.True(Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false));
        Assert.False(intro.gdprController.gameObject.activeSelf);
        Assert.Equal("1_Lobby", SceneManager.GetActiveScene().name);

        // The next start, with consent stored, never shows the dialog.
        UnityEngine.Engine.Reset();
        // Only the engine is reset here, not World.Fresh, so the data folder and the consent
        // stored in it remain. The loop checks the dialog on every frame, not just at the end.
        intro = IntroScene.Build();
        for (int frame = 0; frame < 1000 && SceneManager.GetActiveScene().name != "1_Lobby"; frame++)
        {
            UnityEngine.Engine.RunFrame();
            Assert.False(intro.gdprController.gameObject.activeSelf);
        }
        Assert.Equal("1_Lobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StringsFollowTheLanguageWithEnglishFallback()
    {
        // An unknown language name is expected to fall back to the English string.
        LocalizationText.InitText();
        LocalStringDatabase.Initialize("Korean");
        Assert.Equal("로딩중", StringDatabase.GetString("Intro_Loading1"));
        LocalStringDatabase.Initialize("Unknown");
        Assert.Equal("Loading the lobby {0}", StringDatabase.GetString("Intro_Loading9"));
    }
}
