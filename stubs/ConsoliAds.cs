// Stand-in for the ConsoliAds ad SDK: shows no ad; keeps and prints each request, so a run shows
// where an ad would come.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public readonly List<string> requests = new List<string>();

    public void ShowAd(int sceneIndex) => Request("ad " + sceneIndex);
    public void showAdmobBanner() => Request("banner shown");
    public void hideAdmobBanner() => Request("banner hidden");

    void Request(string what)
    {
        requests.Add(what);
        Console.WriteLine("ConsoliAds: " + what);
    }
}
