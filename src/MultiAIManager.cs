/*
 * Drives a simulated multiplayer opponent. It picks the ring the AI will hit and turns that ring
 * into an aim point on the target for the current mode. It also supplies a random display name,
 * country code and icon. The ring choice depends on mybeforScore, which is public and only zeroed
 * here, and targetNo keeps the last choice for GetTargetNo. Initialize and Reset clear this state
 * between rounds.
 */
using UnityEngine;
using System;
using Assets.Scripts.Util;

public class MultiAIManager : MonoBehaviour
{
    private static MultiAIManager _instance;

    public bool isMultiAIStart = false;

    /// <summary>
    /// Score that GetAiTargetPosition bases its ring choice on.
    /// </summary>
    public int mybeforScore = 0;

    public int multiAIWaitingTime = 15;

    /// <summary>
    /// Aim centres for the 10-point and 12-point areas; the x fields have no initializer and stay 0
    /// unless set on the component.
    /// </summary>
    public float ai_10PointTargetCenter_x;
    public float ai_10PointTargetCenter_y = 1.425f;
    public float ai_12PointTargetCenter_x;
    public float ai_12PointTargetCenter_y = 2.40f;

    /// <summary>
    /// Target distance for each multi mode, picked at the end of GetAiTargetPosition.
    /// </summary>
    public float ai_Multi_Easy_TargetCenter_z = 14.99f;
    public float ai_Multi_Normal_TargetCenter_z = 20.28f;
    public float ai_Multi_Hard_TargetCenter_z = 29.99f;

    /// <summary>
    /// Ring chosen by the last GetAiTargetPosition call, from 8 to 12, where 11 can occur as
    /// described there.
    /// </summary>
    public int targetNo = 0;

    /// <summary>
    /// Repeated entries are drawn more often by GetAIPlaterName.
    /// </summary>
    private string[] aiPlayerNames = new string[] { "Sophia", "Aiden", "Emma", "Aiden", "Olivia", "Liam", "Ava", "Lucas", "Mia", "Noah",
    "Zoe", "Mason", "Lily", "Ethan", "Emily", "Caden", "Chloe", "Caden", "Logan", "Avery", "Jack", "Layla", "Luke", "Harper", "James",
    "Ella", "Jayce", "Amelia", "Caleb", "Riley", "Aria", "Carter", "Hailey", "Ryan", "Hannah", "Oliver", "Evelyn", "Daniel", "Adalyn",
    "Henry", "Ellie", "Owen", "Nora", "Dylan", "Grace", "Isaac", "Anna", "Wyatt", "Sarah", "Andrew", "Leah", "Josha", "Kylie", "Eli",
    "Mila", "Claire", "David", "Samuel", "Evan", "Gavin"
    };

    private string[] aiPlayerCountryCodes = new string[] { "UN", "US" };

