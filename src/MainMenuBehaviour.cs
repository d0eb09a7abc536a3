/*
 * Drives the main menu scene with NGUI tweens. On start it restores the time scale, loads and
 * clamps saved level progress, and after a delay shows the menu buttons and sets mission button
 * visibility from that progress. Click handlers slide the button group out and panels in, or
 * reverse these tweens to go back. Mission choice flows through
 * GlobalInfo.MainGameInfo.currentMission, where -1 means none: selecting a button sets it if the
 * level is reached, and the start handler loads the game scene only once it is set. Ad calls are
 * skipped when the RemoveAds preference equals "true".
 */
using UnityEngine;
using System.Collections;

public class MainMenuBehaviour : MonoBehaviour
{
    /// <summary>
    /// Last parsed mission button number, written and read only inside OnMissionSelectClicked.
    /// </summary>
    int levelIndex;

    public GameObject mainMenuPanel;
    public GameObject missionSelectPanel;
    public GameObject missionBriefingPanel;
    public GameObject soundButton;
    public GameObject musicButton;
    public GameObject[] mainMenuBut;
    public GameObject[] missionButs;
    public GameObject exitPanel;
    public UITexture mainMenuTexture;
    public UITexture missionSelectTexture;

    public string AppFireWorks;
    public string AppAD;
    public string AppAudio;

    IEnumerator Start()
    {
        // Reset first, since WaitForSeconds uses scaled time and would never finish if timeScale
        // were still 0 here.
        Time.timeScale = 1.0f;
        yield return new WaitForSeconds(0.1f);

        // GetInt returns 0 when the key was never saved, so a fresh install can select only
        // mission index 0.
        GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevels");
        // Guards against bad saved values, e.g. 14 becomes 10 and -2 becomes 0.
        GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Clamp(GlobalInfo.MainGameInfo.maxLevelIndex, 0, 10);
        // -1 means no mission chosen; OnMissionStartPressed refuses to load until a mission button
        // sets it.
        GlobalInfo.MainGameInfo.currentMission = -1;
        mainMenuPanel.SetActive(true);

        print(GlobalInfo.MainGameInfo.maxLevelIndex);

        if (GlobalInfo.MainGameInfo.musicFlag)
        {
            musicButton.GetComponent<UIButton>().normalSprite = "Music";
        }
        else
        {
            musicButton.GetComponent<UIButton>().normalSprite = "Music_1";
        }

        // Menu buttons stay hidden for three seconds before EnableMainMenuButtons shows them.
        yield return new WaitForSeconds(3.0f);
        EnableMainMenuButtons();

        // First activate every mission button, then deactivate those at indices 0 through
        // maxLevelIndex; e.g. maxLevelIndex 2 deactivates 0, 1 and 2 and leaves the rest active.
        for (var i = 0; i < missionButs.Length; i++)
        {
            missionButs[i].SetActive(true);
        }

        for (var i = 0; i < GlobalInfo.MainGameInfo.maxLevelIndex + 1; i++)
        {
            missionButs[i].SetActive(false);
        }
        // The banner appears only after the three second wait, and only without RemoveAds.
        if (PlayerPrefs.GetString("RemoveAds") != "true")
            ConsoliAds.Instance.showAdmobBanner();
    }

