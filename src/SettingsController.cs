/*
 * Keeps the settings screen in step with GameData. One toggle drives both the sound and the music
 * widgets and saves a master volume of 0 or 1. A dropdown picks motorcycle control mode 0 or 1
 * and, when a HUDManager or GameManager is alive, applies it at once to the HUD and to the
 * player's BikeControl. Reset erases every PlayerPrefs key and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsController : MonoBehaviour
{
    [Header("Sound Effects")]
    public RectTransform Sound_ToggleButton;
    public GameObject    Sound_YellowBG;
    public Text          Sound_ToggleLabel;

    [Header("Music")]
    public RectTransform Music_ToggleButton;
    public GameObject    Music_YellowBG;
    public Text          Music_ToggleLabel;

    [Header("Dropdown")]
    public Dropdown ControlDropDown;

    void Awake ()
    {
           // The dropdown mirrors the stored mode. Any value other than 0 or 1 leaves it as set in
           // the editor.
           if (GameData.GetMotorcycleControl() == 0)
           {
               ControlDropDown.value = 0;
           }

           else if (GameData.GetMotorcycleControl() == 1)
           {
               ControlDropDown.value = 1;
           }
    }
	
	 void Start ()
    {
        // Only an exact 1 counts as on; any other stored volume shows both switches as off.
        if (GameData.GetMasterVolume() == 1)
        {
            Sound_YellowBG.SetActive(true);
            Music_YellowBG   .SetActive(true);

            Sound_ToggleLabel.text = "ON";
            Music_ToggleLabel.text = "ON";

            // The knob sits at x 44 when on and -44 when off; OnToggleSoundEffects uses the same
            // positions.
            Vector3 temp = Sound_ToggleButton.transform.localPosition; temp.x = 44; Sound_ToggleButton.transform.localPosition = temp;
            Vector3 temp1 = Music_ToggleButton.transform.localPosition; temp1.x = 44; Music_ToggleButton.transform.localPosition = temp1;
        }

        else
        {
            Sound_YellowBG.SetActive(false);
            Music_YellowBG   .SetActive(false);

            Sound_ToggleLabel.text = "OFF";
            Music_ToggleLabel.text = "OFF";

            Vector3 temp = Sound_ToggleButton.transform.localPosition; temp.x = -44; Sound_ToggleButton.transform.localPosition = temp;
            Vector3 temp1 = Music_ToggleButton.transform.localPosition; temp1.x = -44; Music_ToggleButton.transform.localPosition = temp1;
        
        }
    }
    

    public void OnToggleSoundEffects()
    {
        // State is read from the yellow background, not from GameData, so both widgets always flip
        // together.
        if (Sound_YellowBG.activeSelf)
        {
            Sound_YellowBG.SetActive(false);
            Music_YellowBG.SetActive(false);

            Sound_ToggleLabel.text = "OFF";
            Music_ToggleLabel.text = "OFF";

            Vector3 temp = Sound_ToggleButton.transform.localPosition; temp.x = -44; Sound_ToggleButton.transform.localPosition = temp;
            Vector3 temp1 = Music_ToggleButton.transform.localPosition; temp1.x = -44; Music_ToggleButton.transform.localPosition = temp1;

            // The volume is saved and applied to AudioListener at the same time; MainMenu.Start
            // reapplies the saved value on later loads.
            GameData.SetMasterVolume(0f);
            AudioListener.volume = 0;
        }

        else
        {
            Sound_YellowBG.SetActive(true);
            Music_YellowBG.SetActive(true);

            Sound_ToggleLabel.text = "ON";
            Music_ToggleLabel.text = "ON";

            Vector3 temp = Sound_ToggleButton.transform.localPosition; temp.x = 44; Sound_ToggleButton.transform.localPosition = temp;
            Vector3 temp1 = Music_ToggleButton.transform.localPosition; temp1.x = 44; Music_ToggleButton.transform.localPosition = temp1;

            GameData.SetMasterVolume(1f);
            AudioListener.volume = 1;
        }
    }

    public void OnResetGame()
    {
        // Clears every key, including the session count and TargetHUD. Reloading the active scene
        // then runs its Awake and Start again with defaults.
        PlayerPrefs.DeleteAll();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OnControlChange()
    {
        // Mode 0 turns off the bike's buttons and sets maxSteerAngle to 45; mode 1 turns them on
        // and sets it to 35.
        if (ControlDropDown.value == 0)
        {
            print("called");

            GameData.SetMotorcycleControl(0);

            // Unity's null check also treats a destroyed object as missing, so these steps are
            // skipped when no HUDManager is alive.
            if (HUDManager.Agent)
            {
                HUDManager.Agent.SetControlType(0);
            }

            if (GameManager.Agent)
            {
                // PlayerBike must carry a BikeControl, otherwise these writes throw.
                GameManager.Agent.PlayerBike.GetComponent<BikeControl>().EnableButtons        = false;
                GameManager.Agent.PlayerBike.GetComponent<BikeControl>().bikeSetting.maxSteerAngle = 45;
            }
        }

        else if (ControlDropDown.value == 1)
        {

            GameData.SetMotorcycleControl(1);

            if (HUDManager.Agent)
            {
                HUDManager.Agent.SetControlType(1);
            }

            if (GameManager.Agent)
            {
                GameManager.Agent.PlayerBike.GetComponent<BikeControl>().EnableButtons        = true;
                GameManager.Agent.PlayerBike.GetComponent<BikeControl>().bikeSetting.maxSteerAngle = 35;
            }
        }
    }
}