    public static MultiAIManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(MultiAIManager)) as MultiAIManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "MultiAIManager";
                    _instance = obj.AddComponent(typeof(MultiAIManager)) as MultiAIManager;

                    // Sets this to not be destroyed when reloading scene
                    DontDestroyOnLoad(obj);
                }
            }

            return _instance;
        }
    }

    public void Initialize()
    {
        isMultiAIStart = false;
        mybeforScore = 0;
        targetNo = 0;
    }

    /// <summary>
    /// Unlike Initialize, this leaves targetNo as it was.
    /// </summary>
    public void Reset()
    {
        isMultiAIStart = false;
        mybeforScore = 0;
    }

    /// <summary>
    /// Builds the AI's aim point: x and y come from the chosen ring, and z comes from the mode's
    /// target distance.
    /// </summary>
    public Vector3 GetAiTargetPosition()
    {
        Vector3 targetPosition = Vector3.zero;

        // Separate coin flips choose the sign of the Y and the X offset.
        bool isPlusY = UnityEngine.Random.Range(0, 2) != 0;
        bool isPlusX = UnityEngine.Random.Range(0, 2) != 0;

        float targetX = ai_12PointTargetCenter_x;
        float targetY = ai_12PointTargetCenter_y;
        // Death match always aims at the 12-point area with the tighter spread and sets targetNo
        // to 12.
        if (NetworkManager.Instance.isDeathMatch == true)
        {
            targetX = UnityEngine.Random.Range(ai_12PointTargetCenter_x - 0.030f, ai_12PointTargetCenter_x + 0.030f);
            targetY = UnityEngine.Random.Range(ai_12PointTargetCenter_y - 0.050f, ai_12PointTargetCenter_y + 0.050f);
            targetNo = 12;
        }
        else
        {
            if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi_1)
            {
                // The integer Random.Range excludes its upper bound, so the +1 makes mybeforScore
                // itself reachable; e.g. 9 gives 8 or 9, and 12 gives 8 to 12, including 11.
                if (mybeforScore >= 8)
                {
                    targetNo = UnityEngine.Random.Range(8, mybeforScore + 1);
                }
                else
                {
                    targetNo = UnityEngine.Random.Range(8, 10 + 1);
                }
            }
            else
            {
                // Outside Multi_1, a score above 10 always gives 12, exactly 10 gives 10, 11 or
                // 12, and below 10 gives 8 to 10.
                if (mybeforScore > 10)
                {
                    targetNo = 12;
                }
                else if (mybeforScore == 10)
                {
                    targetNo = UnityEngine.Random.Range(10, 12 + 1);
                }
                else
                {
                    targetNo = UnityEngine.Random.Range(8, 10 + 1);
                }
            }

            // Both 11 and 12 aim at the 12-point area, and GetTargetNo reports 11 as 12.
            if (targetNo > 10)
            {
                if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi_1)
                {
                    // The float Random.Range includes both ends, so the spread is ±0.030 in x and
                    // ±0.050 in y; other modes use a wider ±0.050 and ±0.070.
                    targetX = UnityEngine.Random.Range(ai_12PointTargetCenter_x - 0.030f, ai_12PointTargetCenter_x + 0.030f);
                    targetY = UnityEngine.Random.Range(ai_12PointTargetCenter_y - 0.050f, ai_12PointTargetCenter_y + 0.050f);
                }
                else
                {
                    targetX = UnityEngine.Random.Range(ai_12PointTargetCenter_x - 0.050f, ai_12PointTargetCenter_x + 0.050f);
                    targetY = UnityEngine.Random.Range(ai_12PointTargetCenter_y - 0.070f, ai_12PointTargetCenter_y + 0.070f);
                }


            }
            else
            {
                // Each step away from 10 moves the aim 0.030 in x and 0.050 in y, with the coin
                // flips choosing the direction; e.g. ring 8, plus x and minus y gives x = centre +
                // 0.06 and y = 1.425 - 0.1 = 1.325.
                int stepsFromCenter = 0;
                if (targetNo == 8)
                {
                    stepsFromCenter = 2;
                }
                else if (targetNo == 9)
                {
                    stepsFromCenter = 1;
                }
                else if (targetNo == 10)
                {
                    stepsFromCenter = 0;
                }

                if (isPlusX == true)
                {
                    targetX = ai_10PointTargetCenter_x + 0.030f * stepsFromCenter;
                }
                else
                {
                    targetX = ai_10PointTargetCenter_x - 0.030f * stepsFromCenter;
                }
                if (isPlusY == true)
                {
                    targetY = ai_10PointTargetCenter_y + 0.050f * stepsFromCenter;
                }
                else
                {
                    targetY = ai_10PointTargetCenter_y - 0.050f * stepsFromCenter;
                }
            }
        }

        // Rounded to three decimals, e.g. 2.4237 becomes 2.424.
        targetPosition.x = (float)Math.Round(targetX, 3);
        targetPosition.y = (float)Math.Round(targetY, 3);

        // Any mode other than Multi_1 and Multi_2 uses the hard distance.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi_1)
        {
            targetPosition.z = ai_Multi_Easy_TargetCenter_z;
        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi_2)
        {
            targetPosition.z = ai_Multi_Normal_TargetCenter_z;
        }
        else
        {
            targetPosition.z = ai_Multi_Hard_TargetCenter_z;
        }

        return targetPosition;
    }

    /// <summary>
    /// An 11 picked by GetAiTargetPosition is never returned as is.
    /// </summary>
    public int GetTargetNo()
    {
        if (targetNo == 11)
        {
            return 12;
        }
        else
        {
            return targetNo;
        }
    }

    /// <summary>
    /// The integer Range excludes its upper bound, so the index runs from 0 to Length - 1.
    /// </summary>
    public string GetAIPlaterName()
    {
        return aiPlayerNames[UnityEngine.Random.Range(0, aiPlayerNames.Length)];
    }

    public string GetAIPlaterCountryCode()
    {
        // 0~1
        return aiPlayerCountryCodes[UnityEngine.Random.Range(0, aiPlayerCountryCodes.Length)];
    }

    /// <summary>
    /// Returns one of icon_0 to icon_9 at random; the as cast gives null if the loaded asset is not
    /// a Texture2D.
    /// </summary>
    public Texture2D GetAIPlaterIcon()
    {
        Common.ResourceLoad("Graphics/Texture/man_icon_red", FileType.prefab);

        return Common.ResourceLoad("Graphics/Texture/GooglePlayerIcon/icon_" + UnityEngine.Random.Range(0, 10), FileType.prefab) as Texture2D;
    }
}
