using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    /// <summary>
    /// No objects, an empty data folder, and the promotion server's answers as file:// copies in it.
    /// Returns the copies' folder.
    /// </summary>
    public static string Fresh(string culture = "en-US")
    {
        Engine.Reset();
        // The culture drives the GDPR check in the intro tests and number formatting in the shop
        // tests. The cached data is cleared so the new culture takes effect.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        CultureInfo.CurrentCulture.ClearCachedData();
        Application.identifier = "com.example.targetshooting";
        // A new temporary folder on every call keeps files saved by earlier tests out of sight.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

        string promotion = Path.Combine(Application.persistentDataPath, "promotion");
        string source = Path.Combine(AppContext.BaseDirectory, "promotion");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(promotion, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
            if (copy.EndsWith(".json"))
            {
                File.WriteAllText(copy, File.ReadAllText(copy).Replace("http://127.0.0.1:8000", "file://" + promotion));
            }
        }
        GameDataBase.GetInstance().crossPromotionURL = "file://" + promotion + "/crosspromotion.json";
        GameDataBase.GetInstance().moreGameURL = "file://" + promotion + "/moregame.json";
        return promotion;
    }

    public static void RunUntilLobby()
    {
        // The 1000-frame cap ends the loop if the intro stalls, leaving the test to fail on its
        // scene-name assertion.
        for (int frame = 0; frame < 1000 && SceneManager.GetActiveScene().name != "1_Lobby"; frame++)
        {
            Engine.RunFrame();
        }
    }

    public static void Run(int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.RunFrame();
        }
    }

    public static void LoadPlayer()
    {
        GameDataBase.GetInstance().LoadData();
        // A new UserInfo replaces the player, so level or country changes made in earlier tests do
        // not carry over.
        Common.mainUserInfo = new UserInfo();
        Common.mainUserInfo.LoadData();
    }
}
