/*
 * A singleton that survives scene loads and holds the cross-promotion banner state and the chosen
 * play mode. Instance reuses any GameManager already in the scene. Otherwise it creates one on a
 * new object that is kept across scene loads.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    public string crossPromotionBannerImage_url = string.Empty;
    public string crossPromotionBannerLink_url;
    public bool crossPromotionBannerShowed;
    public Texture2D crossPromotionBannerImage;

    public bool isFirstShowMoreGame = true;

    public GamePlayMode gamePlayMode;

    public static GameManager Instance
    {
        get
        {
            if (null == _instance)
            {
                // Unity's null check also treats a destroyed component as null, so a destroyed
                // instance is searched for or created again.
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "GameManager";
                    _instance = obj.AddComponent(typeof(GameManager)) as GameManager;

                    // Sets this to not be destroyed when reloading scene
                    DontDestroyOnLoad(obj);
                }
            }

            return _instance;
        }
    }
}