    void Update()
    {
        // Escape, which Unity also reports for the Android back key, opens the same exit
        // confirmation as the exit button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnExitButtonClicked();
        }
    }

    /// <summary>
    /// Turns each menu button's BoxCollider back on so clicks register, then syncs the sound sprite
    /// and global listener volume to soundFlag.
    /// </summary>
    void EnableMainMenuButtons()
    {
        foreach (GameObject but in mainMenuBut)
        {
            but.SetActive(true);
            but.GetComponent<BoxCollider>().enabled = true;
        }

        if (GlobalInfo.MainGameInfo.soundFlag)
        {
            soundButton.GetComponent<UIButton>().normalSprite = "Sound";
            soundButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            AudioListener.volume = 1;
        }
        else
        {
            soundButton.GetComponent<UIButton>().normalSprite = "Sound_1";
            soundButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// Slides the menu buttons out and brings in the mission select texture, select panel and
    /// briefing panel together.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        foreach (GameObject but in mainMenuBut)
        {
            but.GetComponent<TweenPosition>().PlayForward();
        }

        missionSelectTexture.gameObject.SetActive(true);
        missionSelectTexture.GetComponent<TweenAlpha>().PlayForward();

        missionSelectPanel.SetActive(true);
        missionSelectPanel.GetComponent<TweenPosition>().PlayForward();
        missionBriefingPanel.SetActive(true);
        missionBriefingPanel.GetComponent<TweenPosition>().PlayForward();
        // ShowAd is passed 1 here and 0 in the back handler.
        if (PlayerPrefs.GetString("RemoveAds") != "true")
            ConsoliAds.Instance.ShowAd(1);
    }

    /// <summary>
    /// Same button slide-out as Play, followed by the exit panel; OnBackFromExit reverses both.
    /// </summary>
    public void OnExitButtonClicked()
    {
        foreach (GameObject but in mainMenuBut)
        {
            but.GetComponent<TweenPosition>().PlayForward();
        }
        exitPanel.SetActive(true);
        exitPanel.GetComponent<TweenPosition>().PlayForward();
    }

    public void OnMoreButtonClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void OnRateButtonClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sniper");
    }
    /// <summary>
    /// Mutes or unmutes all audio through AudioListener.volume, matching the sprite and volume that
    /// EnableMainMenuButtons sets.
    /// </summary>
    public void OnSoundButtonClicked()
    {
        GlobalInfo.MainGameInfo.soundFlag = !GlobalInfo.MainGameInfo.soundFlag;
        if (GlobalInfo.MainGameInfo.soundFlag)
        {
            soundButton.GetComponent<UIButton>().normalSprite = "Sound";
            AudioListener.volume = 1;
        }
        else
        {
            soundButton.GetComponent<UIButton>().normalSprite = "Sound_1";
            AudioListener.volume = 0;
        }
    }
    /// <summary>
    /// Only flips musicFlag and the sprite; no audio source is touched here.
    /// </summary>
    public void OnMusicButtonClicked()
    {
        GlobalInfo.MainGameInfo.musicFlag = !GlobalInfo.MainGameInfo.musicFlag;
        if (GlobalInfo.MainGameInfo.musicFlag)
        {
            musicButton.GetComponent<UIButton>().normalSprite = "Music";
        }
        else
        {
            musicButton.GetComponent<UIButton>().normalSprite = "Music_1";
        }
    }

    /// <summary>
    /// Clears the selection so a later start press does nothing, then reverses the tweens started
    /// by OnPlayButtonClicked.
    /// </summary>
    public void OnMissionSelectBackButtonClicked()
    {
        GlobalInfo.MainGameInfo.currentMission = -1;
        missionSelectTexture.GetComponent<TweenAlpha>().PlayReverse();
        foreach (GameObject but in mainMenuBut)
        {
            but.GetComponent<TweenPosition>().PlayReverse();
            missionSelectPanel.GetComponent<TweenPosition>().PlayReverse();
            missionBriefingPanel.GetComponent<TweenPosition>().PlayReverse();
        }
        if (PlayerPrefs.GetString("RemoveAds") != "true")
            ConsoliAds.Instance.ShowAd(0);
    }

    public void OnReallyExit()
    {
        Application.Quit();
    }
    public void OnBackFromExit()
    {
        exitPanel.GetComponent<TweenPosition>().PlayReverse();
        foreach (GameObject but in mainMenuBut)
        {
            but.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    /// <summary>
    /// The clicked button's GameObject name must be an integer string, e.g. a button named "3"
    /// selects mission 3.
    /// </summary>
    public void OnMissionSelectClicked()
    {
        levelIndex = int.Parse(UIButton.current.name);
        // Higher indices are ignored, leaving any previous selection unchanged; with maxLevelIndex
        // 2, a button named "5" does nothing.
        if (levelIndex <= GlobalInfo.MainGameInfo.maxLevelIndex)
            GlobalInfo.MainGameInfo.currentMission = levelIndex;
    }
    public void OnMissionStartPressed()
    {
        if (GlobalInfo.MainGameInfo.currentMission == -1)
            return;
        // Loads build scene index 2, then hides the banner.
        Application.LoadLevel(2);
        if (PlayerPrefs.GetString("RemoveAds") != "true")
            ConsoliAds.Instance.hideAdmobBanner();
    }
}
