/*
 * Downloads a JSON promotion config from GameDataBase's moreGameURL and checks whether this app is
 * on its deny list. It applies a random show rate, then keeps the package entries that pass a
 * per-country check. It then fills six panel textures and one icon texture per kept package.
 * Initialize is a coroutine, so it must be run through StartCoroutine, and it yields on each
 * network request. Each image is first looked up in the patch folder under the last path segment
 * of its URL; only on a miss is URL + ".png" downloaded and its bytes cached there.
 * isDownloadComplete tells callers when every image step has finished.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Util;

public class MoreGameManager : MonoBehaviour
{
    /// <summary>
    /// Cached component returned by Instance; filled on first access.
    /// </summary>
    private static MoreGameManager _instance;

    /// <summary>
    /// Packages kept by the last Initialize run, in JSON order; each one carries its own icon
    /// texture once loaded.
    /// </summary>
    public List<MoreGamePackage> moreGamePackages = new List<MoreGamePackage>();

    /// <summary>
    /// Filled by Initialize; each texture keeps its previous value, or null, when both the disk
    /// cache and the download fail.
    /// </summary>
    public Texture2D mainBGTexture;
    public Texture2D closeBGTexture;
    public Texture2D moreBGTexture;
    public Texture2D startBGTexture;
    public Texture2D itemBackBGTexture;
    public Texture2D gotItTexture;

    /// <summary>
    /// Base image URLs copied from the JSON without an extension: ".png" is appended only for the
    /// download, while the cache file keeps the bare last segment.
    /// </summary>
    public string mainBG_URL;
    public string gotIt_URL;
    public string itemBackBG_URL;
    public string moreBG_URL;
    public string startBG_URL;
    public string closeBG_URL;

    /// <summary>
    /// Set true at the end of Initialize whether or not any download succeeded; nothing in this
    /// class sets it back to false.
    /// </summary>
    public bool isDownloadComplete = false;


    /// <summary>
    /// Finds an existing MoreGameManager in the scene, or creates a GameObject carrying one; only a
    /// newly created object is marked to survive scene loads. The null and !_instance tests use
    /// Unity's object comparison, so a destroyed component also counts as missing.
    /// </summary>
    public static MoreGameManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(MoreGameManager)) as MoreGameManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "MoreGameManager";
                    _instance = obj.AddComponent(typeof(MoreGameManager)) as MoreGameManager;

                    // Sets this to not be destroyed when reloading scene
                    DontDestroyOnLoad(obj);
                }
            }

                return _instance;
        }
    }

    /// <summary>
    /// The caller can poll isDownloadComplete to know when this is done. The URL fields are not
    /// cleared here, so when the config download fails, is denied or loses the rate roll, they keep
    /// their earlier values and the image steps below still run for them.
    /// </summary>
    public IEnumerator Initialize()
    {
        // The list is emptied and replaced, so packages from an earlier run never mix with this
        // one.
        moreGamePackages.Clear();
        moreGamePackages = new List<MoreGamePackage>();

        // On any network error the whole parse is skipped and only already set URLs are loaded
        // below.
        WWW downloadWWW = new WWW(GameDataBase.GetInstance().moreGameURL);
        yield return downloadWWW;
        if (string.IsNullOrEmpty(downloadWWW.error))
        {
            if (downloadWWW.text != null)
            {
                JsonData jsonData = JsonMapper.ToObject(downloadWWW.text);

                string deny_appid = (string)jsonData["DENY_APPID"];
                // DENY_APPID is a '|'-separated list; a match disposes the request, which skips the
                // parsing below.
                string[] denyAppids = deny_appid.Split('|');

                foreach (string denyAppid in denyAppids)
                {
                    // Exact, case-sensitive comparison against the build's application identifier.
                    if (denyAppid == Application.identifier)
                    {
                        downloadWWW.Dispose();
                        downloadWWW = null;
                        break;
                    }
                }

                if (downloadWWW != null)
                {
                    // rnd is drawn from 1 to 99 because the integer Random.Range excludes its top,
                    // so RATE 30 passes on 30 of 99 draws and RATE 99 or more always passes.
                    int rate = (int)jsonData["RATE"];
                    int rnd = UnityEngine.Random.Range(1, 100);

                    // Forcing rnd to 0 makes the first showing pass for any RATE of 0 or more.
                    if (GameManager.Instance.isFirstShowMoreGame == true)
                        rnd = 0;

                    if (rnd <= rate)
                    {
                        // Panel image URLs are only refreshed when the roll passes.
                        mainBG_URL = (string)jsonData["BG_IMG_URL_COL"];
                        gotIt_URL = (string)jsonData["GOTIT_IMG_URL"];
                        itemBackBG_URL = (string)jsonData["ICONBACK_IMG_URL"];
                        moreBG_URL = (string)jsonData["MORE_IMG_URL"];
                        startBG_URL = (string)jsonData["START_IMG_URL"];
                        closeBG_URL = (string)jsonData["X_IMG_URL"];

                        // Each PACKAGE entry is kept or dropped on its own, and all of its keys
                        // are read as strings.
                        for (int idx = 0; idx < jsonData["PACKAGE"].Count; idx++)
                        {
                            // Entries without an Android package name are dropped, as is the entry
                            // whose iOS id equals the literal below.
                            if (((string)jsonData["PACKAGE"][idx]["AOS_PACKAGE"]) == string.Empty)
                                continue;
                            if (((string)jsonData["PACKAGE"][idx]["iOS_APPID"]) == "1216518974")
                                continue;

                            bool isAllowed = false;
                            bool isDenied = false;

                            // Country lists are '|'-separated; empty pieces, such as those from an
                            // empty string or a trailing '|', are ignored by the loops below.
                            string[] allowContryCodes = ((string)jsonData["PACKAGE"][idx]["AOS_ALLOW_CONTRY_CODE"]).Split('|');
                            string[] denyContryCodes = ((string)jsonData["PACKAGE"][idx]["AOS_DENY_CONTRY_CODE"]).Split('|');

                            for (int allowContryCodeIdx = 0; allowContryCodeIdx < allowContryCodes.Length; allowContryCodeIdx++)
                            {
                                if (allowContryCodes[allowContryCodeIdx] == string.Empty)
                                    continue;

                                // Codes are matched exactly against
                                // Common.mainUserInfo.countryCode.
                                if (allowContryCodes[allowContryCodeIdx] == Common.mainUserInfo.countryCode)
                                {
                                    isAllowed = true;
                                }
                            }

                            // A match in the allow list skips the deny check, so a country listed
                            // in both keeps the package.
                            if (isAllowed == false)
                            {
                                for (int denyContryCodeIdx = 0; denyContryCodeIdx < denyContryCodes.Length; denyContryCodeIdx++)
                                {
                                    if (denyContryCodes[denyContryCodeIdx] == string.Empty)
                                        continue;

                                    if (denyContryCodes[denyContryCodeIdx] == Common.mainUserInfo.countryCode)
                                    {
                                        isDenied = true;
                                    }
                                }
                            }

                            // A package is kept unless denied, so a country absent from both lists
                            // also keeps it; e.g. allow "KR", deny "US", user "JP" gives kept.
                            if (isDenied == false)
                            {

                                MoreGamePackage moreGamePackage = new MoreGamePackage();
                                moreGamePackage.aosPackage = (string)jsonData["PACKAGE"][idx]["AOS_PACKAGE"];
                                moreGamePackage.iosAppID = (string)jsonData["PACKAGE"][idx]["iOS_APPID"];
                                moreGamePackage.imageURL = (string)jsonData["PACKAGE"][idx]["IMG_URL"];
                                moreGamePackages.Add(moreGamePackage);
                            }
                        }
                    }

                }
            }
        }

        downloadWWW = null;


        // Each of the six panel images follows the same steps: skip if its URL is null or empty,
        // derive a cache name, read from disk, and otherwise download and cache.
        if (mainBG_URL != null && mainBG_URL != string.Empty)
        {
            // Cache name is the text after the last '/', e.g. "a/b/bg_main" gives "bg_main"; a URL
            // with no '/' uses the whole string, since LastIndexOf returns -1.
            string fileName = mainBG_URL.Substring(mainBG_URL.LastIndexOf('/') + 1, mainBG_URL.Length - mainBG_URL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            // A null buffer routes to the download branch; any non-null buffer is decoded as the
            // cached image.
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if(textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                // The size given here is only a starting value, because LoadImage resizes the
                // texture to the decoded image.
                mainBGTexture = new Texture2D(720, 1280);
                mainBGTexture.LoadImage(textureBuffer);
            }
            else 
            {
                // The extension goes only on the request; the cache path stays without it, so the
                // disk read above finds the file next time.
                string url = mainBG_URL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                // An error or a null texture leaves mainBGTexture unchanged and writes no cache
                // file, so the next run tries the download again.
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        mainBGTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);
                    }
                }
                // Disposed on both outcomes of the download branch.
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Same cache-then-download steps as the main background, with its own starting texture
        // size.
        if (gotIt_URL != null && gotIt_URL != string.Empty)
        {
            string fileName = gotIt_URL.Substring(gotIt_URL.LastIndexOf('/') + 1, gotIt_URL.Length - gotIt_URL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if (textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                gotItTexture = new Texture2D(168, 44);
                gotItTexture.LoadImage(textureBuffer);
            }
            else
            {
                string url = gotIt_URL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        gotItTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);
                    }
                }
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Same steps for the icon backing image.
        if (itemBackBG_URL != null && itemBackBG_URL != string.Empty)
        {
            string fileName = itemBackBG_URL.Substring(itemBackBG_URL.LastIndexOf('/') + 1, itemBackBG_URL.Length - itemBackBG_URL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if (textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                itemBackBGTexture = new Texture2D(180, 180);
                itemBackBGTexture.LoadImage(textureBuffer);
            }
            else
            {
                string url = itemBackBG_URL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        itemBackBGTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);
                    }
                }
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Same steps for the "more" button image.
        if (moreBG_URL != null && moreBG_URL != string.Empty)
        {
            string fileName = moreBG_URL.Substring(moreBG_URL.LastIndexOf('/') + 1, moreBG_URL.Length - moreBG_URL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if (textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                moreBGTexture = new Texture2D(172, 133);
                moreBGTexture.LoadImage(textureBuffer);
            }
            else
            {
                string url = moreBG_URL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        moreBGTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);
                    }
                }
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Same steps for the start button image.
        if (startBG_URL != null && startBG_URL != string.Empty)
        {
            string fileName = startBG_URL.Substring(startBG_URL.LastIndexOf('/') + 1, startBG_URL.Length - startBG_URL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if (textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                startBGTexture = new Texture2D(412, 133);
                startBGTexture.LoadImage(textureBuffer);
            }
            else
            {
                string url = startBG_URL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        startBGTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);
                    }
                }
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Same steps for the close button image.
        if (closeBG_URL != null && closeBG_URL != string.Empty)
        {
            string fileName = closeBG_URL.Substring(closeBG_URL.LastIndexOf('/') + 1, closeBG_URL.Length - closeBG_URL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if (textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                closeBGTexture = new Texture2D(75, 75);
                closeBGTexture.LoadImage(textureBuffer);
            }
            else
            {
                string url = closeBG_URL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        closeBGTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);
                    }
                }
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Package icons load in list order, one request at a time, since each download is awaited
        // before the next one starts.
        for (int idx = 0; idx < moreGamePackages.Count; idx++)
        {
            string fileName = moreGamePackages[idx].imageURL.Substring(moreGamePackages[idx].imageURL.LastIndexOf('/') + 1, moreGamePackages[idx].imageURL.Length - moreGamePackages[idx].imageURL.LastIndexOf('/') - 1);
            string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;

            byte[] textureBuffer;
            FMUtil.ReadFile(diskFullPath, out textureBuffer);

            if (textureBuffer != null)
            {
                Debug.Log("Load to" + diskFullPath);

                moreGamePackages[idx].itemBGTexture = new Texture2D(128, 128);
                moreGamePackages[idx].itemBGTexture.LoadImage(textureBuffer);
            }
            else
            {
                string url = moreGamePackages[idx].imageURL + ".png";

                WWW imageDownloadWWW = new WWW(url);
                yield return imageDownloadWWW;
                if (string.IsNullOrEmpty(imageDownloadWWW.error))
                {
                    if (imageDownloadWWW.texture != null)
                    {
                        // The icon is stored on the package object itself, so code reading
                        // moreGamePackages sees it as soon as it is assigned.
                        moreGamePackages[idx].itemBGTexture = imageDownloadWWW.texture;
                        FMUtil.WriteFile(imageDownloadWWW.bytes, diskFullPath);

                        Debug.Log("Load to" + url);
                    }
                }
                imageDownloadWWW.Dispose();
                imageDownloadWWW = null;
            }
        }

        // Reached after every image step, even when the config was denied or every download
        // failed.
        isDownloadComplete = true;

        yield return null;
    }
}

/// <summary>
/// Data for one promoted game: Android package name, iOS id, base icon URL, and the icon texture
/// that Initialize fills in.
/// </summary>
public class MoreGamePackage
{
    public string aosPackage;
    public string iosAppID;
    public string imageURL;

    public Texture2D itemBGTexture;
}
