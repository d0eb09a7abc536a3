/*
 * Tests drive the main menu by setting the "MaxLevels" pref, loading scene 1 and stepping
 * simulated 0.02-second frames. They then call the menu's click handlers directly. Assertions read
 * static state (Host.scene, MainGameInfo, AudioListener.volume, ConsoliAds requests), so each pref
 * is set before Host.Load.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Wait(3.2f) runs 160 frames, just past the three seconds before the menu buttons open.
    /// </summary>
    static MainMenuBehaviour Menu(int maxLevels)
    {
        PlayerPrefs.SetInt("MaxLevels", maxLevels);
        Host.Load(1);
        Wait(3.2f);
        return Find<MainMenuBehaviour>();
    }

    static void Select(MainMenuBehaviour menu, string mission)
    {
        // The handler takes the clicked button from UIButton.current, so it is set first.
        UIButton.current = Find(mission).GetComponent<UIButton>();
        menu.OnMissionSelectClicked();
    }

    [Fact]
    public void MenuOpensItsButtonsAfterThreeSecondsAndHidesTheUnlockedMissionsLocks()
    {
        PlayerPrefs.SetInt("MaxLevels", 2);
        Host.Load(1);
        // 150 frames is not yet enough to show the play button; 10 more frames are.
        Wait(3);
        Assert.False(Find("playButton").activeSelf);
        Wait(0.2f);
        var menu = Find<MainMenuBehaviour>();
        Assert.All(menu.mainMenuBut, b => Assert.True(b.activeSelf && b.GetComponent<BoxCollider>().enabled));
        // With MaxLevels 2, entries 0–2 are inactive and 3–10 stay active.
        for (int i = 0; i <= 10; i++)
            Assert.Equal(i > 2, menu.missionButs[i].activeSelf);
        Assert.Equal(new[] { "banner shown" }, ConsoliAds.Instance.requests);
    }

    [Fact]
    public void SelectedMissionStartsTheLoadingSceneWhichLoadsTheGameAfterASecond()
    {
        var menu = Menu(3);
        menu.OnPlayButtonClicked();
        Select(menu, "2");
        menu.OnMissionStartPressed();
        // One frame moves to the loading scene 2, which waits about a second before scene 3.
        Host.Frame(0.02f);
        Assert.Equal(2, Host.scene);
        Wait(0.9f);
        Assert.Equal(2, Host.scene);
        Wait(0.2f);
        Assert.Equal((3, 2), (Host.scene, MainGameInfo.currentMission));
        Assert.True(Find("levelMemebers[2]").activeSelf);
    }

    [Fact]
    public void StartWithNoMissionOrALockedOneStaysOnTheMenu()
    {
        // With MaxLevels 0, starting with no selection, and then with mission 5, leaves scene 1
        // and mission -1.
        var menu = Menu(0);
        menu.OnMissionStartPressed();
        Select(menu, "5");
        menu.OnMissionStartPressed();
        Host.Frame(0.02f);
        Assert.Equal((1, -1), (Host.scene, MainGameInfo.currentMission));
    }

    [Fact]
    public void BackFromMissionSelectClearsTheSelection()
    {
        var menu = Menu(0);
        menu.OnPlayButtonClicked();
        Select(menu, "0");
        Assert.Equal(0, MainGameInfo.currentMission);
        menu.OnMissionSelectBackButtonClicked();
        Assert.Equal(-1, MainGameInfo.currentMission);
    }

    [Fact]
    public void EscapeOpensTheExitPanel()
    {
        var menu = Menu(0);
        Host.Press(KeyCode.Escape);
        Host.Frame(0.02f);
        Assert.True(menu.exitPanel.activeSelf);
    }

    [Fact]
    public void SoundAndMusicButtonsSwitchTheirFlagSpriteAndVolume()
    {
        (MainGameInfo.soundFlag, MainGameInfo.musicFlag) = (false, false);
        // Both flags start false, so the first clicks turn them on and the second ones off.
        var menu = Menu(0);
        menu.OnSoundButtonClicked();
        menu.OnMusicButtonClicked();
        Assert.Equal((true, "Sound", 1f), (MainGameInfo.soundFlag, menu.soundButton.GetComponent<UIButton>().normalSprite, AudioListener.volume));
        Assert.Equal((true, "Music"), (MainGameInfo.musicFlag, menu.musicButton.GetComponent<UIButton>().normalSprite));
        menu.OnSoundButtonClicked();
        menu.OnMusicButtonClicked();
        Assert.Equal((false, "Sound_1", 0f), (MainGameInfo.soundFlag, menu.soundButton.GetComponent<UIButton>().normalSprite, AudioListener.volume));
        Assert.Equal((false, "Music_1"), (MainGameInfo.musicFlag, menu.musicButton.GetComponent<UIButton>().normalSprite));
    }
}
