/*
 * Plays whole missions on the stub host. Mission sets the mission number, loads the loading scene
 * and runs frames until it hands over to the game scene; Playing also skips the briefing. Each
 * test then changes MainGameInfo's static values or presses GameManager's handlers. It checks the
 * HUD, panels, time scale, stored progress and ad requests just before and just after an expected
 * moment.
 */
using System;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    /// <summary>Enters a mission through the loading scene, as the menu's Start does.</summary>
    static GameManager Mission(int mission)
    {
        MainGameInfo.currentMission = mission;
        Host.Load(2);
        // At most 100 frames of 0.02 s, two seconds, for the loading scene to reach scene 3; the
        // assertion fails if it never does.
        for (int i = 0; i < 100 && Host.scene != 3; i++)
            Host.Frame(0.02f);
        Assert.Equal(3, Host.scene);
        return Find<GameManager>();
    }

    /// <summary>A mission with its briefing skipped, past the half second before its checks start.</summary>
    static GameManager Playing(int mission)
    {
        var game = Mission(mission);
        game.OnSkip();
        Wait(0.6f);
        return game;
    }

    static int Ads(string request) => ConsoliAds.Instance.requests.Count(r => r == request);

    [Fact]
    public void SetupPlacesThePlayerAndSetsTheMissionsTimeBulletsAndCameras()
    {
        var game = Mission(7);
        Assert.Equal(game.initPos[7].position, game.mainPlayer.position);
        // Mission 7 gets 60 s, one bullet and fog 0.0015; the tutorial, mission 0, gets 300 s and
        // 20 bullets, and the action camera and logo swap states between the two.
        Assert.Equal((60f, 1, 0.0015f), (MainGameInfo.gameTime, MainGameInfo.currentBulletCount, RenderSettings.fogDensity));
        Assert.Equal((true, false, true), (game.actionCamera.activeSelf, game.logo.activeSelf, game.levelMemebers[7].activeSelf));
        game = Mission(0);
        Assert.Equal((300f, 20), (MainGameInfo.gameTime, MainGameInfo.currentBulletCount));
        Assert.Equal((false, true, true), (game.actionCamera.activeSelf, game.logo.activeSelf, game.levelMemebers[0].activeSelf));
    }

    [Fact]
    public void BriefingHoldsTheHudForTenSecondsThenStartsPlayWithTheVolumeRestored()
    {
        MainGameInfo.soundFlag = true;
        var game = Mission(1);
        game.OnTypewritterEffectFinished();
        // With sound on, the volume is 0 during the briefing and back to 1 once play starts.
        Assert.Equal(0f, AudioListener.volume);
        // Checked at 9.9 s and again at 10.1 s after the typewriter effect ends, so the briefing
        // lasts 10 s.
        Wait(9.9f);
        Assert.Equal((true, true, false), (MainGameInfo.pauseFlag, game.missionBriefingPanels[1].activeSelf, game.mainUIPanel.activeSelf));
        Wait(0.2f);
        Assert.Equal((false, false, true), (MainGameInfo.pauseFlag, game.missionBriefingPanels[1].activeSelf, game.mainUIPanel.activeSelf));
        Assert.Equal((false, false, true, 1f), (game.cameraBezier[1].activeSelf, game.briefingCam.activeSelf, game.myTouchController.gameObject.activeSelf, AudioListener.volume));
    }

    [Fact]
    public void SkipStartsPlayAtOnceAndTheBriefingsEndDoesNotRedoIt()
    {
        var game = Mission(2);
        game.OnSkip();
        Assert.Equal((false, true, false), (MainGameInfo.pauseFlag, game.mainUIPanel.activeSelf, game.briefingCam.activeSelf));
        // Health runs out 7 s after the skip; 3.5 s later the fail must still hold the pause and
        // the hidden HUD, which a late start of play would undo.
        Wait(7);
        MainGameInfo.health = 0;
        Wait(3.5f);
        Assert.Equal((true, false), (MainGameInfo.pauseFlag, game.mainUIPanel.activeSelf));
    }

    [Fact]
    public void TutorialBriefsForTwentySecondsAndWakesItsTargetsOneByOne()
    {
        var game = Mission(0);
        var targets = game.levelMemebers[0].transform.Cast<Transform>().Select(t => t.GetComponent<Receiver>()).ToArray();
        // Nothing happens by 2.9 s; the first target has its message at 3.1 s and the second by
        // 13.1 s, and the pause lifts between 19.8 s and 20.1 s.
        Wait(2.9f);
        Assert.All(targets, t => Assert.Empty(t.received));
        Wait(0.2f);
        Assert.Equal(new[] { 1, 0 }, targets.Take(2).Select(t => t.received.Count));
        Wait(10);
        Assert.Equal(new[] { 1, 1, 0 }, targets.Take(3).Select(t => t.received.Count));
        Wait(6.7f);
        Assert.True(MainGameInfo.pauseFlag);
        Wait(0.3f);
        Assert.False(MainGameInfo.pauseFlag);
        Assert.Equal("OnTargetAction", targets[0].received.Single());
    }

    [Fact]
    public void HudShowsBulletsEnemiesWholeSecondsAndHealthAndTurnsADrag()
    {
        var game = Playing(7);
        MainGameInfo.health = 40;
        // 1.5 s have passed since the skip: 60 − 1.5 = 58.5 shows as "58", and the fill is 1 − 1.5
        // / 60 = 0.975; health 40 shows as 0.4.
        Wait(0.9f);
        Assert.Equal(("1", "1", "58"), (game.bulletNumber.text, game.enemyNumber.text, game.gameTime.text));
        Assert.Equal(0.4f, game.healthSlider.value, 3);
        Assert.Equal(1 - 1.5f / 60, game.fillAmount.fillAmount, 4);
        Host.Drag(20, -100);
        Host.Frame(0.02f);
        // A drag of 20 pixels gives a turn of 0.8, and one of −100 gives −1.
        Assert.Equal(0.8f, MainGameInfo.scr_horSpeed, 3);
        Assert.Equal(-1f, MainGameInfo.scr_verSpeed);
        MainGameInfo.gameTime = 0.01f;
        Host.Frame(0.02f);
        Assert.Equal("0", game.gameTime.text);
        // A remaining time of 0.01 s less one 0.02 s frame shows as "0", while the fill keeps
        // following elapsed time, now 1.54 s.
        Assert.Equal(1 - 1.54f / 60, game.fillAmount.fillAmount, 4);
    }

    [Fact]
    public void WinningShowsTheClearPanelAfterThreeSecondsWithAnAdThenFreezesTime()
    {
        var game = Playing(3);
        MainGameInfo.killedNumber = 2;
        Wait(0.1f);
        // The win shows at once and moves currentMission on to 4; the clear panel and "ad 3" come
        // between 2.9 s and 3.1 s, and time still runs at 3.1 s but is frozen by 4.1 s.
        Assert.Equal((true, false, 4), (game.levelClearLabel.activeSelf, game.mainUIPanel.activeSelf, MainGameInfo.currentMission));
        Wait(2.8f);
        Assert.False(game.clearPanel.activeSelf);
        Wait(0.2f);
        Assert.Equal((true, false, 1), (game.clearPanel.activeSelf, game.levelClearLabel.activeSelf, Ads("ad 3")));
        Assert.Equal(1f, Time.timeScale);
        Wait(1);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WinningTheLastMissionShowsComingSoonAndNoAdOnceAdsAreRemoved()
    {
        PlayerPrefs.SetString("RemoveAds", "true");
        var game = Playing(10);
        MainGameInfo.killedNumber = 8;
        Wait(3.2f);
        // Mission 10 is the last: winning it shows Coming Soon instead of the clear panel, and
        // RemoveAds blocks the ad.
        Assert.Equal((true, false, 11), (game.comingSoonPanel.activeSelf, game.clearPanel.activeSelf, MainGameInfo.currentMission));
        Assert.Empty(ConsoliAds.Instance.requests);
    }

    [Fact]
    public void WinningTheTutorialTurnsOnTheActionCamera()
    {
        var game = Playing(0);
        MainGameInfo.killedNumber = 6;
        Wait(0.1f);
        Assert.Equal((true, true), (game.actionCamera.activeSelf, game.levelClearLabel.activeSelf));
    }

    [Fact]
    public void EachFailCauseShowsTheFailLabelThenTheFailPanelOnce()
    {
        Action[] causes =
        {
            () => MainGameInfo.gameTime = -1,
            () => MainGameInfo.enemyReachedTarget = true,
            () => MainGameInfo.health = 0,
            () => MainGameInfo.missedObjective = true,
        };
        foreach (var cause in causes)
        {
            ConsoliAds.Instance.requests.Clear();
            var game = Playing(2);
            cause();
            Wait(0.1f);
            Assert.Equal((true, false, true), (game.levelFailLabel.activeSelf, game.mainUIPanel.activeSelf, MainGameInfo.pauseFlag));
            // The label gives way to the fail panel by 3.1 s; by 4.2 s time is frozen and "ad 3"
            // has been asked for exactly once.
            Wait(3);
            Assert.Equal((false, true), (game.levelFailLabel.activeSelf, game.failPanel.activeSelf));
            Wait(1.1f);
            Assert.Equal((0f, 1), (Time.timeScale, Ads("ad 3")));
        }
    }

    [Fact]
    public void TutorialFailsOnTimeUpOnlyWithFewerThanFourKills()
    {
        var game = Playing(0);
        (MainGameInfo.killedNumber, MainGameInfo.gameTime) = (4, -1);
        Wait(0.1f);
        Assert.False(MainGameInfo.levelFailFlag);
        MainGameInfo.killedNumber = 3;
        Wait(0.1f);
        Assert.Equal((true, false), (game.TimeUpLabel.activeSelf, game.levelFailLabel.activeSelf));
    }

    [Fact]
    public void PauseShowsItsPanelWithAnAdAndFreezesTimeResumeBringsTheHudBack()
    {
        var game = Playing(4);
        game.OnPauseButtonPressed();
        // Pausing asks for "ad 2" and freezes time between 0.4 s and 0.6 s; resuming restores time
        // at once, and the pause panel hides between 0.9 s and 1.1 s.
        Assert.Equal((true, false, 1), (game.pausePanel.activeSelf, game.mainUIPanel.activeSelf, Ads("ad 2")));
        Wait(0.4f);
        Assert.Equal(1f, Time.timeScale);
        Wait(0.2f);
        Assert.Equal(0f, Time.timeScale);
        game.OnResumeButtonPressed();
        Assert.Equal((1f, true, false), (Time.timeScale, game.mainUIPanel.activeSelf, MainGameInfo.pauseFlag));
        Wait(0.9f);
        Assert.True(game.pausePanel.activeSelf);
        Wait(0.2f);
        Assert.Equal((false, false), (game.pausePanel.activeSelf, game.backgroundPanel.activeSelf));
    }

    [Fact]
    public void EndButtonsStoreTheHighestMissionReachedAndLoadTheirScene()
    {
        var game = Playing(2);
        MainGameInfo.killedNumber = 2;
        Wait(4.2f);
        game.OnReplayButtonPressed();
        // The frame is needed: a load that a button asks for runs only at the end of the next
        // frame.
        Host.Frame(0.02f);
        // A replay after winning mission 2 stores MaxLevels 3 and resets currentMission to 2;
        // later buttons never lower MaxLevels, which stays 5 after the menu button.
        Assert.Equal((2, 3, 2, 1f), (Host.scene, PlayerPrefs.GetInt("MaxLevels"), MainGameInfo.currentMission, Time.timeScale));
        game = Playing(2);
        game.OnReplayButtonPressed();
        Host.Frame(0.02f);
        Assert.Equal((2, 2), (Host.scene, MainGameInfo.currentMission));
        game = Playing(5);
        game.OnNextButtonPressed();
        Host.Frame(0.02f);
        Assert.Equal((2, 5), (Host.scene, PlayerPrefs.GetInt("MaxLevels")));
        game = Playing(1);
        game.OnMainMenuButtonPressed();
        Host.Frame(0.02f);
        Assert.Equal((1, 5, 1), (Host.scene, PlayerPrefs.GetInt("MaxLevels"), Ads("ad 0")));
    }

    [Fact]
    public void ZoomAndShootGoToThePlayerExceptWhilePausedAndZoomIsLeftBeforePausingOrFailing()
    {
        var game = Playing(5);
        var player = game.mainPlayer.GetComponent<Receiver>();
        game.OnZoomButtonPressed();
        game.OnShotButtonPressed();
        game.OnPauseButtonPressed();
        game.OnShotButtonPressed();
        game.OnZoomButtonPressed();
        // The third OnZoom leaves zoom as the pause starts; the shot and the zoom pressed while
        // paused are dropped.
        Assert.Equal(new[] { "OnZoom", "OnShoot", "OnZoom" }, player.received);
        game = Playing(5);
        player = game.mainPlayer.GetComponent<Receiver>();
        game.OnZoomButtonPressed();
        MainGameInfo.health = 0;
        Wait(0.1f);
        Assert.Equal(new[] { "OnZoom", "OnZoom" }, player.received);
    }
}
