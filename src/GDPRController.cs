using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The consent dialog: shown on its own game object until both boxes are ticked.
/// </summary>
public class GDPRController : MonoBehaviour
{
    public IEnumerator Initialize(Action onAgree)
    {
        if (!Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false))
        {
            gameObject.SetActive(true);

            // IntroLoading stores ApplyPrivate once both boxes are ticked.
            while (!Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false))
            {
                yield return null;
            }

            gameObject.SetActive(false);
        }

        onAgree();
    }
}
