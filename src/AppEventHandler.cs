/*
 * Connects app lifecycle events and a native leaderboard service to the game's saved state through
 * Bridge and Database. Awake registers Bridge callbacks and makes a limited sign-in attempt. A
 * successful sign-in marks the player connected, may open the leaderboard, and requests the stored
 * score; that callback reconciles it with the local highscore and unlocks achievements. Start asks
 * for notification permission, clears pending notifications and raises unlock events for the
 * player products. Pausing or confirming quit schedules reminder notifications, and resuming
 * cancels them.
 */
using UnityEngine;
using UnityEngine.UI;
using AlleTro;

public class AppEventHandler : MonoBehaviour {

  private static bool enterBackground = false;
  /// <summary>
  /// Number of sign-in attempts allowed while the player has never connected; see initGameCenter.
  /// </summary>
  private int maxConnectionAttemps = 3;

  private static bool isiOSorAndroid = false;
  public static bool IsiOSorAndroid {
    get { return isiOSorAndroid; }
  }

  public static bool EnterBackground {
    get { return enterBackground; }
  }

  void Awake() {
    isiOSorAndroid = (Application.platform == RuntimePlatform.IPhonePlayer
      || Application.platform == RuntimePlatform.Android);

    InitIOS();
    // InitAndroid runs on every platform, not only Android, and it also makes the first sign-in
    // attempt.
    InitAndroid();

    EventManager.InitGameCenter += initGameCenterHandler;
  }

  private void InitIOS() {
  }

  private void InitAndroid() {
    Bridge.EnableImmersiveMode();
    Bridge.addEventListener(Bridge.PlayerDisconnected);
    Bridge.OnPlayerDisconnected += OnPlayerDisconnected;
    Bridge.addEventListener(Bridge.GameCenterPlayerAuthenticated);
    Bridge.addEventListener(Bridge.GameCenterLeaderboardScoreLoaded);
    Bridge.OnGameCenterAuth += OnGameCenterAuth;
    Bridge.OnScoreLoaded += OnScoreLoaded;
    EventManager.EndRace += endRaceHandler;
    initGameCenter();
  }

  private void initGameCenterHandler(object sender, System.EventArgs e) {
    initGameCenter();
  }

  private void initGameCenter() {
    // An already connected session is handled at once, yet the attempt counter and manager init
    // below still run.
    if(Bridge.IsPlayerConnected) {
      OnGameCenterAuth(true);
    }

    int attemps = Database.LoadPlayerConnectionAttemps();
    // Once connected, retries are unlimited. Otherwise stored counts 0, 1 and 2 pass, and the
    // third attempt stores 3, which blocks later launches.
    if(Database.LoadPlayerConnected() || attemps < maxConnectionAttemps) {
      attemps++;
      Database.SavePlayerConnectionAttemps(attemps);
      Database.SaveToDisk();
      Bridge.initGameCenterManager();
    }
  }

  private void initPurchases() {
  }

  void Start () {
    initPurchases();
    if(isiOSorAndroid) {
      Bridge.RequestNotificationPermissions();
      Bridge.CancelAllLocalNotifications();
      Bridge.ApplicationIconBadgeNumber(0);
    }

    // Free products are announced first, then the rest, so every index gets an unlock event before
    // OnUnlockAll.
    for (int i = 0; i < AppEventHandlerData.Instance.playerProducts.Length; i++) {
      if (AppEventHandlerData.Instance.playerProducts[i].free) {
        EventManager.OnUnlockPlayer(i);
      }
    }
    for (int i = 0; i < AppEventHandlerData.Instance.playerProducts.Length; i++) {
      if (!AppEventHandlerData.Instance.playerProducts[i].free) {
        EventManager.OnUnlockPlayer(i);
      }
    }
    EventManager.OnUnlockAll();
  }
	
