/*
 * Runs one timed level. Start sets the countdown and enemy target from "Level NumberP" and
 * activates the level object at index "Level Number". Update counts gameTime down, refreshes the
 * clock text and starts MissionFailed at zero, and CalculatePlayerHealth starts it when the health
 * slider reaches 0. EnemyCount adds up hits against the target for "Level Number" and starts
 * MissionCompleted, or GameCompleted on level 14. Only the first result coroutine to run does
 * anything; it shows its dialog, schedules an interstitial and then sets timeScale to 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameManager : MonoBehaviour
{

	public Text gamePlayTime;
	public Slider PlayerHealthSlider;
	public Text enemy_health;
	public float gameTime;
	[SerializeField]
	public float miliseconds, seconds, minutes;
    public float health;
    public float EnemyHealth;
    public float EnemyCounter;
    public bool missionCompleted;
    // Set by the first result coroutine; a match shows one result.
    bool matchOver;
	public GameObject hud;
	public AudioClip btnClickSound;
	public menuManager1 dialogManager;
	public GameObject [] Levels;



	void Start()
    {
		Time.timeScale = 1.0f;
        PlayerHealthSlider.minValue = 0;
		PlayerHealthSlider.maxValue = 100;
		PlayerHealthSlider.value = 100;
		SettingsOfLevelsPanelty();
		// Index must be within Levels, or the array access throws.
		Levels [PlayerPrefs.GetInt("Level Number", 0)].SetActive(true);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
		}
		if (PlayerPrefs.GetInt ("Sound") == 0) {
		}
	}
    void Update()
    {

		// Runs once per scene load, since missionCompleted stays true afterwards.
		if (!missionCompleted) 
		{
			missionCompleted = true;
			if (PlayerPrefs.GetInt ("Level Number") < PlayerPrefs.GetInt ("Level Completed")) 
			{
				// Advances only when exactly one ahead: Number 2 with Completed 3 gives Completed
				// 4; Completed 5 stays 5.
				if ((PlayerPrefs.GetInt ("Level Completed") - PlayerPrefs.GetInt ("Level Number")) == 1) 
				{
					PlayerPrefs.SetInt ("Level Completed", PlayerPrefs.GetInt ("Level Completed") + 1);
				}
			} 

			missionCompleted = true;  
		}

		gameTime -= Time.deltaTime; 

		// For gameTime 75.4, minutes is 1 and seconds is 15.
		minutes = Mathf.Floor(gameTime / 60);
		seconds = Mathf.Floor(gameTime - minutes * 60);
		// Grows by 100 per second, so the text below is refreshed about once a second.
		miliseconds += Time.deltaTime*100f;

		if(miliseconds > 99)
		{
			miliseconds = 0;
			gamePlayTime.text = string.Format("{00:00}:{01:00}:{02:00}",minutes,seconds,miliseconds);
		}

		// Starts a coroutine on every frame once time is up; after the first, each exits at once
		// on matchOver.
		if(gameTime <= 0)
		{
			StartCoroutine (MissionFailed());
		}
	 }


    IEnumerator MissionFailed()
    {	
        if (matchOver) yield break;
        matchOver = true;
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
        }

        // These waits use scaled time, so the dialog opens after 3 s and the 1.5 s Invoke fires
        // before time is frozen 2 s later.
        yield return new WaitForSeconds(3.0F);
		dialogManager.LoadDialogBox(2);
		Invoke ("DelayInsert", 1.5f);
		yield return new WaitForSeconds(2.0F);
        Time.timeScale = 0f;
    }

	private void DelayInsert()
	{
		ADManager._instance.showInsert();
	}

    /// <summary>
    /// Stops the audio tagged "BGS", opens dialog 1 after 5 s, then freezes time 3 s later.
    /// </summary>
    IEnumerator MissionCompleted()
	{	
        if (matchOver) yield break;
        matchOver = true;
		GameObject.FindWithTag ("BGS").GetComponent<AudioSource> ().Stop ();
        yield return new WaitForSeconds(5.0F);
        dialogManager.LoadDialogBox(1);
		Invoke ("DelayInsert", 1.5f);
		yield return new WaitForSeconds(3.0F);
		Time.timeScale = 0f;
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
        }
    }

    IEnumerator GameCompleted()
    {
        if (matchOver) yield break;
        matchOver = true;
		
			dialogManager.LoadDialogBox(3);
			// Looks up "BGS" by object name, unlike the tag lookup in MissionCompleted.
			GameObject.Find("BGS").GetComponent<AudioSource>().Stop();
			yield return new WaitForSeconds(3.0F);
			Time.timeScale = 0f;
        
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
        }
    }

    /// <summary>
    /// Maps the level index to seconds and enemy target: level 0 is 60 s and 1 enemy, level 6 is
    /// 230 s and 7. Indexes above 14 leave gameTime and the text as they were.
    /// </summary>
    void SettingsOfLevelsPanelty()
    {   
		switch(PlayerPrefs.GetInt("Level NumberP", 0))
        {
			case 0:
				gameTime = 60;
				enemy_health.text = string.Empty + 1;
				break;
			case 1:
				gameTime = 120; 
				enemy_health.text = string.Empty + 2;
				break;
			case 2:
				gameTime = 150; 
				enemy_health.text = string.Empty + 3;
				break;
			case 3:
				gameTime = 170; 
				enemy_health.text = string.Empty + 4;
				break;
			case 4:
				gameTime = 190; 
				enemy_health.text = string.Empty + 5;
				break;
			case 5:
				gameTime = 210; 
				enemy_health.text = string.Empty + 6;
				break;
			case 6:
				gameTime = 230; 
				enemy_health.text = string.Empty + 7;
				break;
			case 7:
				gameTime = 250; 
				enemy_health.text = string.Empty + 7;
				break;
			case 8:
				gameTime = 270; 
				enemy_health.text = string.Empty + 7;
				break;
			case 9:
				gameTime = 280; 
				enemy_health.text = string.Empty + 7;
				break;
			case 10:
				gameTime = 290; 
				enemy_health.text = string.Empty + 7;
				break;
			case 11:
				gameTime = 300; 
				enemy_health.text = string.Empty + 7;
				break;
			case 12:
				gameTime = 310; 
				enemy_health.text = string.Empty + 7;
				break;
			case 13:
				gameTime = 320; 
				enemy_health.text = string.Empty + 7;
				break;
			case 14:
				gameTime = 330; 
				enemy_health.text = string.Empty + 7;
				break;			
		}
		// Shows the raw starting seconds until Update first reformats the clock.
		gamePlayTime.text = gameTime.ToString();

    }

    /// <summary>
    /// The enemy text must hold an integer or int.Parse throws. On level 1, two calls with 1 take
    /// the text 2 to 1 to 0 and the counter to 2, which starts MissionCompleted. The check uses ==,
    /// so amounts that step past the target (1.5 then 1 gives 2.5) never trigger it.
    /// </summary>
    public void EnemyCount(float enemy)
    {
        EnemyCounter += enemy;

		enemy_health.text = string.Empty + (int.Parse (enemy_health.text) - enemy);


		switch(PlayerPrefs.GetInt("Level Number", 0))
		{
		case 0 :
			if (EnemyCounter == 1) {
				EnemyCounter = 0;
                StartCoroutine(MissionCompleted());
			}
			break;
		case 1 : if (EnemyCounter == 2) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 2 : if (EnemyCounter == 3) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 3 : if (EnemyCounter == 4) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 4 : if (EnemyCounter == 5) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 5 : if (EnemyCounter == 6) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 6 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 7 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 8 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 9 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 10 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 11 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 12 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 13 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (MissionCompleted ());
			}
			break;
		case 14 : if (EnemyCounter == 7) {
				EnemyCounter = 0;
				StartCoroutine (GameCompleted ());
			}
			break;
		}
    }

	/// <summary>
	/// Assigns the click clip before playing, so this AudioSource plays that clip.
	/// </summary>
	public void buttonClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			GetComponent<AudioSource> ().clip = btnClickSound;
			GetComponent<AudioSource> ().Play ();  
		}
	}

	public void Play()
	{
		buttonClick ();
			hud.SetActive (true);
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
        }
    }


	/// <summary>
	/// Only the slider decides failure; for a slider with whole numbers off, its value is clamped
	/// at minValue 0, so large hits still reach it.
	/// </summary>
	public void CalculatePlayerHealth(float hp)
	{
		health -= hp;
		PlayerHealthSlider.value -= hp;

		if(PlayerHealthSlider.value <= 0)
		{
			StartCoroutine (MissionFailed ());
		}
	}



}
