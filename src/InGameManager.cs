using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a match scene; OnResultConfirm closes the result screen and returns to the lobby.
/// </summary>
public class InGameManager : MonoBehaviour
{
    void Awake()
    {
        Common.InGmaeManager = this;
    }

    public void OnResultConfirm()
    {
        SceneManager.LoadSceneAsync("1_Lobby");
    }
}
