/*
 * Runs the game's startup sequence from launch to the lobby scene. Awake fixes input, screen and
 * frame-rate settings and initializes the SDK and text systems. Start initializes prefs, login,
 * strings and social features, then calls ShowSplash, which either enables the movie camera or
 * starts StartLoading. StartLoading shows the intro group for two seconds, swaps to the loading
 * group and calls OnCheckGDPR, which reaches OnAgreeGDPR either directly or through the consent
 * controller's callback. OnAgreeGDPR runs the dot animation and GameLoadingStart side by side;
 * GameLoadingStart loads data, preloads prefabs and sounds, and finally activates the lobby scene.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using Assets.Scripts.Util;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class IntroLoading : MonoBehaviour
{
    public GameObject introUIGroup;
    public GameObject initLoadingUIGroup;
    public UILabel loadingLabel;
    public UILabel versionLabel;
    public UILabel loadingLabelDesc;
    public GameObject camera;
    public GameObject guiCamera;
    /// <summary>
    /// Names of splash movies. Awake replaces this with an empty list, so any Inspector entries are
    /// discarded before PlayNextMovie compares nowPlayMoiveIndex against its Count.
    /// </summary>
    public List<string> playMovies;
    public int nowPlayMoiveIndex;
    public GameObject applyTextDialog;

    public UIRoot uiRoot;
    public UIAnchor topRightAnchor;

    public GameObject BG;

    public GDPRController gdprController;

    //select
    bool isTopEnable = false;
    /// <summary>
    /// Checkbox states for the two consent items; ApplyPrivate is written only while both are true.
    /// </summary>
    bool isBottomEnable = false;

    public GameObject topSelected;
    public GameObject bottomSelected;

    private void Awake()
    {
        // Only one touch is tracked, so extra fingers add no touch events.
        Input.multiTouchEnabled = false;

        playMovies = new List<string>();

        ExtraSDKManager.Instance.Initialize();

        // The UI scales to the screen height, so the visible width varies between devices instead.
        uiRoot.fitWidth = false;
        uiRoot.fitHeight = true;

        Common.GetGDPRCountryCode();

        introUIGroup.SetActive(false);
        initLoadingUIGroup.SetActive(false);

        // Height over width is compared with 16/9. For 1080 by 2340 the ratio is about 2.17, so
        // the width becomes (2340 / 16) * 9 = 146 * 9 = 1314 with integer division, at full
        // screen.
        float aspect = (float)Screen.height / Screen.width;

        if (aspect > 1.7777778f) // 16:9
        {
            Screen.SetResolution((Screen.height / 16) * 9, Screen.height, true);
        }

        // vSync has to be off for targetFrameRate to take effect; the frame rate is then capped at
        // 35 per second.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 35;

        LocalizationText.InitText();
    }

    // Use this for initialization
    public void Start()
    {
        Prefs.Initialize();
        LoginManager.Instance.Initialize();

        LocalStringDatabase.Initialize(Common.GetSystemLanguage());

        SocialManager.Instance.Initialize();

        ShowSplash();
    }

    public void OnApplyPrivateTop()
    {
        // Each call flips the checkmark. ApplyPrivate is stored as true once both items are on,
        // and nothing here sets it back to false if one is unchecked afterwards.
        isTopEnable = !isTopEnable;
        topSelected.SetActive(isTopEnable);
        if (isBottomEnable && isTopEnable)
        {
            Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
        }
    }

    public void OnApplyPrivateBottom()
    {
        isBottomEnable = !isBottomEnable;
        bottomSelected.SetActive(isBottomEnable);
        if (isBottomEnable && isTopEnable)
        {
            Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
        }
    }

    public void OnCheckGDPR()
    {
        // A missing is_GDPR_EU_Country pref defaults to true, so the consent controller runs
        // unless the pref was stored as false. The controller is handed OnAgreeGDPR as its
        // callback.
        if (Prefs.GetBoolean(PrefsKeys.is_GDPR_EU_Country, true))
        {
            StartCoroutine(gdprController.Initialize(OnAgreeGDPR));
        }
        else
        {
            // Outside the consent region the flag is cleared and loading starts at once.
            Common.isGDPRCountry = false;
            OnAgreeGDPR();
        }
    }

    public void OnAgreeGDPR()
    {
        // Both coroutines run concurrently on this object, and LoadingText never ends on its own.
        StartCoroutine(LoadingText());
        StartCoroutine(GameLoadingStart());
    }

    public IEnumerator StartLoading()
    {
        introUIGroup.SetActive(true);

        // The intro group stays visible for two seconds. After that the loading UI replaces it and
        // the privacy text dialog is hidden.
        yield return new WaitForSeconds(2f);

        introUIGroup.SetActive(false);
        initLoadingUIGroup.SetActive(true);
        applyTextDialog.SetActive(false);
        OnCheckGDPR();

        yield return null;
    }

    /// <summary>
    /// 인트로 체크 끝
    /// </summary>
    public void EndLoginCheck()
    {
    }

    IEnumerator CheckCrossPromotion()
    {
        Debug.Log("Banner URL : " + GameDataBase.GetInstance().crossPromotionURL);
        // Fetches the cross-promotion list. On any request error the JSON step is skipped, and the
        // code below works with whatever banner values GameManager already holds.
        WWW www = new WWW(GameDataBase.GetInstance().crossPromotionURL);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JsonData jData = JsonMapper.ToObject(www.text);

            if (FMUtil.JsonDataContainsKey(jData, "notilistcnt"))
            {
                // Every entry overwrites the same two GameManager fields. After the loop they hold
                // the last entry's image URL, with ".png" appended, and a market link built from
                // its id.
                if ((int)jData["notilistcnt"] > 0)
                {
                    for (int i = 0; i < jData["notilist"].Count; i++)
                    {
                        string packageId = (string)jData["notilist"][i]["id"];
                        GameManager.Instance.crossPromotionBannerImage_url = (string)jData["notilist"][i]["url"] + ".png";
                        GameManager.Instance.crossPromotionBannerLink_url = "market://details?id=" + packageId;
                    }
                }
            }
        }

        www.Dispose();
        www = null;

        Debug.Log("Banner URL : " + GameManager.Instance.crossPromotionBannerImage_url);

        // With an image URL, the banner is marked not yet shown and its texture is downloaded; a
        // failed download leaves crossPromotionBannerImage unchanged. Without one,
        // crossPromotionBannerShowed is set to true.
        if (GameManager.Instance.crossPromotionBannerImage_url != string.Empty)
        {
            GameManager.Instance.crossPromotionBannerShowed = false;
            WWW downloadWWW = new WWW(GameManager.Instance.crossPromotionBannerImage_url);

            yield return downloadWWW;

            if (string.IsNullOrEmpty(downloadWWW.error) && downloadWWW.texture != null)
            {
                GameManager.Instance.crossPromotionBannerImage = downloadWWW.texture;
            }

            downloadWWW.Dispose();
            downloadWWW = null;
        }
        else
        {
            GameManager.Instance.crossPromotionBannerShowed = true;
        }
        yield return null;
    }

    IEnumerator GameLoadingStart()
    {
        if (!SoundManager.Instance.IsPlayBGM())
        {
            SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
        }
        SoundManager.Instance.PlaySFX("std_shotready");

        // These label changes happen with no yield between them, so they land in the same frame.
        // Until the three-second wait only the Intro_Loading4 text is seen.
        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading2");
        SoundManager.Instance.InitializeBGM();
        SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
        GameDataBase.GetInstance().LoadData();

        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading3");

        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading5");
        Common.mainUserInfo = new UserInfo();
        Common.mainUserInfo.LoadData();

        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading4");

        MoveOpenMenuManager.Instance.Initialize();

        // These two coroutines are started but not awaited. The fixed three-second wait below is
        // the only time given to them before loading continues.
        StartCoroutine(MoreGameManager.Instance.Initialize());

        StartCoroutine(CheckCrossPromotion());

        yield return new WaitForSeconds(3f);

        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading6");

        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading7");
        //총알구멍 프리로딩
        for (int i = 0; i < 5; i++)
        {
            // Loads default_bullethole_0 through default_bullethole_4 ahead of gameplay.
            Common.ResourceLoad("Prefabs/BulletHole/default_bullethole_" + i, FileType.prefab);
        }

        Common.ResourceLoad("Prefabs/Effect/BulletHit_Brick", FileType.prefab);

        loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading8");
        //사운드 프리로딩
        SoundManager.Instance.PreloadSFX("voice_missshot");
        // Preloads voice_1 to voice_9 here, then voice_high_0 to voice_high_5 below.
        for (int i = 1; i <= 9; i++)
        {
            SoundManager.Instance.PreloadSFX("voice_" + i);
        }
        for (int i = 0; i <= 5; i++)
        {
            SoundManager.Instance.PreloadSFX("voice_high_" + i);
        }
        SoundManager.Instance.PreloadSFX("voice_headshot");
        SoundManager.Instance.PreloadSFX("voice_man_breath");
        SoundManager.Instance.PreloadSFX("std_target_default");

        //쏘기 직전 효과 프리로딩
        Common.ResourceLoad("Prefabs/Effect/ReadyEffect", FileType.prefab);

        // Multi
        MultiAIManager.Instance.Initialize();

        AsyncOperation asyncSceneOper = SceneManager.LoadSceneAsync("1_Lobby");
        // While activation is held back, Unity stops progress at 0.9 and isDone stays false. The
        // loop releases activation when it sees 0.9, after which the scene finishes loading and
        // the loop exits.
        asyncSceneOper.allowSceneActivation = false;

        while (!asyncSceneOper.isDone)
        {
            // The "#.#%" format multiplies by 100, so a progress of 0.456 shows as 45.6%.
            loadingLabelDesc.text = string.Format(StringDatabase.GetString("Intro_Loading9"), asyncSceneOper.progress.ToString("#.#%"));

            if (asyncSceneOper.progress == 0.9f)
            {
                loadingLabelDesc.text = StringDatabase.GetString("Intro_Loading10");
                asyncSceneOper.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// 로딩중.. 텍스트 출력
    /// </summary>
    IEnumerator LoadingText()
    {
        float currentLoadingTime = 0.0f;
        while (true)
        {
            loadingLabel.text = StringDatabase.GetString("Intro_Loading1");
            // The time grows by twice the frame time. The dot count is the number of integers
            // below currentLoadingTime % 3, so it cycles up to three dots every 1.5 seconds. At
            // 4.5 the remainder is 1.5, so two dots are drawn.
            for (int iIndex = 0; iIndex < currentLoadingTime % 3f; iIndex++)
            {
                loadingLabel.text += ".";
            }
            yield return null;

            currentLoadingTime += (Time.deltaTime * 2);
        }
    }

    public void ShowSplash()
    {
        if (!PlayNextMovie())
        {
            StartCoroutine(StartLoading());
        }
    }

    /// <summary>
    /// return 값은 다음 영상이 있는지 없는지
    /// </summary>
    /// <returns></returns>
    bool PlayNextMovie()
    {
        // With no movie at this index, the movie camera is turned off, the GUI camera is turned
        // on, and false tells ShowSplash to start loading. Otherwise the movie camera is enabled
        // and true is returned. Nothing here advances nowPlayMoiveIndex.
        if (playMovies.Count <= nowPlayMoiveIndex)
        {
            camera.SetActive(false);
            guiCamera.SetActive(true);
            return false;
        }

        camera.SetActive(true);
        guiCamera.SetActive(false);

        return true;
    }
}
