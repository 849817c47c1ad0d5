/*
 * Payload classes for EventManager's events. Most carry one or two public fields set with an
 * object initializer. StartRaceEventArgs is read-only: its primary constructor fixes every value
 * when the race starts. AskForFreeObjEventArgs and SpawnFreeObjEventArgs are written by the
 * handler, so the raiser reads the answer (Obj or LaneIni) from the same instance after invoking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*************************************************
 * What the game's events carry
 * ***********************************************/

public class SelectToPlayEventArgs : EventArgs {
  public int SelectedPlayer;
  public float WaitTime;
}

/// <summary>
/// Primary-constructor parameters are captured into getter-only properties, so race settings cannot
/// change after StartRace is raised. CheckpointTimes is the caller's list itself rather than a
/// copy.
/// </summary>
public class StartRaceEventArgs(Player player, int selectedPlayer, List<float> checkpointTimes,
  float speedPlayer, float speedPlayerMax, float speedTraffic, int turbosToEnable,
  float turboSpeedInc, float turboDuration, float comboSpeedInc, float comboDuration,
  float hitSpeedDec, float hitDuration, ThemeId themeIni, float themeChangeTimeMin, float themeChangeTimeMax,
  float accelPlayerFw, float accelPlayerBw, float accelOpponentFw, float accelOpponentBw,
  float addMetersTurbo, float addTimeSaveMe, float addMetersExplosion, float addMetersCombo,
  GameDirection gameDirection, GameShots gameShots, float distSlipsteam) : EventArgs {
  public Player Player { get; } = player;
  /// <summary>
  /// Zero-based; the host prints it plus one as the car number.
  /// </summary>
  public int SelectedPlayer { get; } = selectedPlayer;
  public List<float> CheckpointTimes { get; } = checkpointTimes;
  public float SpeedPlayer { get; } = speedPlayer;
  /// <summary>
  /// Player clamps its speed to this upper bound each physics step.
  /// </summary>
  public float SpeedPlayerMax { get; } = speedPlayerMax;
  /// <summary>
  /// Player copies this into GameplayData.SpeedIniTraffic.
  /// </summary>
  public float SpeedTraffic { get; } = speedTraffic;
  public int TurbosToEnable { get; } = turbosToEnable;
  public float TurboSpeedInc { get; } = turboSpeedInc;
  public float TurboDuration { get; } = turboDuration;
  public float ComboSpeedInc { get; } = comboSpeedInc;
  public float ComboDuration { get; } = comboDuration;
  /// <summary>
  /// Player adds this to its speed for HitDuration seconds and floors the sum at 0, so a slowdown
  /// is given as a negative value.
  /// </summary>
  public float HitSpeedDec { get; } = hitSpeedDec;
  /// <summary>
  /// Seconds, passed to Invoke to end the hit.
  /// </summary>
  public float HitDuration { get; } = hitDuration;
  public ThemeId ThemeIni { get; } = themeIni;
  public float ThemeChangeTimeMin { get; } = themeChangeTimeMin;
  public float ThemeChangeTimeMax { get; } = themeChangeTimeMax;
  /// <summary>
  /// Player uses this at race start and again after save-me or an aborted time-out.
  /// </summary>
  public float AccelPlayerFw { get; } = accelPlayerFw;
  /// <summary>
  /// Player switches to this when the race times out.
  /// </summary>
  public float AccelPlayerBw { get; } = accelPlayerBw;
  public float AccelOpponentFw { get; } = accelOpponentFw;
  public float AccelOpponentBw { get; } = accelOpponentBw;
  public float AddMetersTurbo { get; } = addMetersTurbo;
  public float AddTimeSaveMe { get; } = addTimeSaveMe;
  public float AddMetersExplosion { get; } = addMetersExplosion;
  public float AddMetersCombo { get; } = addMetersCombo;
  public GameDirection GameDirection { get; } = gameDirection;
  public GameShots GameShots { get; } = gameShots;
  public float DistSlipsteam { get; } = distSlipsteam;
}

public class TakeTurboEventArgs : EventArgs {
  /// <summary>
  /// The turbo object taken; the host passes the nearest spawned turbo.
  /// </summary>
  public GameObject TurboObj;
}

public class RaceDeadEventArgs : EventArgs {
}

public class StartTutorialStepEventArgs : EventArgs {
  public Tutorial.TutorialStep Step;
}

public class OpponentExplosionEventArgs : EventArgs {
  /// <summary>
  /// Transform of the exploding opponent.
  /// </summary>
  public Transform MyTransform;
}

public class SelectionInputKeyEventArgs : EventArgs {
  public InputAction InputAction;
}

public class PlayerChangeLaneEventArgs : EventArgs {
  public InputAction InputAction;
}

public class FocusPlayerEventArgs : EventArgs {
  public int Player;
}

public class UnlockPlayerEventArgs : EventArgs {
  public int Player;
}

public class SpawnOpponentEventArgs : EventArgs {
  public Lane Lane;
}

public class SpawnCheckpointEventArgs : EventArgs {
  public float Pos;
}

public class ReleaseObjEventArgs : EventArgs {
  public PoolObj Obj;
}

public class AskForFreeObjEventArgs : EventArgs {
  /// <summary>
  /// Set by the raiser before handlers run.
  /// </summary>
  public PoolObjType Type;
  /// <summary>
  /// Stays null unless the pool finds an inactive object of Type.
  /// </summary>
  public PoolObj Obj;
}

public class SpawnFreeObjEventArgs : EventArgs {
  public PoolObj Obj;
  /// <summary>
  /// Filled by PoolManager with a random lane.
  /// </summary>
  public Lane LaneIni;
}
