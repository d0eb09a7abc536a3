// The game's scenes as code that builds their objects, since no Unity scene files are part of
// this project. Each object is named after the field it fills; what a scene keeps hidden until the
// code shows it starts inactive.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each builder runs while Host.building is set, so SetActive and AddComponent call no Awake or
/// OnEnable until Load wakes the finished scene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The build indices the game's loads ask for: 1 the menu, 2 the loading screen, 3 the
        // game.
        Host.Register(1, MainMenu);
        Host.Register(2, Loading);
        Host.Register(3, Game);
    }

    /// <summary>
    /// SetActive comes before the parent is set; the constructor has already added the object to
    /// Host.objects, which is the scene.
    /// </summary>
    static GameObject New(string name, bool active = true, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.SetActive(active);
        if (parent != null)
            o.transform.parent = parent.transform;
        return o;
    }

    /// <summary>
    /// Eleven objects, one per mission index 0 to 10, named like "initPos[3]".
    /// </summary>
    static GameObject[] Many(string field, bool active) =>
        Enumerable.Range(0, 11).Select(i => New($"{field}[{i}]", active)).ToArray();

    /// <summary>
    /// Starts inactive with a tween of type T; some callers add a widget to the same object.
    /// </summary>
    static GameObject Tweened<T>(string name) where T : UITweener, new()
    {
        var o = New(name, false);
        o.AddComponent<T>();
        return o;
    }

    static GameObject Button(string name, bool active, GameObject parent)
    {
        var o = New(name, active, parent);
        o.AddComponent<UIButton>();
        // The collider is enabled only on a button that starts active.
        o.AddComponent<BoxCollider>().enabled = active;
        return o;
    }

    /// <summary>
    /// The object starts active, and the new component is returned rather than its object.
    /// </summary>
    static T Widget<T>(string name, GameObject parent = null) where T : Component, new() =>
        New(name, true, parent).AddComponent<T>();

    static void MainMenu()
    {
        var menu = Widget<MainMenuBehaviour>("MainMenu");
        menu.mainMenuTexture = Widget<UITexture>("mainMenuTexture");
        menu.mainMenuPanel = New("mainMenuPanel", false);
        // The order is relied on below: index 4 is the sound button and index 5 the music button.
        menu.mainMenuBut = new[] { "playButton", "exitButton", "moreButton", "rateButton", "soundButton", "musicButton" }
            .Select(name => Button(name, false, menu.mainMenuPanel)).ToArray();
        foreach (var but in menu.mainMenuBut)
            but.AddComponent<TweenPosition>();
        menu.soundButton = menu.mainMenuBut[4];
        menu.musicButton = menu.mainMenuBut[5];
        menu.missionSelectTexture = Tweened<TweenAlpha>("missionSelectTexture").AddComponent<UITexture>();
        menu.missionSelectPanel = Tweened<TweenPosition>("missionSelectPanel");
        // Each mission button is an active UIButton named by its number under the hidden panel,
        // with its missionButs[i] entry as a hidden child, so Click finds these buttons as "0" to
        // "10".
        menu.missionButs = Enumerable.Range(0, 11)
            .Select(i => New($"missionButs[{i}]", false, Button(i.ToString(), true, menu.missionSelectPanel))).ToArray();
        menu.missionBriefingPanel = Tweened<TweenPosition>("missionBriefingPanel");
        menu.exitPanel = Tweened<TweenPosition>("exitPanel");
    }

    static void Loading()
    {
        var loading = Widget<LoadingBehaviour>("Loading");
        loading.normal = Widget<UITexture>("normal");
        loading.fill = Widget<UITexture>("fill");
        // Starts empty; a UITexture's own default is full, 1.
        loading.fill.fillAmount = 0;
    }

    static void Game()
    {
        var game = Widget<GameManager>("GameManager");
        game.touchInterpolation = 2;
        game.mainCam = New("mainCam");
        game.zoomTexture = New("zoomTexture", false);
        // initPos[i] sits at (100 × i, 10, 0), so initPos[7] is at (700, 10, 0), where the setup
        // test expects the player on mission 7.
        game.initPos = Many("initPos", true).Select((o, i) =>
        {
            o.transform.position = new Vector3(100 * i, 10, 0);
            return o.transform;
        }).ToArray();
        game.levelMemebers = Many("levelMemebers", false);
        // Six tutorial targets, target1 to target6, as children of levelMemebers[0], so they wake
        // only with it.
        for (int i = 1; i <= 6; i++)
            Widget<Receiver>("target" + i, game.levelMemebers[0]);
        game.actionCamera = New("actionCamera", false);
        game.myTouchController = Widget<TouchController>("myTouchController");
        // A Receiver, so the zoom and shoot messages sent to the player are kept for tests.
        game.mainPlayer = Widget<Receiver>("mainPlayer").transform;
        game.sniperAudioSource = Widget<AudioSource>("sniperAudioSource");
        game.mainUIPanel = New("mainUIPanel");
        game.bulletNumber = Widget<UILabel>("bulletNumber", game.mainUIPanel);
        game.enemyNumber = Widget<UILabel>("enemyNumber", game.mainUIPanel);
        game.gameTime = Widget<UILabel>("gameTime", game.mainUIPanel);
        game.healthSlider = Widget<UISlider>("healthSlider", game.mainUIPanel);
        game.fillAmount = Widget<UISprite>("fillAmount", game.mainUIPanel);
        game.failPanel = Tweened<TweenAlpha>("failPanel");
        game.clearPanel = Tweened<TweenAlpha>("clearPanel");
        game.pausePanel = Tweened<TweenAlpha>("pausePanel");
        game.backgroundPanel = Tweened<TweenAlpha>("backgroundPanel");
        game.comingSoonPanel = Tweened<TweenAlpha>("comingSoonPanel");
        game.blackPanel = New("blackPanel", false);
        game.briefingCam = New("briefingCam");
        game.missionBriefingPanels = Many("missionBriefingPanels", false);
        game.cameraBezier = Many("cameraBezier", false);
        // Bare clips; AudioSource.PlayOneShot plays nothing here.
        game.levelFail = new AudioClip();
        game.levelClear = new AudioClip();
        game.deathSound = new AudioClip();
        game.logo = New("logo", false);
        game.nextOffset = New("nextOffset");
        game.levelClearLabel = New("levelClearLabel", false);
        game.levelFailLabel = New("levelFailLabel", false);
        game.TimeUpLabel = New("TimeUpLabel", false);
    }
}

/// <summary>
/// Stands for the scripts of the player's rifle and the tutorial's targets, which are not part of
/// this code: it keeps and prints the messages GameManager sends them.
/// </summary>
public class Receiver : MonoBehaviour
{
    /// <summary>
    /// The messages in arrival order; tests compare the list whole.
    /// </summary>
    public readonly List<string> received = new List<string>();

    /// <summary>
    /// Private, reached through SendMessage, which finds non-public methods by name.
    /// </summary>
    void OnZoom() => Receive("OnZoom");
    void OnShoot() => Receive("OnShoot");
    void OnTargetAction() => Receive("OnTargetAction");

    void Receive(string message)
    {
        received.Add(message);
        print(name + ": " + message);
    }
}
