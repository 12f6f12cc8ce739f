/*
 * Tests two gameplay pieces on their own: where the multiplayer AI aims for a given mode and
 * player score, and how MouseLook turns a camera from the mouse axes. The AI test fires 200 shots
 * per case because the chosen target number can vary within a range. Every shot's position is
 * checked against the ring spacing for its target number.
 */
using System;
using UnityEngine;
using Xunit;

public class MultiTests
{
    /// <summary>
    /// Each row gives the mode, the player's score, the deathmatch flag, the allowed target range
    /// and the expected z distance. In Multi_1, a score of 5 keeps targets within 8–10, but a score
    /// of 12 allows up to 12. With deathmatch on, the target is 12 whatever the score.
    /// </summary>
    [Theory]
    [InlineData(GamePlayMode.Multi_1, 5, false, 8, 10, 14.99f)]
    [InlineData(GamePlayMode.Multi_1, 12, false, 8, 12, 14.99f)]
    [InlineData(GamePlayMode.Multi_2, 10, false, 10, 12, 20.28f)]
    [InlineData(GamePlayMode.Multi_3, 11, false, 12, 12, 29.99f)]
    [InlineData(GamePlayMode.Multi_2, 0, true, 12, 12, 20.28f)]
    public void AiAimFollowsThePlayersScore(GamePlayMode mode, int playerScore, bool deathMatch, int lowest, int highest, float distance)
    {
        World.Fresh();
        GameManager.Instance.gamePlayMode = mode;
        NetworkManager.Instance.isDeathMatch = deathMatch;
        MultiAIManager ai = MultiAIManager.Instance;
        ai.Initialize();

        for (int shot = 0; shot < 200; shot++)
        {
            // The score is set again before every shot, so each draw is made for the same score.
            ai.mybeforScore = playerScore;
            Vector3 position = ai.GetAiTargetPosition();

            Assert.InRange(ai.targetNo, lowest, highest);
            Assert.Equal(distance, position.z);
            // The x and y coordinates must already be rounded to three decimals.
            Assert.Equal(Math.Round(position.x, 3), position.x, 5);
            Assert.Equal(Math.Round(position.y, 3), position.y, 5);
            // Targets above 10 scatter inside a box around (0, 2.40). The box is ±0.030 by ±0.050
            // with deathmatch or in Multi_1, and ±0.050 by ±0.070 otherwise. The 1e-6 margin
            // absorbs float error.
            if (ai.targetNo > 10)
            {
                bool narrow = deathMatch || mode == GamePlayMode.Multi_1;
                Assert.InRange(position.x, -(narrow ? 0.030 : 0.050) - 1e-6, (narrow ? 0.030 : 0.050) + 1e-6);
                Assert.InRange(position.y - 2.40, -(narrow ? 0.050 : 0.070) - 1e-6, (narrow ? 0.050 : 0.070) + 1e-6);
            }
            else
            {
                // Lower targets sit exactly a number of ring steps from (0, 1.425). For example,
                // target 8 gives 2 steps, so |x| = 0.060 and |y − 1.425| = 0.100.
                int steps = 10 - ai.targetNo;
                Assert.Equal(0.030 * steps, Math.Abs(position.x), 5);
                Assert.Equal(0.050 * steps, Math.Abs(position.y - 1.425), 5);
            }
        }

        // GetTargetNo is expected to map target 11 to 12.
        ai.targetNo = 11;
        Assert.Equal(12, ai.GetTargetNo());
    }

    [Fact]
    public void MouseLookTurnsByTheAxesAndClampsPitch()
    {
        World.Fresh();
        Input.axes["Mouse X"] = 1;
        Input.axes["Mouse Y"] = 3;
        MouseLook both = Look(MouseLook.RotationAxes.MouseXAndY);
        MouseLook yaw = Look(MouseLook.RotationAxes.MouseX);
        MouseLook pitch = Look(MouseLook.RotationAxes.MouseY);

        Engine.RunFrame();
        // After the first frame, MouseLook has set freezeRotation on the camera's Rigidbody.
        Assert.True(both.GetComponent<Rigidbody>().freezeRotation);
        Assert.Equal(new Vector3(315, 15, 0), both.transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 15, 0), yaw.transform.localEulerAngles);
        Assert.Equal(new Vector3(315, 0, 0), pitch.transform.localEulerAngles);

        // Each frame adds 15 degrees of yaw and subtracts 45 of pitch. The first frame gives pitch
        // −45, which wraps to 315. The second frame would reach −90 but stops at −60, shown as
        // 300, so pitch is clamped there.
        Engine.RunFrame();
        Assert.Equal(new Vector3(300, 30, 0), both.transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 30, 0), yaw.transform.localEulerAngles);
        Assert.Equal(new Vector3(300, 0, 0), pitch.transform.localEulerAngles);
    }

    /// <summary>
    /// Builds a bare camera with a Rigidbody, so the freezeRotation check has a body to inspect.
    /// </summary>
    static MouseLook Look(MouseLook.RotationAxes axes)
    {
        GameObject camera = new GameObject();
        camera.AddComponent<Rigidbody>();
        MouseLook look = camera.AddComponent<MouseLook>();
        look.axes = axes;
        return look;
    }
}
