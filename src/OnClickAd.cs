/*
 * Shows or hides an ad either when the object is enabled or when it is clicked through the
 * EventSystem, as chosen by adTriggerType. The Interstitial category calls ShowAd with adType's
 * integer value; any other category shows the banner when adType is ShowBanner and hides it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnClickAd : MonoBehaviour, IPointerClickHandler
{

    public AdTriggerType adTriggerType;

    public AdType adType;
    public AdCategory adCategory = AdCategory.Interstitial;

    void OnEnable()
    {
        if (adTriggerType != AdTriggerType.OnEnable)
            return;
        if (adCategory == AdCategory.Interstitial)
        {
            ShowAd();
        }
        else
        {
            UpdateBanner();
        }
    }

    void OnClick()
    {
        if (adTriggerType != AdTriggerType.OnClick)
            return;
        if (adCategory == AdCategory.Interstitial)
        {
            ShowAd();
        }
        else
        {
            UpdateBanner();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    void UpdateBanner()
    {
        if (adType == AdType.ShowBanner)
        {
            if (PlayerPrefs.GetString("RemoveAds") != "true")
                ConsoliAds.Instance.showAdmobBanner();
            print("Show Banner Ad");
        }
        else
        {
            // Hiding is not gated by RemoveAds, unlike showing.
            ConsoliAds.Instance.hideAdmobBanner();
            print("Hide Banner Ad");
        }
    }

    void ShowAd()
    {
        if (PlayerPrefs.GetString("RemoveAds") != "true")
            ConsoliAds.Instance.ShowAd((int)adType);
        print("Show Ad : " + adType.ToString());
    }
}
