/*
 * Sets which level buttons can be clicked. For each entry in mLevels it reads the stored unlock
 * status, then shows or hides child 1 and enables or disables the Button. Level 0 is unlocked on
 * start, UpdateUI repeats the check, and OnNext stores the picked level in GameData.CurrentLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsHUDController : MonoBehaviour
{
    public static LevelsHUDController Agent;

    private int currentIndex = 0;

    public GameObject[] mLevels;
    void Awake()
    {
        Agent = this;
    }

    // Use this for initialization
    void Start ()
    {
        GameData.SetLevelUnlockStatus(0);

        CheckLevelUnlockStatus();
    }

    public void UpdateUI()
    {
        CheckLevelUnlockStatus();
    }

    private void CheckLevelUnlockStatus()
    {
        for (int i = 0; i < mLevels.Length; i++)
        {
            if (GameData.GetLevelUnlockStatus(i) == 0)
            {
                mLevels[i].transform.GetChild(1).gameObject.SetActive(true);
                // Disabling only the Button component stops clicks while the level stays visible.
                mLevels[i].GetComponent<Button>().enabled = false;
            }
            else
            {
                mLevels[i].transform.GetChild(1).gameObject.SetActive(false);
                mLevels[i].GetComponent<Button>().enabled = true;
            }
        }

    }

    public void OnNext(int index)
    {
        GameData.CurrentLevel = index;
    }

}
