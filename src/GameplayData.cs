/*************************************************
 * The race's state
 * ***********************************************/

public static class GameplayData {

  /// <summary>
  /// Set by Player.StartRunningHandler and null before the first race, which Scene.Spawned and the
  /// host's state line check for.
  /// </summary>
  public static Player Player;
  public static float CheckpointIni;
  public static float CheckpointEnd;
  public static bool TutorialActive;
  public static bool Playing;
  public static bool Pause;
  /// <summary>
  /// True until a race starts; Player sets it back on EndRace.
  /// </summary>
  public static bool Offgame = true;
  public static float SpeedIniTraffic;
  public static bool IsTurboEnabled;
  public static bool IsTurboEnding;
}
