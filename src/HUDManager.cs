/*
 * Holds the in-ride HUD labels that TempData fills, and switches the on-screen control buttons: 0
 * hides them, 1 shows them, and any other value changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class HUDManager : MonoBehaviour
{
    public static HUDManager Agent;

    public Text DistanceText;
    public Text CloseCallsText;
    public Text KnockoutText;
    public Text ScoreText;
    public Text TimerText;

    public GameObject ButtonsGUI;

    void Awake()
    {
        Agent = this;
    }

    public void SetControlType(int index)
    {
        if (index == 0)
        {
            ButtonsGUI.SetActive(false);
        }
        else if (index == 1)
        {
            ButtonsGUI.SetActive(true);
        }
    }
}
