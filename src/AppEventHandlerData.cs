/*
 * Holds the app's identity, store products, leaderboard and achievement ids, and reminder
 * notification schedule as a ScriptableObject asset read through a lazy singleton. Instance loads
 * the asset named AppEventHandlerData from a Resources folder. If none exists, it creates a
 * transient instance that carries the field defaults below.
 */
using UnityEngine;

[ExecuteInEditMode]
[CreateAssetMenu(fileName = "AppEventHandlerData", menuName = "Template/AppEventHandlerData", order = 1)]
public class AppEventHandlerData : ScriptableObject {

  private AppEventHandlerData() {
  }

  [System.Serializable]
  public class ProductData {
    public string productId;
    public string analytic;

    public ProductData() { }
  }

  [System.Serializable]
  public class PlayerData : ProductData {
    /// <summary>
    /// When true, this player is unlocked in the first pass of AppEventHandler.Start.
    /// </summary>
    public bool free;
  }

  public enum Account { None, AlleTro, Wellanor, Dradarel, JalviTra };

  public string bundleVersion = "1.0.0";
  public string bundleId = "com.Car.Speed.Racing.CSR";

  public string gameName = "Car Speed Racing";

  public Account account = Account.Wellanor;

  public string LeaderboardId = "gc.topspeedrunnerfree.wellanorgames.com";

  public PlayerData[] playerProducts;
  public ProductData unlockAllProduct;
  public ProductData noAdsProduct;
  public Texture2D[] dummyIconsCrossPromotion;

#region Notification Times
  /// <summary>
  /// These fields are private and not marked for serialization, so Unity does not store them and
  /// these values are used even when an asset exists. Each time is paired by index with
  /// notificationsText and passed as the first argument to Bridge.ScheduleNotification.
  /// </summary>
  private int[] notificationsTime = {
    172800, // 2 days
    432000, // 5 days
    604800, // 1 week
    1296000, // 15 days
    2074000, // 24 days
    2592000, // 1 month
    5184000 // 2 months
  };
  private string[] notificationsText = {
    "This is crazy! What is going on?",
    "What?! Someone just beat your high score!",
    "WOOOW! There is some heavy competition, Can you handle it?!",
    "OMG! How did you do that?! Show me your skills!",
    "How is this possible?! Check out!",
    "Hey! Its time to play!",
    "OMG?! Someone just beat your high score!"
  };

  public int[] NotificationsTime {
    get { return notificationsTime; }
  }
  public string[] NotificationsText {
    get { return notificationsText; }
  }
#endregion

#region Achievements
  public string[] Achievements = {
    "achievement_slow",
    "achievement_regular",
    "achievement_fast",
    "achievement_faster",
    "achievement_the_fastest"
  };

  /// <summary>
  /// Score thresholds matched by index to Achievements. An achievement unlocks when the highscore
  /// is at or above its entry.
  /// </summary>
  public int[] AchievementPoints = {
    5000,
    15000,
    30000,
    45000,
    60000
  };
#endregion

#region Singleton
  private static AppEventHandlerData instance = null;
  public static AppEventHandlerData Instance {
    get {
      if(instance == null) {
        instance = Resources.Load("AppEventHandlerData") as AppEventHandlerData;
        // The fallback is not saved as an asset, so any edits to it last only for the session.
        if(instance == null) {
          instance = CreateInstance<AppEventHandlerData>();
        }
      }
      return instance;
    }
  }
#endregion
}
