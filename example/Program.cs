// Does Unity's part for the intro scene: sets the player settings and the device's screen, builds the
// scene's objects, then runs frames until the lobby scene is active. While the consent dialog is up,
// each line of standard input `top` or `bottom` ticks that box.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

Application.identifier = "com.example.targetshooting";
Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.identifier);
Screen.width = 1080;
Screen.height = 2340;

IntroLoading intro = IntroScene.Build();
while (SceneManager.GetActiveScene().name != "1_Lobby")
{
    Engine.RunFrame();
    if (intro.gdprController && intro.gdprController.gameObject.activeSelf)
    {
        Console.WriteLine("Consent dialog: tick both boxes with top and bottom");
        string line = Console.ReadLine();
        if (line == null)
        {
            Console.WriteLine("Input ended with the consent dialog still up.");
            return;
        }
        if (line.Trim() == "top")
        {
            intro.OnApplyPrivateTop();
        }
        else if (line.Trim() == "bottom")
        {
            intro.OnApplyPrivateBottom();
        }
    }
    else
    {
        // Frames keep pace with game time, so that downloads finish within the loading's waits.
        Thread.Sleep((int)(Time.deltaTime * 1000));
    }
}
Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);

public static class IntroScene
{
    /// <summary>
    /// The intro scene: the objects that IntroLoading's fields point at, then the object is activated,
    /// which runs its Awake.
    /// </summary>
    public static IntroLoading Build()
    {
        GameObject introObject = new GameObject();
        introObject.SetActive(false);
        IntroLoading intro = introObject.AddComponent<IntroLoading>();

        intro.introUIGroup = new GameObject();
        intro.initLoadingUIGroup = new GameObject();
        intro.loadingLabel = new GameObject().AddComponent<UILabel>();
        intro.versionLabel = new GameObject().AddComponent<UILabel>();
        intro.loadingLabelDesc = new GameObject().AddComponent<PrintedLabel>();
        intro.camera = new GameObject();
        intro.guiCamera = new GameObject();
        intro.applyTextDialog = new GameObject();
        intro.uiRoot = new GameObject().AddComponent<UIRoot>();
        GameObject dialog = new GameObject();
        dialog.SetActive(false);
        intro.gdprController = dialog.AddComponent<GDPRController>();
        intro.topSelected = new GameObject();
        intro.topSelected.SetActive(false);
        intro.bottomSelected = new GameObject();
        intro.bottomSelected.SetActive(false);

        introObject.SetActive(true);
        return intro;
    }
}

/// <summary>
/// Prints each new text as it is set.
/// </summary>
public class PrintedLabel : UILabel
{
    public override string text
    {
        get { return base.text; }
        set
        {
            if (value != base.text)
            {
                Console.WriteLine(value);
            }
            base.text = value;
        }
    }
}
