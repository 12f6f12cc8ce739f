using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    private static NetworkManager _instance;

    // Set by a match; false until then.
    public bool isDeathMatch = false;

    public static NetworkManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "NetworkManager";
                    _instance = obj.AddComponent(typeof(NetworkManager)) as NetworkManager;

                    // Sets this to not be destroyed when reloading scene
                    DontDestroyOnLoad(obj);
                }
            }

            return _instance;
        }
    }
}
