// Stand-in for the Heyzap ads SDK and Chartboost's more-apps page: ads are ready once fetched; no store.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap {
  public class HeyzapAds {
    public delegate void NetworkCallbackListener(string network, string callback);

    internal static NetworkCallbackListener listener;
    public static string PublisherId;
    public static int Flags;

    public static void start(string publisherId, int flags) {
      Debug.Log("[ads] start " + publisherId + " " + flags);
      PublisherId = publisherId;
      Flags = flags;
    }

    public static void SetNetworkCallbackListener(NetworkCallbackListener callback) => listener = callback;

    public static void showMediationTestSuite() => Debug.Log("[ads] mediation test suite");
  }

  // One ad kind (T): its display listener and the tags with a fetched ad.
  public class HZAd<T> {
    public delegate void AdDisplayListener(string state, string tag);

    private static AdDisplayListener listener;
    private static List<string> ready = new List<string>();

    public static void setDisplayListener(AdDisplayListener l) => listener = l;

    /// <summary>
    /// A fetch here never fails: the tag is ready at once, and "available" is reported before fetch
    /// returns.
    /// </summary>
    public static void fetch(string tag) {
      Debug.Log("[ads] fetch " + typeof(T).Name + " " + tag);
      if (!ready.Contains(tag)) ready.Add(tag);
      listener?.Invoke("available", tag);
    }

    public static void show(string tag) {
      bool shown = ready.Remove(tag);
      Debug.Log("[ads] show " + typeof(T).Name + " " + tag + (shown ? "" : ": none ready"));
      listener?.Invoke(shown ? "show" : "failed", tag);
      if (shown) listener?.Invoke("hide", tag);
    }

    public static bool isAvailable(string tag) => ready.Contains(tag);
  }

  public class HZInterstitialAd : HZAd<HZInterstitialAd> { }

  public class HZVideoAd : HZAd<HZVideoAd> { }

  public class HZIncentivizedAd : HZAd<HZIncentivizedAd> { }
}

namespace ChartboostSDK {
  public class CBLocation {
    private static CBLocation _default = new CBLocation();
    public static CBLocation Default => _default;
  }

  public class Chartboost {
    /// <summary>
    /// Always reports moreapps-fetch_failed through the network callback listener, and no page is
    /// shown.
    /// </summary>
    public static void showMoreApps(CBLocation location) {
      Debug.Log("[ads] chartboost more apps: no store");
      Heyzap.HeyzapAds.listener?.Invoke("chartboost", "moreapps-fetch_failed");
    }
  }
}