  void OnApplicationPause(bool paused) {
    if (paused) {
      Database.SaveToDisk();
      // NotificationsTime and NotificationsText are read as parallel arrays, so they must be the
      // same length. Unlike the quit path, this loop is not gated by isiOSorAndroid.
      for(int i=0 ; i < AppEventHandlerData.Instance.NotificationsTime.Length ; i++) {
        Bridge.ScheduleNotification(AppEventHandlerData.Instance.NotificationsTime[i], AppEventHandlerData.Instance.NotificationsText[i], true, 1);
      }
    } else {
      Bridge.CancelAllLocalNotifications();
      Bridge.ApplicationIconBadgeNumber(0);
    }
  }

  void OnApplicationDidEnterBackground() {
  }

  void OnApplicationWillResignActive() {
  }

  void OnApplicationQuit () {
    Database.SaveToDisk();
  }

  void Update() {
    if(Input.GetKeyUp(KeyCode.Escape)) {
      // On Android the back button arrives as Escape, and each key-up opens a new dialog.
      Dialog dialog = Dialog.Create("Quit", "Are you sure you want to quit app?", "Yes", "No");
      dialog.OnComplete += OnQuitDialogComplete;
    }
  }

  void OnQuitDialogComplete(bool result) {
    if (result) {
      if(isiOSorAndroid) {
        for(int i=0 ; i < AppEventHandlerData.Instance.NotificationsTime.Length ; i++) {
        Bridge.ScheduleNotification(AppEventHandlerData.Instance.NotificationsTime[i], AppEventHandlerData.Instance.NotificationsText[i], true, 1);
      }
      }
      Application.Quit();
    }
  }

  public static bool IsPlayerGameCenterAuthenticated() {
    // Reads the persisted flag, not the live Bridge state.
    return Database.LoadPlayerConnected();
  }

  private void endRaceHandler(object sender, System.EventArgs e) {
    AdsManager.ShowPromotion(false);
  }

  private void OnGameCenterAuth(bool resultIsSucceeded) {
    if(resultIsSucceeded) {
      Database.SavePlayerConnected(true);
      // A leaderboard request saved before sign-in is honoured once, and the flag is cleared
      // before the leaderboard is shown.
      if (Database.LoadShowingLeaderboard()) {
        Database.SaveShowingLeaderboard(false);
        Bridge.showLeaderboard(AppEventHandlerData.Instance.LeaderboardId);
      }
      // The result comes back through Bridge.OnScoreLoaded into OnScoreLoaded.
      Bridge.loadCurrentPlayerScore(AppEventHandlerData.Instance.LeaderboardId);
    }
  }

  private void OnScoreLoaded(bool resultIsSucceeded, int loadedScore) {
   if(resultIsSucceeded) {
      // Example: a local 20000 and a loaded 12000 keeps 20000 and reports it. A loaded 25000
      // replaces the local value and is not reported back.
      if(loadedScore > Database.LoadHighscore()) {
        Database.SaveHighscore(loadedScore);
        Database.SaveToDisk();
        EventManager.OnUpdateUIHighscore();
      }

      if(Database.LoadHighscore() > 0) {
        if(Database.LoadHighscore() > loadedScore)
          Bridge.reportScore(Database.LoadHighscore(), AppEventHandlerData.Instance.LeaderboardId);
      }

      // Achievements and AchievementPoints are matched by index, so a highscore of 20000 unlocks
      // the 5000 and 15000 entries. These unlocks are sent again on every load.
      for(int i = 0; i < AppEventHandlerData.Instance.AchievementPoints.Length; i++) {
        if(Database.LoadHighscore() >= AppEventHandlerData.Instance.AchievementPoints[i]) {
          Bridge.UnlockAchievement(AppEventHandlerData.Instance.Achievements[i]);
        }
      }
    }
  }

  private void OnPlayerDisconnected() {
    // Clearing the connected flag brings back the attempt limit in initGameCenter.
    Database.SavePlayerConnected(false);
    Database.SaveToDisk();
  }

}
