// Stand-in for the NGUI toolkit: the widgets' values the game's scripts set and read, and tweens
// that run their factor as frames pass. Nothing is drawn.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIBasicSprite : MonoBehaviour
{
    float fill = 1;
    public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
}

public class UISprite : UIBasicSprite { }

public class UITexture : UIBasicSprite { }

public class UISlider : MonoBehaviour
{
    float current = 1;
    public float value { get => current; set => current = Math.Clamp(value, 0f, 1f); }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal }
    public State state;
}

public class UIButton : UIButtonColor
{
    /// <summary>The button whose click is being handled.</summary>
    public static UIButton current;
    public string normalSprite;
}

/// <summary>Runs tweenFactor towards 1 (forward) or 0 (reverse) over duration seconds of frames, as NGUI's tweens ignore the time scale.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float tweenFactor;
    int direction;

    public void PlayForward() => direction = 1;
    public void PlayReverse() => direction = -1;

    protected void Update() => tweenFactor = Math.Clamp(tweenFactor + direction * Host.frameLength / duration, 0f, 1f);
}

public class TweenAlpha : UITweener { }

public class TweenPosition : UITweener { }
