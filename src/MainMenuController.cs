/*
 * Runs the main menu. Start decides which panel is visible (main menu, mode selection or ground
 * environment selection) from static flags set by other scenes. On a fresh install it seeds
 * preferences, and it syncs the sound toggle to the stored "Sound" value. Mode buttons write
 * "GamePlayMode" and load scene 2, and ground buttons write "GroundEnvir" and load scene 3. When
 * an ADManager flag for an option equals 1, the load happens inside the showVideo callback, which
 * also sets that flag to -1, so the next pick of that option loads at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Mirrors PlayerPrefs "Sound": on for 1, off for 0.
    /// </summary>
    public Toggle btnSound;
    public GameObject MainMenu;
    /// <summary>
    /// While true, holding Escape does not quit.
    /// </summary>
    public bool isback;
    public GameObject toggleTutorial;
    public Material localMaterial;
    public Material visitMaterial;
    /// <summary>
    /// Static, so it survives scene loads; it is true only after a Simple, Rain or Snow ground pick
    /// and is reset to false whenever this menu starts.
    /// </summary>
    public static bool sceneToTimeMode;
    public GameObject ModeSelection;
    public GameObject groundEnvironmentSelection;
    // Use this for initialization
    void Start()
    {
        // Both flag blocks below can run; when both flags are true the second runs last, so the
        // ground selection panel ends up shown and mode selection hidden.
        sceneToTimeMode = false;
        if (ChooseTeamMy2.teamToModeSelection)
        {
            ModeSelection.SetActive(true);
            MainMenu.SetActive(false);
            groundEnvironmentSelection.SetActive(false);
        }
        if (StadiumController.stadiumToScene)
        {
            ModeSelection.SetActive(false);
            MainMenu.SetActive(false);
            groundEnvironmentSelection.SetActive(true);
            // Invoke looks the method up by its name string, so renaming DelayInsert stops this
            // call without a compile error.
            Invoke("DelayInsert", 1.5f);
        }

        // GetInt returns 0 for a missing key, so this block runs only until "First" is written as
        // 1, which on a fresh install is the first start.
        if (PlayerPrefs.GetInt("First") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            localMaterial.mainTexture = Resources.Load("Textures/player_Chile_texture") as Texture2D;
            visitMaterial.mainTexture = Resources.Load("Textures/player_France_texture") as Texture2D;
            PlayerPrefs.SetInt("First", 1);
        }

        // Stored values other than 0 or 1 leave the toggle as it is in the scene.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnSound.isOn = true;
        }
        else if (PlayerPrefs.GetInt("Sound") == 0)
        {
            btnSound.isOn = false;
        }

    }
    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, not just the frame it is pressed.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!isback)
            {
                // Resets the flag that Play sets to 1.
                PlayerPrefs.SetInt("GamePlayFirstTime", 0);
                Application.Quit();
            }

        }

    }

    /// <summary>
    /// Plays this object's AudioSource when Sound is 1 and stops it when 0; any other value does
    /// nothing.
    /// </summary>
    public void buttonClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }

    }
    private void DelayInsert()
    {
        ADManager._instance.showInsert();
    }

    /// <summary>
    /// Shows mode selection without hiding the main menu panel, then schedules an interstitial one
    /// second later.
    /// </summary>
    public void Play()
    {
        buttonClick();
        Debug.Log("SceneSelection");
        ModeSelection.SetActive(true);
        PlayerPrefs.SetInt("GamePlayFirstTime", 1);
        Invoke("DelayInsert", 1);
    }

    /// <summary>
    /// Mode 1 loads scene 2 directly, with no video gate.
    /// </summary>
    public void PrecticeMode()
    {
        PlayerPrefs.SetInt("GamePlayMode", 1);
        buttonClick();

        SceneManager.LoadScene(2);
    }


    /// <summary>
    /// Mode 2; with flagQuickMode at 1 nothing loads until showVideo runs the callback.
    /// </summary>
    public void QuickMode()
    {
        if (ADManager._instance.flagQuickMode == 1)
        {
            print("QuickMode");
            ADManager._instance.showVideo(() =>
            {
                ADManager._instance.flagQuickMode = -1;
                PlayerPrefs.SetInt("GamePlayMode", 2);
                buttonClick();
                SceneManager.LoadScene(2);
            }, null);
        }
        else
        {
            PlayerPrefs.SetInt("GamePlayMode", 2);
            buttonClick();
            SceneManager.LoadScene(2);
        }

    }



    /// <summary>
    /// Same gating as QuickMode, keyed on flagWorldCup and writing mode 3.
    /// </summary>
    public void WorldCup()
    {

        if (ADManager._instance.flagWorldCup == 1)
        {
            ADManager._instance.showVideo(() =>
            {
                ADManager._instance.flagWorldCup = -1;
                PlayerPrefs.SetInt("GamePlayMode", 3);
                buttonClick();
                SceneManager.LoadScene(2);
            }, null);
        }
        else
        {
            PlayerPrefs.SetInt("GamePlayMode", 3);
            buttonClick();
            SceneManager.LoadScene(2);
        }



    }




    /// <summary>
    /// Writes "Sound" before calling buttonClick, so the click plays under the new value; the
    /// background AudioSource is found by the tag "BGS".
    /// </summary>
    public void ToggleSound()
    {
        if (btnSound.isOn)
        {
            PlayerPrefs.SetInt("Sound", 1);
            GameObject.FindWithTag("BGS").GetComponent<AudioSource>().Play();
            buttonClick();
        }

        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            GameObject.FindWithTag("BGS").GetComponent<AudioSource>().Stop();
        }
    }

    public void tutorial()
    {
        toggleTutorial.SetActive(true);
    }

    public void tutorialClz()
    {
        toggleTutorial.SetActive(false);
    }

    /// <summary>
    /// Names are matched exactly. Simple, Rain and Snow write GroundEnvir 1, 2 and 3, and an
    /// unmatched name does nothing.
    /// </summary>
    public void groundEnvironment(string name)
    {
        if (name == "Simple")
        {
            PlayerPrefs.SetInt("GroundEnvir", 1);
            buttonClick();
            sceneToTimeMode = true;
            SceneManager.LoadScene(3);
        }
        if (name == "Rain")
        {
            if (ADManager._instance.flagGroundSelectRain == 1)
            {
                ADManager._instance.showVideo(() =>
                {
                    ADManager._instance.flagGroundSelectRain = -1;
                    PlayerPrefs.SetInt("GroundEnvir", 2);
                    buttonClick();
                    sceneToTimeMode = true;
                    SceneManager.LoadScene(3);
                }, null);
            }
            else
            {
                PlayerPrefs.SetInt("GroundEnvir", 2);
                buttonClick();
                sceneToTimeMode = true;
                SceneManager.LoadScene(3);
            }
            
        }

        if (name == "Snow")
        {

            if (ADManager._instance.flagGroundSelectSnow == 1)
            {
                ADManager._instance.showVideo(() =>
                {
                    ADManager._instance.flagGroundSelectSnow = -1;
                    PlayerPrefs.SetInt("GroundEnvir", 3);
                    buttonClick();
                    sceneToTimeMode = true;
                    SceneManager.LoadScene(3);
                }, null);
            }
            else
            {
                PlayerPrefs.SetInt("GroundEnvir", 3);
                buttonClick();
                sceneToTimeMode = true;
                SceneManager.LoadScene(3);
            }


        }
        // Reloads scene 3 without writing GroundEnvir or setting sceneToTimeMode.
        if (name == "Back")
        {
            groundEnvironmentSelection.SetActive(false);
            buttonClick();
            SceneManager.LoadScene(3);
        }
        // Switches panels only; no scene is loaded.
        if (name == "BackModeToMainMenu")
        {
            ModeSelection.SetActive(false);
            buttonClick();
            MainMenu.SetActive(true);
        }

    }

}
