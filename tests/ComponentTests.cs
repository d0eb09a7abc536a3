/*
 * Tests small components on objects made directly in the host's scene: the self-destruct timer,
 * the flashlight fade, the touch axes, and the ad trigger, whose requests ConsoliAds records.
 */
using UnityEngine;
using Xunit;

public class ComponentTests : Play
{
    [Fact]
    public void AutoDestructDestroysItsObjectAfterLifeCycleAndHoldsWhileTimeIsFrozen()
    {
        var shell = new GameObject("shell");
        shell.AddComponent<AutoDestruct>().lifeCycle = 1;
        // A zero time scale makes the host's deltaTime 0, so the object outlives 2 s; after that
        // it lives through 0.9 s and is gone at 1.1 s, past lifeCycle 1.
        Time.timeScale = 0;
        Wait(2);
        Assert.True(shell);
        Time.timeScale = 1;
        Wait(0.9f);
        Assert.True(shell);
        Wait(0.2f);
        Assert.False(shell);
    }

    [Fact]
    public void FlashLightTakesLightMultTimesElapsedSecondsOffItsLight()
    {
        var flash = new GameObject("flash");
        var light = flash.AddComponent<Light>();
        // The Light starts at intensity 1, so 0.2 s at LightMult 2 leaves 1 − 2 × 0.2 = 0.6; the
        // second object has no Light at all.
        flash.AddComponent<FlashLight>().LightMult = 2;
        new GameObject("no light").AddComponent<FlashLight>();
        Wait(0.2f);
        Assert.Equal(0.6f, light.intensity, 3);
    }

    [Fact]
    public void TouchControllerGivesTheDragOnEachAxisAndZeroWithoutOne()
    {
        var touch = new GameObject("touch").AddComponent<TouchController>();
        Host.Drag(20, -10);
        Assert.Equal((20f, -10f), (touch.GetAxis("Mouse X"), touch.GetAxis("Mouse Y")));
        // Frame clears the fed touch at its end, so both axes read 0 afterwards.
        Host.Frame(0.02f);
        Assert.Equal((0f, 0f), (touch.GetAxis("Mouse X"), touch.GetAxis("Mouse Y")));
    }

    static OnClickAd Ad(AdTriggerType trigger, AdCategory category, AdType type)
    {
        var o = new GameObject("ad");
        // Built inactive so that adding the component calls no OnEnable before its fields are set;
        // activating it then runs OnEnable with them.
        o.SetActive(false);
        var ad = o.AddComponent<OnClickAd>();
        (ad.adTriggerType, ad.adCategory, ad.adType) = (trigger, category, type);
        o.SetActive(true);
        return ad;
    }

    [Fact]
    public void OnClickAdOnEnableShowsItsAdOrSwitchesTheBanner()
    {
        Ad(AdTriggerType.OnEnable, AdCategory.Interstitial, AdType.HideBanner);
        Ad(AdTriggerType.OnEnable, AdCategory.Banner, AdType.ShowBanner);
        Ad(AdTriggerType.OnEnable, AdCategory.Banner, AdType.HideBanner);
        Assert.Equal(new[] { "ad 1", "banner shown", "banner hidden" }, ConsoliAds.Instance.requests);
    }

    [Fact]
    public void OnClickAdActsOnAClickOnlyWhenTriggeredOnClick()
    {
        // The first gives "ad 1" on enable and nothing on its click; the second gives nothing on
        // enable and "ad 0" on its click.
        Ad(AdTriggerType.OnEnable, AdCategory.Interstitial, AdType.HideBanner).OnPointerClick(null);
        Ad(AdTriggerType.OnClick, AdCategory.Interstitial, AdType.ShowBanner).OnPointerClick(null);
        Assert.Equal(new[] { "ad 1", "ad 0" }, ConsoliAds.Instance.requests);
    }

    [Fact]
    public void OnClickAdRequestsNoAdOnceAdsAreRemoved()
    {
        PlayerPrefs.SetString("RemoveAds", "true");
        Ad(AdTriggerType.OnEnable, AdCategory.Interstitial, AdType.ShowBanner);
        Ad(AdTriggerType.OnClick, AdCategory.Banner, AdType.ShowBanner).OnPointerClick(null);
        Assert.Empty(ConsoliAds.Instance.requests);
    }
}
