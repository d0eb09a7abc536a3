using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine state is static: each test starts in an empty scene with no prefs, no ad requests and
/// time running, and builds its scenes through the example's own scene code.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        ConsoliAds.Instance.requests.Clear();
        Time.timeScale = 1;
        Scenes.Register();
        Host.Register(0, () => { });
        Host.Load(0);
    }

    protected static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
            Host.Frame(0.02f);
    }

    protected static GameObject Find(string name) => Host.sceneObjects.First(o => o.name == name);

    protected static T Find<T>() where T : class => Host.sceneObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
}
