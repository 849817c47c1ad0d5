/*
 * Scene-level race tuning, reachable through a static Instance set in Awake. The hidden mode
 * fields for direction, environment and shots choose which of the paired inspector values become
 * the live ones. Awake copies the matching selection position, start speed, opponent acceleration,
 * checkpoint list and slipstream distance into the fields Core reads when a race starts. These are
 * computed only in Awake, so later changes to the mode fields have no effect on them.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class CoreConfig : MonoBehaviour {

  private static CoreConfig instance = null;
  public static CoreConfig Instance {
    get { return instance; }
  }

  [Serializable]
  public class PlayerData {
    public GameObject playerSelection;
    public GameObject playerGameplay;
    public Vector3 iniSelectionPositionLand = new Vector3(0.0f, -10000.0f, -16.0f);
    public Vector3 iniSelectionPositionAir = new Vector3(0.0f, -10000.0f, -16.0f);
    /// <summary>
    /// Overwritten in Awake from the Land or Air value; any other environment keeps this default.
    /// </summary>
    [HideInInspector]
    public Vector3 iniSelectionPosition = new Vector3(0.0f, -10000.0f, -16.0f);
    public Vector3 iniGameplayPosition = new Vector3(0.0f, 0.0f, -16.0f);
    public float speedPlayer_GameDirectionFW = 50.0f;
    public float speedPlayer_GameDirectionBW = 50.0f;
    public float speedPlayer_GameDirectionST = 50.0f;
    public float speedPlayer_GameShots = 50.0f;
    /// <summary>
    /// Filled in Awake from one of the four speeds above.
    /// </summary>
    [HideInInspector]
    public float speedPlayer;
    public float speedPlayerMax = 100.0f;
    public float turboSpeedInc = 40.0f;
    public float turboDuration = 10.0f;
    public float comboSpeedInc = 4.0f;
    public float comboDuration = 2.0f;
    public float hitSpeedDec = -10.0f;
    public float hitDuration = 0.5f;

    private Player player;
    public Player Player {
      get { return player; }
      set { player = value; }
    }
  }

  [HideInInspector]
  public GameDirection gameDirection;
  [HideInInspector]
  public GameEnvironment gameEnvironment;
  [HideInInspector]
  public GameDaytime gameDaytime;
  [HideInInspector]
  public GameShots gameShots = GameShots.Off;
  [HideInInspector]
  public GameCategory playersCategory;
  [HideInInspector]
  public GameAnimation playersAnimation;

  public List<PlayerData> players;

  [Space(10)]
  public float accelPlayerFw = 20.0f;
  public float accelPlayerBw = -50.0f;

  [Space(10)]
  public float accelOpponentFw_GameDirectionFW = 20.0f;
  public float accelOpponentBw_GameDirectionFW = -40.0f;
  public float accelOpponentFw_GameDirectionBW = -7.0f;
  public float accelOpponentBw_GameDirectionBW = -150.0f;
  /// <summary>
  /// HideInInspector applies only to accelOpponentFw. accelOpponentBw below stays visible in the
  /// inspector but is overwritten in Awake for the three handled directions.
  /// </summary>
  [HideInInspector]
  public float accelOpponentFw;
  public float accelOpponentBw;

  [Space(10)]
  public float speedTraffic = 15.0f;
  public int turbosToEnable = 3;

  [Space(10)]
  public ThemeId themeIni;
  public float themeChangeTimeMin = 20.0f;
  public float themeChangeTimeMax = 30.0f;

  [Space(10)]
  public float addMetersTurbo = 100.0f;
  public float addMetersExplosion = 10.0f;
  public float addMetersCombo = 10.0f;

  [Space(10)]
  public float addTimeSaveMe = 10.0f;

  [Space(10)]
  public List<float> checkpointTimes_ShotsOn;
  public List<float> checkpointTimes_ShotsOff;
  /// <summary>
  /// Holds a reference to one of the two lists above, not a copy.
  /// </summary>
  [HideInInspector]
  public List<float> checkpointTimes;

  [Space(10)]
  public float distSlipsteam_GameDirectionFW = 10.0f;
  public float distSlipsteam_GameDirectionBW = 15.0f;
  public float distSlipsteam;

  [HideInInspector]
  private void Awake() {
    // Instance is set first, and in Awake, so it exists before the init steps and before
    // Core.Start reads it.
    instance = this;
    initPlayers();
    initOpponents();
    initCheckpoints();
    initSlipsteam();
  }

  private void initPlayers() {
    for (int i = 0; i < players.Count; i++) {
      if (gameEnvironment == GameEnvironment.Land) {
        players[i].iniSelectionPosition = players[i].iniSelectionPositionLand;
      } else if (gameEnvironment == GameEnvironment.Air) {
        players[i].iniSelectionPosition = players[i].iniSelectionPositionAir;
      }
      // Shots mode wins over direction: with shots On and direction Backward, speedPlayer takes
      // speedPlayer_GameShots.
      if(gameShots == GameShots.On) {
        players[i].speedPlayer = players[i].speedPlayer_GameShots;
      } else if(gameDirection == GameDirection.Forward) {
        players[i].speedPlayer = players[i].speedPlayer_GameDirectionFW;
      } else if(gameDirection == GameDirection.Backward) {
        players[i].speedPlayer = players[i].speedPlayer_GameDirectionBW;
      } else if(gameDirection == GameDirection.Static) {
        players[i].speedPlayer = players[i].speedPlayer_GameDirectionST;
      }
    }
  }

  private void initOpponents() {
    if (gameDirection == GameDirection.Forward) {
      accelOpponentFw = accelOpponentFw_GameDirectionFW;
      accelOpponentBw = accelOpponentBw_GameDirectionFW;
    } else if (gameDirection == GameDirection.Backward) {
      accelOpponentFw = accelOpponentFw_GameDirectionBW;
      accelOpponentBw = accelOpponentBw_GameDirectionBW;
    } else if (gameDirection == GameDirection.Static) {
      // Static mode stops opponents from accelerating in either direction.
      accelOpponentFw = 0.0f;
      accelOpponentBw = 0.0f;
    }
  }

  private void initCheckpoints() {
    if (gameShots == GameShots.On) {
      checkpointTimes = checkpointTimes_ShotsOn;
    } else {
      checkpointTimes = checkpointTimes_ShotsOff;
    }
  }

  private void initSlipsteam() {
    if (gameDirection == GameDirection.Forward) {
      distSlipsteam = distSlipsteam_GameDirectionFW;
    } else if (gameDirection == GameDirection.Backward) {
      distSlipsteam = distSlipsteam_GameDirectionBW;
    } else if (gameDirection == GameDirection.Static) {
      // Static mode reuses the forward slipstream distance.
      distSlipsteam = distSlipsteam_GameDirectionFW;
    }
  }
}
