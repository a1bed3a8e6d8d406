/*
 * Sets up the current mission when the scene starts. Start reads the level number from GameData
 * and shows that level's line from mLevelSummary in MissionSummaryText. It then writes the time
 * limit and one goal into TempData.Agent and asks GameManager.Agent for the City or Winter
 * environment. The text lives in the array and the goal values live in the switch, so the two must
 * be edited together. Knockout and distance levels load City, and close-call and score levels load
 * Winter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// UI label that receives the mission description; it must be assigned, since every case writes
	/// to it.
	/// </summary>
	public Text MissionSummaryText;

	/// <summary>
	/// Copy of GameData.CurrentLevel taken once in Start and not read again from GameData
	/// afterwards.
	/// </summary>
	private int CurrentLevel;

	/// <summary>
	/// Mission descriptions indexed by level number, 30 entries for levels 0 to 29. Entry n must
	/// describe the goal that case n sets; for example, entry 4 reads four close calls and case 4
	/// sets TargetCloseCalls to 4.
	/// </summary>
	private string[] mLevelSummary = new string[] {
		"Takedown 1 Opponent",
		"Do 2 Perfect Close Calls",
		"Ride 1km (Without Crashing)",
		"Score 1000 Points or better",
		"Do 4 Perfect Close Calls",
		"Takedown 2 Opponents",
		"Score 2000 Points or better",
		"Ride 2km (Without Crashing)",
		"Takedown 3 Opponents",
		"Do 6 Perfect Close Calls",
		"Ride 3km (Without Crashing)",
		"Score 3000 Points or better",
		"Do 8 Perfect Close Calls",
		"Takedown 4 Opponents",
		"Score 4000 Points or better",
		"Ride 4km (Without Crashing)",
		"Takedown 5 Opponents",
		"Do 10 Perfect Close Calls",
		"Ride 5km (Without Crashing)",
		"Score 5000 Points or better",
		"Do 12 Perfect Close Calls",
		"Takedown 10 Opponents",
		"Score 7000 Points or better",
		"Ride 7km (Without Crashing)",
		"Takedown 15 Opponents",
		"Do 14 Perfect Close Calls",
		"Ride 10km (Without Crashing)",
		"Score 10000 Points or better",
		"Do 16 Perfect Close Calls",
		"Takedown 20 Opponents"
	};

	// Use this for initialization
	void Start () {
		// Read in Start, so GameData.CurrentLevel must already hold the chosen level when this
		// scene loads.
		CurrentLevel = GameData.CurrentLevel;

		// Each case sets exactly one target field and leaves the other three untouched here. A
		// level outside 0 to 29 matches no case, so no text, timer, goal or environment is set.
		switch(CurrentLevel) {
			// The time limit in seconds rises by 10 every four levels, from 60 for levels 0 to 3
			// up to 110 for levels 20 to 23, and stays at 120 for levels 24 to 29.
			case 0:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 60;
				TempData.Agent.TargetKnockouts = 1;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 1:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 60;
				TempData.Agent.TargetCloseCalls = 2;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 2:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 60;
				// Distance goals use the same whole number as the text, so Ride 1km gives
				// TargetDistance 1.
				TempData.Agent.TargetDistance = 1;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 3:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 60;
				// Score goals use the same number as the text, 1000 here.
				TempData.Agent.TargetScore = 1000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 4:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 70;
				TempData.Agent.TargetCloseCalls = 4;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 5:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 70;
				TempData.Agent.TargetKnockouts = 2;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 6:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 70;
				TempData.Agent.TargetScore = 2000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 7:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 70;
				TempData.Agent.TargetDistance = 2;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 8:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 80;
				TempData.Agent.TargetKnockouts = 3;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 9:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 80;
				TempData.Agent.TargetCloseCalls = 6;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 10:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 80;
				TempData.Agent.TargetDistance = 3;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 11:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 80;
				TempData.Agent.TargetScore = 3000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 12:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 90;
				TempData.Agent.TargetCloseCalls = 8;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 13:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 90;
				TempData.Agent.TargetKnockouts = 4;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 14:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 90;
				TempData.Agent.TargetScore = 4000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 15:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 90;
				TempData.Agent.TargetDistance = 4;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 16:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 100;
				TempData.Agent.TargetKnockouts = 5;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 17:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 100;
				TempData.Agent.TargetCloseCalls = 10;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 18:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 100;
				TempData.Agent.TargetDistance = 5;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 19:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 100;
				TempData.Agent.TargetScore = 5000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 20:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 110;
				TempData.Agent.TargetCloseCalls = 12;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 21:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 110;
				// Knockout goals step up by one through level 16, then jump to 10, 15 and 20 at
				// levels 21, 24 and 29.
				TempData.Agent.TargetKnockouts = 10;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 22:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 110;
				TempData.Agent.TargetScore = 7000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 23:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 110;
				TempData.Agent.TargetDistance = 7;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 24:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 120;
				TempData.Agent.TargetKnockouts = 15;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 25:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 120;
				TempData.Agent.TargetCloseCalls = 14;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 26:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 120;
				TempData.Agent.TargetDistance = 10;
				GameManager.Agent.SetEnvironment("City");
				break;

			case 27:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 120;
				// Score goals rise by 1000 per score level up to 5000, then jump to 7000 and
				// 10000.
				TempData.Agent.TargetScore = 10000;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 28:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 120;
				// Close-call goals grow by two per close-call level, from 2 at level 1 to 16 here
				// at level 28.
				TempData.Agent.TargetCloseCalls = 16;
				GameManager.Agent.SetEnvironment("Winter");
				break;

			case 29:
				MissionSummaryText.text = mLevelSummary[CurrentLevel];
				TempData.Agent.seconds = 120;
				TempData.Agent.TargetKnockouts = 20;
				GameManager.Agent.SetEnvironment("City");
				break;

		}
	}
}
