/*
 * Reads and writes the game's persistent values through Unity PlayerPrefs, one key per value.
 * Booleans are stored as 1 or 0, and the download time as a string of ticks. The Save methods only
 * change PlayerPrefs; SaveToDisk calls PlayerPrefs.Save to write them out. Missing keys load as 0,
 * false or a time of zero.
 */
using System;
using UnityEngine;

/*************************************************
 * What the game keeps between runs (PlayerPrefs)
 * ***********************************************/

public static class Database {

  private const string playerConnectionAttempsKey = "PlayerConnectionAttemps";
  private const string playerConnectedKey = "PlayerConnected";
  private const string showingLeaderboardKey = "ShowingLeaderboard";
  private const string highscoreKey = "Highscore";
  private const string timeCrossPromotionKey = "TimeCrossPromotion";
  private const string checkTimeCrossPromotionKey = "CheckTimeCrossPromotion";
  private const string urlIconCrossPromotionKey = "UrlIconCrossPromotion";
  private const string nameIconCrossPromotionKey = "NameIconCrossPromotion";
  private const string prevIconCrossPromotionKey = "PrevIconCrossPromotion";

  /// <summary>
  /// Flushes pending PlayerPrefs changes to storage; without it they can be lost if the app is
  /// killed.
  /// </summary>
  public static void SaveToDisk() {
    PlayerPrefs.Save();
  }

  public static int LoadPlayerConnectionAttemps() {
    return PlayerPrefs.GetInt(playerConnectionAttempsKey);
  }

  public static void SavePlayerConnectionAttemps(int attemps) {
    PlayerPrefs.SetInt(playerConnectionAttempsKey, attemps);
  }

  public static bool LoadPlayerConnected() {
    // Only a stored 1 reads as true; a missing key reads as 0 and therefore false.
    return PlayerPrefs.GetInt(playerConnectedKey) == 1;
  }

  public static void SavePlayerConnected(bool connected) {
    PlayerPrefs.SetInt(playerConnectedKey, connected ? 1 : 0);
  }

  public static bool LoadShowingLeaderboard() {
    return PlayerPrefs.GetInt(showingLeaderboardKey) == 1;
  }

  public static void SaveShowingLeaderboard(bool showing) {
    PlayerPrefs.SetInt(showingLeaderboardKey, showing ? 1 : 0);
  }

  public static int LoadHighscore() {
    return PlayerPrefs.GetInt(highscoreKey);
  }

  public static void SaveHighscore(int highscore) {
    PlayerPrefs.SetInt(highscoreKey, highscore);
  }

  // UTC ticks of the last download
  public static long LoadTimeCrossPromotion() {
    // Kept as a string because PlayerPrefs has no long type. A missing key yields "0" and so 0; a
    // stored string that is not a number makes long.Parse throw.
    return long.Parse(PlayerPrefs.GetString(timeCrossPromotionKey, "0"));
  }

  public static void SaveTimeCrossPromotion() {
    // Ticks of the current UTC time, which is the value LoadTimeCrossPromotion parses back.
    PlayerPrefs.SetString(timeCrossPromotionKey, DateTime.UtcNow.Ticks.ToString());
  }

  // Hours between downloads
  public static float LoadCheckTimeCrossPromotion() {
    // A missing key gives 0 hours.
    return PlayerPrefs.GetFloat(checkTimeCrossPromotionKey);
  }

  public static void SaveCheckTimeCrossPromotion(float hours) {
    PlayerPrefs.SetFloat(checkTimeCrossPromotionKey, hours);
  }

  public static void SaveUrlIconCrossPromotion(int index, string url) {
    // The index is appended to the key, so index 2 is stored under "UrlIconCrossPromotion2".
    PlayerPrefs.SetString(urlIconCrossPromotionKey + index, url);
  }

  public static void SaveNameIconCrossPromotion(int index, string name) {
    PlayerPrefs.SetString(nameIconCrossPromotionKey + index, name);
  }

  public static int LoadPrevIconCrossPromotion() {
    // A missing key gives 0.
    return PlayerPrefs.GetInt(prevIconCrossPromotionKey);
  }

  public static void SavePrevIconCrossPromotion(int index) {
    PlayerPrefs.SetInt(prevIconCrossPromotionKey, index);
  }
}
