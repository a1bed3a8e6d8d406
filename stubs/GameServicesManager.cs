// Stand-in for the sign-in, achievements and leaderboards service: it keeps what the game reports
// for the rest of the run, prints each report, and prints the boards and achievements when shown.
using System.Collections.Generic;
using UnityEngine;

public class GameServicesManager : MonoBehaviour
{
    public static GameServicesManager mInstance;

    public string Achievement_TheChampion_Bronze = "TheChampion_Bronze";
    public string Achievement_TheChampion_Silver = "TheChampion_Silver";
    public string Achievement_TheChampion_Gold = "TheChampion_Gold";
    public string Achievement_Undeath_Bronze = "Undeath_Bronze";
    public string Achievement_Undeath_Silver = "Undeath_Silver";
    public string Achievement_Undeath_Gold = "Undeath_Gold";
    public string Achievement_AroundTheWorld_Bronze = "AroundTheWorld_Bronze";
    public string Achievement_AroundTheWorld_Silver = "AroundTheWorld_Silver";
    public string Achievement_AroundTheWorld_Gold = "AroundTheWorld_Gold";
    public string Achievement_RichieRich_Bronze = "RichieRich_Bronze";
    public string Achievement_RichieRich_Silver = "RichieRich_Silver";
    public string Achievement_RichieRich_Gold = "RichieRich_Gold";
    public string Leaderboard_Knockouts = "Knockouts";
    public string Leaderboard_MaxDistance = "MaxDistance";

    /// <summary>
    /// What the service holds: progress per achievement and the best score per leaderboard.
    /// </summary>
    internal static readonly SortedDictionary<string, float> sAchievements = new SortedDictionary<string, float>();
    internal static readonly SortedDictionary<string, long> sLeaderboards = new SortedDictionary<string, long>();

    void Awake()
    {
        mInstance = this;
    }

    public void OnReportProgressToAchievements(string achievement, float progress)
    {
        sAchievements[achievement] = progress;
        Debug.Log("services: achievement " + achievement + " " + progress + "%");
    }

    public void OnAddScoreToLeaderBorad(string leaderboard, long score)
    {
        if (!sLeaderboards.TryGetValue(leaderboard, out long best) || score > best)
            sLeaderboards[leaderboard] = score;
        Debug.Log("services: leaderboard " + leaderboard + " score " + score);
    }

    public void OnShowLeaderBoardsUI()
    {
        Debug.Log("services: leaderboards");
        foreach (var board in sLeaderboards)
            Debug.Log("  " + board.Key + ": " + board.Value);
    }

    public void OnShowAchievementsUI()
    {
        Debug.Log("services: achievements");
        foreach (var achievement in sAchievements)
            Debug.Log("  " + achievement.Key + ": " + achievement.Value + "%");
    }
}
