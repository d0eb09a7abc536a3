/*
 * Runs one mission. Awake reads the mission index from MainGameInfo, places the player, sets the
 * enemy count, time limit and ammo, and holds the game paused through a timed briefing. Once
 * unpaused, Update turns touch drags into scroll speeds in MainGameInfo, checks win and loss
 * conditions, counts the clock down and refreshes the HUD. A win or a loss starts a coroutine that
 * shows a panel and then freezes Time.timeScale. The UI button handlers pause, resume, zoom, shoot
 * or leave the scene, saving the highest reached mission in PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Collections;
using GlobalInfo;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Latches once the clear sequence starts, so Update advances currentMission and starts
	/// LevelClearAction only once even though levelCompleteFlag stays set.
	/// </summary>
	private bool levelEnd;
	/// <summary>
	/// Mirrors the zoom toggle sent to the player and is flipped only by OnZoomButtonPressed, which
	/// pause and failure call first to leave zoom.
	/// </summary>
	private bool zoomFlag;
	
	private float levelFailCheckTimer;
	private bool missionSuccess;
	private int level_Enemy_Count;
	/// <summary>
	/// Starting time limit, kept as the divisor that drains the fill bar over the whole mission.
	/// </summary>
	private float missionTime;
	/// <summary>
	/// Kept so OnResumeButtonPressed can stop the exact delayed freeze started by the last pause.
	/// </summary>
	private IEnumerator pauseDelay;
	
	/// <summary>
	/// Set by OnSkip so that MissionBriefing, when its wait ends, leaves the already restored UI
	/// alone.
	/// </summary>
	private bool briefingSkipped; //para saber cuando se pasa directo

	private bool finalMission;
	
	public GameObject mainCam;
	public GameObject zoomTexture;
	
	/// <summary>
	/// Indexed by currentMission, so it needs an entry for every index from 0 to 10 that Awake can
	/// clamp to.
	/// </summary>
	public Transform[] initPos; //initial pos for all missions
	
	/// <summary>
	/// Gain applied to touch axis deltas before they are clamped into the MainGameInfo scroll
	/// speeds.
	/// </summary>
	public float touchInterpolation;
	/// <summary>
	/// Indexed by currentMission; in mission 0 DisplayTargets also walks the children of that
	/// entry.
	/// </summary>
	public GameObject [] levelMemebers; //las misiones
	
	public GameObject actionCamera;
	
	public TouchController myTouchController;
	
	public Transform mainPlayer;
	
	public AudioSource sniperAudioSource;
	
	public GameObject mainUIPanel;
	public GameObject failPanel;
	public GameObject clearPanel;
	public GameObject pausePanel;
	public GameObject backgroundPanel;
	public GameObject comingSoonPanel;
	public GameObject blackPanel;
	
	public GameObject briefingCam;
	public GameObject[] missionBriefingPanels;
	public GameObject[] cameraBezier;
	
	public AudioClip levelFail;
	public AudioClip levelClear;
	
	public GameObject logo;
	public GameObject nextOffset;
	
	public AudioClip deathSound;
	
	public UISprite fillAmount;
	
	public UILabel bulletNumber;
	public UILabel enemyNumber;
	public UILabel gameTime;
	
	public UISlider healthSlider;
	
	public GameObject levelClearLabel;
	public GameObject levelFailLabel;
	public GameObject TimeUpLabel; 

	private void Awake()
	{
		levelEnd = false;

		// Reset here because MainGameInfo is static and keeps values from the previous scene.
		MainGameInfo.actionCamFlag = false;
		finalMission = false;
		
		// Keeps the index inside the 0 to 10 range of the per-mission arrays; after mission 10 is
		// cleared the index becomes 11 and is pulled back to 10 here.
		MainGameInfo.currentMission = Mathf.Clamp(MainGameInfo.currentMission, 0 , 10);

		mainPlayer.transform.position = initPos[ MainGameInfo.currentMission].position; //moving to its original position each time
		mainPlayer.transform.rotation = initPos[ MainGameInfo.currentMission].rotation;

		switch(MainGameInfo.currentMission)
		{

			case 0:
			{
				// Only mission 0 shows the logo, starts DisplayTargets and leaves actionCamera off
				// here; CheckLevelObjectives switches it on when all six are down.
				logo.SetActive(true);
				StartCoroutine(DisplayTargets());
				level_Enemy_Count = 6; //cuantos le toque matar
				MainGameInfo.gameTime = 300.0f; //el tiempo mximo
				MainGameInfo.currentBulletCount = 20;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 1://Terminator
			{
				level_Enemy_Count = 1;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 60.0f;
				MainGameInfo.currentBulletCount = 3;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 2://Assassination One
			{
				level_Enemy_Count = 2;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 120.0f;
				MainGameInfo.currentBulletCount = 4;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 3://Assassination Two
			{
				level_Enemy_Count = 2;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 120.0f;
				MainGameInfo.currentBulletCount = 3;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 4:// Fallen
			{
				level_Enemy_Count = 5;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 180.0f;
				MainGameInfo.currentBulletCount = 7;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 5://Liberation
			{
				level_Enemy_Count = 6;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 180.0f;
				MainGameInfo.currentBulletCount = 8;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 6://Liberation Two
			{

				level_Enemy_Count = 5;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 120.0f;
				MainGameInfo.currentBulletCount = 5;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 7://Domination
			{
				// Only mission 7 changes fog density; every other case leaves it untouched.
				RenderSettings.fogDensity = 0.0015f;
				
				level_Enemy_Count = 1;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 60.0f;
				MainGameInfo.currentBulletCount = 1;
				
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 8://Domination Two
			{
				level_Enemy_Count = 7;

				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 60.0f;
				MainGameInfo.currentBulletCount = 8;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 9://Nemesis
			{
				level_Enemy_Count = 2;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 180.0f;
				MainGameInfo.currentBulletCount = 4;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			case 10://Supremus
			{
				level_Enemy_Count = 8;
				actionCamera.SetActive(true);
				MainGameInfo.gameTime = 120.0f;
				MainGameInfo.currentBulletCount = 8;
				levelMemebers[MainGameInfo.currentMission].SetActive(true);
				break;
			}
			// After the clamp above this case is never reached.
			default: 
			{
				break;
			}
		}

		// Stored before any countdown so the fill bar drains against the full limit, e.g. 120 s
		// drains 1/120 per second.
		missionTime = MainGameInfo.gameTime;

		// Pausing here blocks Update, zoom and shooting until the briefing ends or is skipped.
		MainGameInfo.pauseFlag = true;
		StartCoroutine(MissionBriefing());
	}
	
	/// <summary>
	/// Shows the camera path and text panel for the current mission with HUD and touch input
	/// hidden. After a fixed wait it restores audio and, unless OnSkip already did so, tears the
	/// briefing down and unpauses.
	/// </summary>
	private IEnumerator MissionBriefing()
	{
		cameraBezier[MainGameInfo.currentMission].SetActive (true);
		missionBriefingPanels[MainGameInfo.currentMission].SetActive (true);
		mainUIPanel.SetActive(false);
		
		myTouchController.gameObject.SetActive(false);
		
		// The mission 0 briefing runs 20 s and the others 10 s, both in scaled time.
		if(MainGameInfo.currentMission == 0)
		{
			yield return new WaitForSeconds(20.0f);
		}
		else
		{
			yield return new WaitForSeconds(10.0f);
		}
		
		// Volume is reapplied from soundFlag because OnTypewritterEffectFinished sets the listener
		// volume to 0.
		if(MainGameInfo.soundFlag)
		{
			AudioListener.volume = 1.0f;
		}
		else
		{
			AudioListener.volume = 0.0f;
		}
		
		if(!briefingSkipped)
		{
			cameraBezier[MainGameInfo.currentMission].SetActive (false);
			missionBriefingPanels[MainGameInfo.currentMission].SetActive (false);
			
			MainGameInfo.pauseFlag = false;

			mainUIPanel.SetActive(true);
			myTouchController.gameObject.SetActive(true);

			briefingCam.SetActive(false);
		}
	}
	
	private void Update()
	{
		// While paused nothing below runs, so the clock, HUD, fill bar and win/loss checks all
		// stop.
		if(MainGameInfo.pauseFlag)
		{
			return ;
		}

		// The clear sequence waits until actionCamFlag is false, so a running action camera
		// finishes before the HUD is hidden; levelEnd limits this to one pass.
		if(MainGameInfo.levelCompleteFlag && !MainGameInfo.actionCamFlag && !levelEnd)
		{
			levelEnd = true;
			
			//disable all menu stuff
			if(zoomFlag)
			{
				zoomTexture.SetActive(false);
			}
			
			mainUIPanel.SetActive(false);
			myTouchController.gameObject.SetActive(false);
			
			levelClearLabel.SetActive(true);
			
			// Advanced now, before any button is pressed, so Next and Main Menu save and load the
			// following mission while Replay steps back by one.
			MainGameInfo.currentMission++;
			
			StartCoroutine(LevelClearAction());	
		}

		// Axis delta times deltaTime times touchInterpolation, clamped to -1..1; e.g. delta 20, dt
		// 0.02 and gain 2 give 0.8.
		MainGameInfo.scr_horSpeed = myTouchController.GetAxis("Mouse X")*Time.deltaTime*touchInterpolation;
		MainGameInfo.scr_horSpeed = Mathf.Clamp(MainGameInfo.scr_horSpeed, -1.0f, 1.0f);
		
		MainGameInfo.scr_verSpeed = myTouchController.GetAxis("Mouse Y")*Time.deltaTime*touchInterpolation;
		MainGameInfo.scr_verSpeed = Mathf.Clamp(MainGameInfo.scr_verSpeed, -1.0f, 1.0f);
		
		// The timer is never reset, so after the first half second of unpaused play both checks
		// run every frame.
		levelFailCheckTimer += Time.deltaTime;
		
		if(levelFailCheckTimer > 0.5f)
		{
			// Objectives are checked first, so a frame that meets both a win and a loss ends as a
			// win; the fail check then returns early on levelCompleteFlag.
			CheckLevelObjectives();
			CheckLevelFailure();
		}
		
		// Keeps going below zero; CheckLevelFailure treats any negative value as time up.
		MainGameInfo.gameTime -= Time.deltaTime;
		
		bulletNumber.text = MainGameInfo.currentBulletCount.ToString();
		// Remaining targets, e.g. 6 required minus 2 killed shows 4.
		enemyNumber.text = (level_Enemy_Count - MainGameInfo.killedNumber).ToString();
		// Shows whole seconds and never a negative number: 42.7 shows 42, and -0.3 floors to -1,
		// which Clamp raises to the minimum of 0.
		gameTime.text = Mathf.Clamp(Mathf.FloorToInt(MainGameInfo.gameTime), 0, Mathf.FloorToInt(MainGameInfo.gameTime)).ToString();
		// Health is on a 0..100 scale and the slider on 0..1.
		healthSlider.value = MainGameInfo.health/100.0f;
		
		// Drains 1 per missionTime seconds of unpaused play, so with a 60 s limit it falls by 0.5
		// after 30 s.
		fillAmount.fillAmount -= Time.deltaTime/missionTime;
	}
	
	private void OnTriggerEnter(Collider col)
	{
	}
	
	/// <summary>
	/// Does nothing once either outcome flag is set; otherwise compares killedNumber with this
	/// mission's required count and sets the win flags.
	/// </summary>
	private void CheckLevelObjectives()
	{
		if(MainGameInfo.levelFailFlag || MainGameInfo.levelCompleteFlag)
		{
			return ;
		}
		
		switch(MainGameInfo.currentMission)
		{
			
			case 0:
			{
				// At exactly six kills the action camera is switched on; completion uses >= 6 and
				// also holds if kills go past six.
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					actionCamera.SetActive(true);
				}
				
				if(MainGameInfo.killedNumber >=6)
				{
					MainGameInfo.levelCompleteFlag = true;
					missionSuccess = true;
				}
				break;
			}
			case 1:
			{
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				break;
			}
			case 2://Assassination One
			{
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				break;
			}
			case 3://Assassination Two
			{
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				break;
			}
			case 4:// Fallen
			{
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			case 5://Liberation
			{
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			case 6:// Liberation Two
			{
				
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			case 7://Domination
			{
				
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			case 8://Domination Two
			{
				
				
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			case 9://Nemesis
			{
				
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			case 10://Supremus
			{
				
				if(MainGameInfo.killedNumber == level_Enemy_Count)
				{
					missionSuccess = true;
					// Only the last mission sets finalMission.
					finalMission = true;
					MainGameInfo.levelCompleteFlag = true;
				}
				
				break;
			}
			
			default:
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Waits 3 s with the clear label showing, then plays the clear sound, pauses, and fades in the
	/// background with either the clear panel or, after the last mission, the coming-soon panel. It
	/// may show an ad and finally freezes time.
	/// </summary>
	private IEnumerator LevelClearAction()
	{
		yield return new WaitForSeconds(3.0f);
		
		sniperAudioSource.PlayOneShot(levelClear);
		
		MainGameInfo.pauseFlag = true;
		
		levelClearLabel.SetActive(false);
		
		//see all the panels
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		// currentMission was incremented in Update, so 11 means mission 10 was just cleared.
		if(MainGameInfo.currentMission == 11) //si ya es el ultimo lvl
		{
			comingSoonPanel.SetActive(true);
			comingSoonPanel.GetComponent<TweenAlpha>().PlayForward();
		}
		else
		{
			clearPanel.SetActive(true);
			clearPanel.GetComponent<TweenAlpha>().PlayForward();
		}
		
		// The ad is skipped only when the RemoveAds pref holds exactly "true"; any other value,
		// including an unset pref, shows it.
		if(!PlayerPrefs.GetString("RemoveAds").Equals("true"))
		{
			//show a ad
			ConsoliAds.Instance.ShowAd(3);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		// Time is frozen last, because with timeScale 0 a scaled WaitForSeconds like the one above
		// would never finish.
		Time.timeScale = 0.0f;
	}
	
	/// <summary>
	/// Tests the loss conditions in order and acts on the first that holds: it sets levelFailFlag,
	/// hides HUD and input, shows a label, starts LevelFailAction and returns.
	/// </summary>
	private void CheckLevelFailure()
	{
		if(MainGameInfo.levelFailFlag || MainGameInfo.levelCompleteFlag)
		{
			return ;
		}
		
		// Outside mission 0, both time running out and an enemy reaching its target fail the
		// mission.
		if(MainGameInfo.currentMission != 0) //if it isnt the tutorial
		{
			if(MainGameInfo.gameTime < 0.0f) //si el tiempo se acaba
			{
				MainGameInfo.levelFailFlag = true;
				
				mainUIPanel.SetActive(false);
				myTouchController.gameObject.SetActive(false);
				levelFailLabel.SetActive(true);
				StartCoroutine(LevelFailAction());	
				return ;
			}
			
			if(MainGameInfo.enemyReachedTarget) //si el enemigo llego
			{
				MainGameInfo.levelFailFlag = true;
				
				
				mainUIPanel.SetActive(false);
				myTouchController.gameObject.SetActive(false);
				levelFailLabel.SetActive(true);
				StartCoroutine(LevelFailAction());	
				return ;
			}
		}
		else
		{
			// In mission 0, running out of time fails only with fewer than four kills and shows
			// the time-up label; with four or more kills the clock simply runs on.
			if(MainGameInfo.gameTime < 0.0f && MainGameInfo.killedNumber < 4)
			{
				MainGameInfo.levelFailFlag = true;
				
				mainUIPanel.SetActive(false);
				myTouchController.gameObject.SetActive(false);
				TimeUpLabel.SetActive(true);
				StartCoroutine(LevelFailAction());	
				return ;
			}
		}
		
		// Health and missed objectives fail every mission, mission 0 included.
		if(MainGameInfo.health <= 0.0f) //si te mataron
		{
			MainGameInfo.levelFailFlag = true;
			
			mainUIPanel.SetActive(false);
			myTouchController.gameObject.SetActive(false);
			levelFailLabel.SetActive(true);
			StartCoroutine(LevelFailAction());	
			return ;
		}
		
		if(MainGameInfo.missedObjective)
		{
			MainGameInfo.levelFailFlag = true;
			
			mainUIPanel.SetActive(false);
			myTouchController.gameObject.SetActive(false);
			levelFailLabel.SetActive(true);
			StartCoroutine(LevelFailAction());	
			return ;
		}
	}
	
	/// <summary>
	/// Leaves zoom first, while pauseFlag is still false, because OnZoomButtonPressed ignores calls
	/// when paused. It then pauses, and after 3 s swaps the labels for the fail panel before
	/// freezing time.
	/// </summary>
	private IEnumerator LevelFailAction()
	{

		if(zoomFlag)
		{
			OnZoomButtonPressed();
		}
		
		MainGameInfo.pauseFlag = true;
		
		yield return new WaitForSeconds(3.0f);
		
		levelFailLabel.SetActive(false);
		TimeUpLabel.SetActive(false);
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();
		
		if(!PlayerPrefs.GetString("RemoveAds").Equals("true"))
		{
			ConsoliAds.Instance.ShowAd(3);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		Time.timeScale = 0.0f;
	}

	/// <summary>
	/// Used only for mission 0. After 3 s it sends OnTargetAction to each direct child of the
	/// mission root in turn, 10 s apart, so with six children the last is signalled 53 s in.
	/// </summary>
	private IEnumerator DisplayTargets()
	{
		
		yield return new WaitForSeconds(3.0f);

		foreach(Transform tf in levelMemebers[MainGameInfo.currentMission].transform)
		{
			tf.gameObject.SendMessage("OnTargetAction", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(10.0f);
		}
	}
	
	
	
	/// <summary>
	/// Zoom is turned off before pauseFlag is set because OnZoomButtonPressed returns early once
	/// paused. The freeze is delayed half a second through a stored coroutine so resume can stop
	/// it.
	/// </summary>
	public void OnPauseButtonPressed()
	{
		if(zoomFlag)
		{
			OnZoomButtonPressed();
		}
		
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		
		MainGameInfo.pauseFlag = true;
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		pausePanel.SetActive(true);
		pausePanel.GetComponent<TweenAlpha>().PlayForward();
		
		
		if(!PlayerPrefs.GetString("RemoveAds").Equals("true"))
		{
			ConsoliAds.Instance.ShowAd(2);
		}
		
		pauseDelay = ActionDelay(0.5f);
		StartCoroutine(pauseDelay);
	}
	
	/// <summary>
	/// Sets timeScale to 0 after the delay; the wait itself runs in scaled time.
	/// </summary>
	private IEnumerator ActionDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		Time.timeScale = 0.0f;
	}
	
	public void OnResumeButtonPressed()
	{
		// Time is restored first, and a freeze still pending is stopped. Otherwise ReverseActionDelay's
		// scaled wait would never finish.
		StopCoroutine(pauseDelay);
		Time.timeScale = 1.0f;
		
		mainUIPanel.SetActive(true);
		myTouchController.gameObject.SetActive(true);
		
		MainGameInfo.pauseFlag = false;
		
		backgroundPanel.GetComponent<TweenAlpha>().PlayReverse();
		pausePanel.GetComponent<TweenAlpha>().PlayReverse();
		
		StartCoroutine(ReverseActionDelay(1.0f));
	}
	
	/// <summary>
	/// Hides the pause panels once the reverse fades have had the given time to play.
	/// </summary>
	private IEnumerator ReverseActionDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		backgroundPanel.SetActive(false);
		pausePanel.SetActive(false);
	}
	
	/// <summary>
	/// Saves currentMission as the highest reached if it beats the stored MaxLevels (0 when unset),
	/// e.g. clearing mission 3 saves 4. It then restores normal time and loads scene index 1.
	/// </summary>
	public void OnMainMenuButtonPressed()
	{
		int currentMax = PlayerPrefs.GetInt("MaxLevels");
		
		if(MainGameInfo.currentMission > currentMax)
		{
			PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
		}
		
		Time.timeScale = 1.0f;

		Application.LoadLevel(1);
		
		if(!PlayerPrefs.GetString("RemoveAds").Equals("true"))
		{
			ConsoliAds.Instance.ShowAd(0);
		}

	}
	
	/// <summary>
	/// Same save as OnMainMenuButtonPressed, then loads scene index 2 with the already advanced
	/// mission index.
	/// </summary>
	public void OnNextButtonPressed()
	{
		int currentMax = PlayerPrefs.GetInt("MaxLevels");
		
		if(MainGameInfo.currentMission > currentMax)
		{
			PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
		}
		
		Time.timeScale = 1.0f;
		Application.LoadLevel(2);
	}
	
	/// <summary>
	/// The maximum is saved with the advanced index first. After a win the index is then stepped
	/// back to replay the same mission; after a loss it is left unchanged.
	/// </summary>
	public void OnReplayButtonPressed()
	{
		int currentMax = PlayerPrefs.GetInt("MaxLevels");
		
		if(MainGameInfo.currentMission > currentMax)
		{
			PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
		}
		if(missionSuccess)
		{
			MainGameInfo.currentMission--;

			Time.timeScale = 1.0f;
			Application.LoadLevel(2);

		}
		else
		{

			Time.timeScale = 1.0f;
			Application.LoadLevel(2);
		}
		
	}
	
	/// <summary>
	/// Ignored while paused; otherwise flips zoomFlag and sends OnZoom to the player with no
	/// receiver required.
	/// </summary>
	public void OnZoomButtonPressed()
	{
		if(MainGameInfo.pauseFlag)
		{
			return ;
		}
		
		zoomFlag = !zoomFlag;
		
		mainPlayer.SendMessage("OnZoom", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnShotButtonPressed()
	{
		if(MainGameInfo.pauseFlag)
		{
			return ;
		}
		
		mainPlayer.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Does the briefing teardown at once and sets briefingSkipped, so when the MissionBriefing
	/// wait later ends it only reapplies the volume.
	/// </summary>
	public void OnSkip()
	{
		StopCoroutine(MissionBriefing());
		if(MainGameInfo.soundFlag)
		{
			AudioListener.volume = 1.0f;
		}
		else
		{
			AudioListener.volume = 0.0f;
		}
		
		
		briefingSkipped = true;
		cameraBezier[MainGameInfo.currentMission].SetActive (false);
		missionBriefingPanels[MainGameInfo.currentMission].SetActive (false);
		
		MainGameInfo.pauseFlag = false;
		
		mainUIPanel.SetActive(true);
		myTouchController.gameObject.SetActive(true);
		
		briefingCam.SetActive(false);
	}
	
	/// <summary>
	/// Mutes all audio; the volume is set again from soundFlag when the briefing ends or is
	/// skipped.
	/// </summary>
	public void OnTypewritterEffectFinished()
	{
		AudioListener.volume = 0.0f;
	}
}
