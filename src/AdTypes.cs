/// <summary>
/// When an ad acts, what kind it is, and whether a banner shows or hides.
/// </summary>
public enum AdTriggerType
{
    OnEnable,
    OnClick
}

public enum AdCategory
{
    Interstitial,
    Banner
}

public enum AdType
{
    ShowBanner,
    HideBanner
}
