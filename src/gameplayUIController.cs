/*
 * Handles in-game buttons for pause, resume, retry, next, menu and dialog confirmations, opening
 * and closing menuManager1 dialogs by index. Update applies a private flag every frame, holding
 * timeScale at 0 while it is -1 and at 1 while it is 1, so code that pauses must set flag as well
 * as timeScale. IsTouchInUi tests a screen point against the rectangle of _map. Next advances the
 * "Round_" counter in mode 3 before loading scene 2.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class gameplayUIController : MonoBehaviour {
    public menuManager1 dialogManager;
    public AudioClip btnClickSound;
    bool isPause;
    public GameObject[] gamePlayCanves;
    public static bool isGameComplete;
    public GameObject LoadingImg;
    public Transform _map;
    private float _mapWidth;
    private float _mapHight;
    int  flag;

    /// <summary>
    /// Also stores the rect size in fields that IsTouchInUi reads right after this call.
    /// </summary>
    Vector2 GetUiToScreenPos(Transform trans)
    {
        _mapWidth = trans.GetComponent<RectTransform>().rect.width;
        _mapHight = trans.GetComponent<RectTransform>().rect.height;
        return trans.position;
    }

    /// <summary>
    /// Treats _map's position as the lower-left corner with strict bounds: position (100,50), size
    /// 200x80 accepts x in (100,300) and y in (50,130), edges excluded.
    /// </summary>
    public bool IsTouchInUi(Vector3 pos)
    {
        bool b = false;
        Vector2 a = GetUiToScreenPos(_map);
        if (pos.x < (a.x + _mapWidth) && pos.x > (a.x) && pos.y < (a.y + _mapHight) && pos.y > (a.y))
        {
            b = true;
        }
        return b;
    }


    void Start()
    {
        // Static, so it is reset on every load of this scene.
        isGameComplete = false;
        isPause = false;
        Time.timeScale = 1.0f;
        Debug.Log("Round Number in start" + PlayerPrefs.GetInt("Round_"));
        flag = 1;
    }
    void Update()
    {
        if (flag == -1)
        {
            Time.timeScale = 0f;
        }

        else if (flag == 1)
        {
            Time.timeScale = 1f;
        }
    }

    public void Next()
    {
     
        buttonClick();
		if (PlayerPrefs.GetInt ("GamePlayMode") == 3) {
			isGameComplete = true;
			PlayerPrefs.SetInt ("Round_", PlayerPrefs.GetInt ("Round_") + 1);
			Debug.Log ("Round Number in next_" + PlayerPrefs.GetInt ("Round_"));
		}
        // Loads scene 2 in every mode.
        SceneManager.LoadScene(2);
    }


    public void Retry()
    {
        buttonClick();
        gamePlayCanves[0].SetActive(true);
        gamePlayCanves[1].SetActive(true);
        gamePlayCanves[2].SetActive(true);
        Time.timeScale = 1.0f;
        flag = 1;
        // Only scenes 3 and 4 are reloaded. Elsewhere only the canvases and running time are restored.
        if (Application.loadedLevel == 3)
        {

            SceneManager.LoadScene(3);

        }
        if (Application.loadedLevel == 4)
        {
            SceneManager.LoadScene(4);
        }

    }



    /// <summary>
    /// Retry runs only from the video callback.
    /// </summary>
    public void winReward()
    {
        ADManager._instance.showVideo(() =>
        {
            Retry();

        }, null);
    }

    public void PlayPanelty()
    {
        buttonClick();
        SceneManager.LoadScene(5);
    }
    /// <summary>
    /// Closes dialog 0 and restores the three canvases that gamePause hid.
    /// </summary>
    public void Resume()
    {
        flag = 1;
        Time.timeScale = 1.0f;
        gamePlayCanves[0].SetActive(true);
        gamePlayCanves[1].SetActive(true);
        gamePlayCanves[2].SetActive(true);
        buttonClick();
        dialogManager.UnLoadDialogBox(0);

        if (PlayerPrefs.GetInt("Sound") == 1)
        {
        }


        Debug.Log(EventSystem.current.currentSelectedGameObject.name);
    }

    public void Menu()
    {
        buttonClick();
		if (PlayerPrefs.GetInt ("GamePlayMode") == 2 || PlayerPrefs.GetInt ("GamePlayMode") == 1) {
			ChooseTeamMy2.playerToTimeSelection = false;
		}
        // timeScale carries across scene loads, so it is restored before leaving.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(1);
    }


    public void MenuOfOver()
    {
        PlayerPrefs.SetInt("firstTime", 0);
        buttonClick();
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(1);
    }

    private void DelayInsert()
    {
        ADManager._instance.showInsert();
    }
    /// <summary>
    /// Setting flag to -1 keeps Update holding time at 0. Invoke counts scaled time, so the
    /// interstitial waits until time runs again.
    /// </summary>
    public void Pause()
    {
        flag = -1;
        Debug.Log("Pause Panelllllll");

        buttonClick();
        gamePause();
        Invoke("DelayInsert", 1.5f);

    }

    /// <summary>
    /// Freezes via both flag and timeScale; OK closes this dialog and undoes both.
    /// </summary>
    public void Carrer()
    {

        flag = -1;
        dialogManager.LoadDialogBox(4);
        Time.timeScale = 0f;
    }

    public void yes()
    {

        Application.Quit();
    }
    public void OK()
    {
        flag = 1;
        dialogManager.UnLoadDialogBox(4);
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Leaves flag as it is, so while it is -1 Update sets timeScale back to 0 on the next frame.
    /// </summary>
    public void No()
    {
        dialogManager.UnLoadDialogBox(5);
        Time.timeScale = 1f;
    }


    /// <summary>
    /// Needs at least three entries in gamePlayCanves.
    /// </summary>
    public void gamePause()
    {
		Time.timeScale = 0.0f;
        buttonClick();
        gamePlayCanves[0].SetActive(false);
        gamePlayCanves[1].SetActive(false);
        gamePlayCanves[2].SetActive(false);
        Debug.Log("Pause Panel");
        dialogManager.LoadDialogBox(0);
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
        }
        Debug.Log(EventSystem.current.currentSelectedGameObject.name);
    }

    /// <summary>
    /// Plays when Sound is 1 and stops for any other value.
    /// </summary>
    public void buttonClick()
    {

        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }

        else
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }

    }

}
