using System.IO;
using System.Linq;
using Xunit;

public class PromotionTests
{
    [Fact]
    public void BannerKeepsLastEntryAndLoadsItsImage()
    {
        // Fresh returns the folder of the copies, which the expected URLs below are built from.
        string promotion = World.Fresh();
        IntroScene.Build();
        World.RunUntilLobby();

        // The banner list has several entries and the last one is kept. Its URL points into the
        // copy folder because Fresh rewrote the server address in the JSON.
        Assert.Equal("file://" + promotion + "/images/banner_darts.png", GameManager.Instance.crossPromotionBannerImage_url);
        Assert.Equal("market://details?id=com.example.darts", GameManager.Instance.crossPromotionBannerLink_url);
        // The banner is loaded but not yet marked as shown.
        Assert.False(GameManager.Instance.crossPromotionBannerShowed);
        Assert.Equal(1, GameManager.Instance.crossPromotionBannerImage.width);
    }

    [Fact]
    public void EmptyBannerListMarksBannerShown()
    {
        string promotion = World.Fresh();
        // Overwrites the banner list with an empty one. The banner is then marked as shown, so
        // nothing is displayed, and no image is loaded.
        File.WriteAllText(promotion + "/crosspromotion.json", "{ \"notilistcnt\": 0, \"notilist\": [] }");
        IntroScene.Build();
        World.RunUntilLobby();

        Assert.True(GameManager.Instance.crossPromotionBannerShowed);
        Assert.Null(GameManager.Instance.crossPromotionBannerImage);
    }

    /// <summary>
    /// Starts the Initialize coroutine and pumps up to 100 frames until isDownloadComplete. It
    /// returns even when the download has not finished, so the caller's assertions report the
    /// failure.
    /// </summary>
    static MoreGameManager RunMoreGames()
    {
        MoreGameManager manager = MoreGameManager.Instance;
        manager.StartCoroutine(manager.Initialize());
        for (int frame = 0; frame < 100 && !manager.isDownloadComplete; frame++)
        {
            UnityEngine.Engine.RunFrame();
        }
        return manager;
    }

    [Fact]
    public void MoreGamesKeepAllowedOrNotDeniedCountries()
    {
        World.Fresh();
        World.LoadPlayer();
        // With country KR, a package is kept when its allowed list contains the country or its
        // denied list does not. Three packages are expected, in this order.
        Common.mainUserInfo.countryCode = "KR";
        MoreGameManager manager = RunMoreGames();

        Assert.Equal(new[] { "com.example.archery", "com.example.bowling", "com.example.golf" }, manager.moreGamePackages.Select(p => p.aosPackage));
        Assert.All(manager.moreGamePackages, p => Assert.Equal(1, p.itemBGTexture.width));
        Assert.Equal(1, manager.mainBGTexture.width);
    }

    [Fact]
    public void DeniedAppGetsNoMoreGames()
    {
        World.Fresh();
        World.LoadPlayer();
        // Switches to an identifier that the more-games data denies. The download still completes,
        // but with no packages and no background.
        UnityEngine.Application.identifier = "com.example.blocked";
        MoreGameManager manager = RunMoreGames();

        Assert.True(manager.isDownloadComplete);
        Assert.Empty(manager.moreGamePackages);
        Assert.Null(manager.mainBGTexture);
    }

    [Fact]
    public void MoreGamesLoadFromDiskOnceSourcesAreGone()
    {
        string promotion = World.Fresh();
        World.LoadPlayer();
        // The first run saves its results to disk. The images folder is then deleted and the
        // engine reset, so the second run must take every texture from what was saved.
        RunMoreGames();
        Directory.Delete(promotion + "/images", true);

        UnityEngine.Engine.Reset();
        MoreGameManager manager = RunMoreGames();

        Assert.Equal(3, manager.moreGamePackages.Count);
        Assert.All(manager.moreGamePackages, p => Assert.Equal(1, p.itemBGTexture.width));
        Assert.All(new[] { manager.mainBGTexture, manager.closeBGTexture, manager.moreBGTexture, manager.startBGTexture, manager.itemBackBGTexture, manager.gotItTexture },
            t => Assert.Equal(1, t.width));
    }
}
