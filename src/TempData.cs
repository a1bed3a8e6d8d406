/*
 * Tracks the current ride's stats. While HoldValues is false, each frame adds one point of score
 * and advances a countdown; other code bumps the counters and pushes in the distance. Every change
 * updates HUDManager's labels, and reaching a target schedules Victory one second later, which
 * ends the ride through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempData : MonoBehaviour
{
    public static TempData Agent;

    private int mKnockouts;
    private int mCloseCalls;
    private int mScore;
    private float mDistance;
    private float mHighSpeed;

    [HideInInspector]
    public float minutes;
    [HideInInspector]
    public float seconds = 5f;
    [HideInInspector]
    public float miliseconds;

    [HideInInspector]
    public int TargetKnockouts = 99999;
    [HideInInspector]
    public int TargetCloseCalls = 99999;
    [HideInInspector]
    public int TargetScore = 99999;
    [HideInInspector]
    public int TargetDistance = 99999;

    public bool HoldValues;
    public Animator CloseCallsAnim;
    public Animator KnockOutAnim;

    void Awake()
    {
        Agent = this;
    }

    void Update()
    {
        if (!HoldValues)
        {
            mScore = mScore + 1;
            HUDManager.Agent.ScoreText.text = mScore.ToString();

            // A call is queued on every frame the score is at or past the target until
            // GameFinished sets HoldValues, so several Victory calls can arrive; GameManager
            // ignores all but the first.
            if (mScore >= TargetScore)
            {
                Invoke("Victory", 1.0f);
            }

            Timer();
        }
    }

    /// <summary>
    /// miliseconds drains by 100 units per second of scaled time. Each time it reaches zero it
    /// refills to 100 and one second is taken off, and seconds roll from 0 to 59 by taking a
    /// minute. From 0:5:0, the first frame already shows 4 seconds.
    /// </summary>
    void Timer()
    {
        if (miliseconds <= 0)
        {
            if (seconds <= 0)
            {
                minutes--;
                seconds = 59;
            }
            else if (seconds >= 0)
            {
                seconds--;
            }
            miliseconds = 100;
        }
        miliseconds -= Time.deltaTime * 100;
        HUDManager.Agent.TimerText.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, ((int)miliseconds));


        // Ends the ride as lost when minutes and seconds are at zero and the sub-second counter
        // drops below zero.
        if (minutes <= 0 && seconds <= 0 && miliseconds < 0)
        {
            GameManager.Agent.GameFinished(0);
        }
    }

    public string GetTimer()
    {
        // Returns the label text, so it reflects the last Timer run.
        return HUDManager.Agent.TimerText.text;
    }

    public int GetScore()
    {
        return mScore;
    }

    public void AddKnockoutsCount()
    {
        mKnockouts++;
        KnockOutAnim.SetTrigger("Anim");
        HUDManager.Agent.KnockoutText.text = mKnockouts.ToString();

        if (mKnockouts >= TargetKnockouts)
        {
            Invoke("Victory", 1.0f);
        }
    }

    public int GetKnockoutsCount()
    {
        return mKnockouts;
    }

    public void AddCloseCallsCount()
    {
        mCloseCalls++;
        CloseCallsAnim.SetTrigger("Anim");
        HUDManager.Agent.CloseCallsText.text = mCloseCalls.ToString();

        if (mCloseCalls >= TargetCloseCalls)
        {
            Invoke("Victory", 1.0f);
        }
    }

    public int GetCloseCallsCount()
    {
        return mCloseCalls;
    }

    public void SetDistance(float Value)
    {
        mDistance = Value;
        HUDManager.Agent.DistanceText.text = mDistance.ToString("F2");

        // Distance is in kilometres and is compared with the int target.
        if (mDistance >= TargetDistance)
        {
            Invoke("Victory", 1.0f);
        }
    }

    public float GetDistance()
    {
        return mDistance;
    }

    public void SetHighSpeed(float Value)
    {
        mHighSpeed = Value;
    }

    public float GetHighSpeed()
    {
        return mHighSpeed;
    }

    void Victory()
    {
        GameManager.Agent.GameFinished(1);
    }
}
