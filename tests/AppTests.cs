using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class AppTests : SceneTest {

  private static string leaderboard {
    get { return AppEventHandlerData.Instance.LeaderboardId; }
  }

  [Fact]
  public void LanguageMenuListsTheTableAndSetsTheKnownPick() {
    Load();
    Assert.Equal(new[] { "English", "Spanish" }, Scene.Languages.items);
    Scene.Languages.value = "Spanish";
    Assert.Equal("Spanish", Localization.language);
    Scene.Languages.value = "Klingon";
    Assert.Equal("Spanish", Localization.language);
  }

  [Fact]
  public void CrossPromotionSavesTheShownRowsIconsAndReadsThemFromDiskWithinTheCheckTime() {
    backend("c,yes,3", "x,no,0", "a,yes,1", "b,yes,2");
    showCrossPromotion();
    Assert.Equal(new[] { "a", "b", "c" }, new[] { 0, 1, 2 }.Select(i => File.ReadAllText(Path.Combine(DataPath, "icon" + i + ".png"))));

    Application.Quit();
    Engine.Reset();
    Environment.SetEnvironmentVariable("PARSE_DATA", null);
    showCrossPromotion();
    Assert.Equal("b", Encoding.UTF8.GetString(((Texture2D)Scene.CrossPromotion.crossPromotionTextures[1].mainTexture).EncodeToPNG()));
  }

  [Fact]
  public void CrossPromotionFillsTheSlotsThatGotAnIconWithThatRowsUrlWhateverTheListsCapacity() {
    backend("a,yes,1", "b,yes,2", "c,yes,3");
    File.Delete(Path.Combine(DataPath, "a.src"));
    Scene = Scene.Load();
    Scene.CrossPromotion.crossPromotionTextures.Capacity = 4;
    Engine.Frame();
    Engine.Run(0.2f);
    Assert.True(Scene.CrossPromotion.crossPromotion.enabled);
    Assert.Equal(new[] { "bb", "cc" }, new[] { 0, 1 }.Select(i =>
      File.ReadAllText(Path.Combine(DataPath, "icon" + i + ".png")) + PlayerPrefs.GetString("UrlIconCrossPromotion" + i)));
  }

  // The backend's rows ("url,show,order"), each with an icon file holding its url.
  private void backend(params string[] rows) {
    string json = "";
    foreach (string row in rows) {
      string[] v = row.Split(',');
      string icon = Path.Combine(DataPath, v[0] + ".src");
      File.WriteAllText(icon, v[0]);
      json += "{\"show\":\"" + v[1] + "\",\"order\":" + v[2] + ",\"url\":\"" + v[0] + "\",\"title\":\"" + v[0]
        + "\",\"time\":24,\"icon\":{\"__type\":\"File\",\"url\":\"" + new Uri(icon) + "\"}},";
    }
    File.WriteAllText(Path.Combine(DataPath, "rows.json"), "{\"CrossAndroid\":[" + json.TrimEnd(',') + "]}");
    Environment.SetEnvironmentVariable("PARSE_DATA", Path.Combine(DataPath, "rows.json"));
  }

  private void showCrossPromotion() {
    Load();
    Engine.Run(0.2f);
    Assert.True(Scene.CrossPromotion.crossPromotion.enabled);
    Assert.Equal(1, Scene.CrossPromotion.crossPromotionTextures.Count(t => t.enabled));
  }

  [Fact]
  public void CrossPromotionStaysHiddenWithoutBackend() {
    Load();
    Engine.Run(1.0f);
    Assert.False(Scene.CrossPromotion.crossPromotion.enabled);
  }

  [Fact]
  public void StartUnlocksEveryCarThenAll() {
    List<string> unlocks = new List<string>();
    EventManager.UnlockPlayer += (s, e) => unlocks.Add("car " + e.Player);
    EventManager.UnlockAll += (s, e) => unlocks.Add("all");
    Load();
    Assert.Equal(new[] { "car 0", "car 1", "car 2", "all" }, unlocks);
  }

  [Fact]
  public void BackgroundSavesAndSchedulesNotificationsAndForegroundCancelsThem() {
    Load();
    Database.SaveHighscore(1234);
    Engine.SendApplicationPause(true);
    List<AN_Notification> scheduled = AndroidNotificationManager.Instance.Scheduled;
    Assert.Equal(AppEventHandlerData.Instance.NotificationsTime, scheduled.ConvertAll(n => n.Seconds));
    Assert.Contains("1234", File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));

    Engine.SendApplicationPause(false);
    Assert.Empty(scheduled);
  }

  [Fact]
  public void BackAsksToQuitAndOnlyYesQuits() {
    Load();
    Engine.ReleaseKey(KeyCode.Escape);
    Engine.Frame();
    Assert.True(AndroidDialog.Answer(AndroidDialogResult.NO));
    Assert.False(Engine.HasQuit);

    Engine.ReleaseKey(KeyCode.Escape);
    Engine.Frame();
    AndroidDialog.Answer(AndroidDialogResult.YES);
    Assert.True(Engine.HasQuit);
    Assert.Equal(7, AndroidNotificationManager.Instance.Scheduled.Count);
  }

  [Fact]
  public void SignInAtStartCountsAnAttemptAndSignOutSavesDisconnected() {
    Load();
    Assert.Equal(1, Database.LoadPlayerConnectionAttemps());
    Assert.True(AppEventHandler.IsPlayerGameCenterAuthenticated());

    Database.SaveToDisk();
    GooglePlayConnection.Instance.Disconnect();
    Engine.Reset();
    Assert.False(AppEventHandler.IsPlayerGameCenterAuthenticated());
  }

  [Fact]
  public void NoSignInAfterThreeAttemptsWhileNeverConnected() {
    Database.SavePlayerConnectionAttemps(3);
    Load();
    Assert.Equal(3, Database.LoadPlayerConnectionAttemps());
    Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
  }

  [Fact]
  public void LeaderboardScoreAboveTheHighscoreBecomesItAndUnlocksItsAchievements() {
    GooglePlayManager.Instance.SubmitScoreById(leaderboard, 20000);
    int updates = 0;
    EventManager.UpdateUIHighscore += (s, e) => updates++;
    Load();
    Assert.Equal(20000, Database.LoadHighscore());
    Assert.Equal(1, updates);
    Assert.Equal(new[] { "achievement_slow", "achievement_regular" }, GooglePlayManager.Instance.Achievements);
  }

  [Theory]
  [InlineData(true)]
  [InlineData(false)]
  public void HigherLocalHighscoreIsReported(bool onLeaderboard) {
    Database.SaveHighscore(50000);
    if (onLeaderboard) {
      GooglePlayManager.Instance.SubmitScoreById(leaderboard, 20000);
    }
    Load();
    Assert.Equal(50000, GooglePlayManager.Instance.Scores[leaderboard]);
  }
}
