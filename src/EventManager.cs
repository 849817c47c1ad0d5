/*
 * Static hub of the game's events, grouped as app, menu, race, tutorial and spawn. Most OnX
 * methods raise their event with a null sender and fresh args, and ?.Invoke makes them do nothing
 * when no handler is attached. Handlers run synchronously, in the order they were added; one that
 * throws stops the rest, and the exception reaches the raiser. The two free-object raisers instead
 * return their args, so they work as request and reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*************************************************
 * Event manager: the game's events and their raisers
 * ***********************************************/

public static class EventManager {

  #region App
  /// <summary>
  /// Being static, these events keep their handlers, and the objects behind them, until each
  /// handler is removed with -=.
  /// </summary>
  public static event EventHandler InitGameCenter;
  public static event EventHandler<UnlockPlayerEventArgs> UnlockPlayer;
  public static event EventHandler UnlockAll;
  public static event EventHandler UpdateUIHighscore;

  public static void OnInitGameCenter() {
    InitGameCenter?.Invoke(null, EventArgs.Empty);
  }

  /// <summary>
  /// player is a zero-based car index; the host prints it plus one.
  /// </summary>
  public static void OnUnlockPlayer(int player) {
    UnlockPlayer?.Invoke(null, new UnlockPlayerEventArgs { Player = player });
  }

  public static void OnUnlockAll() {
    UnlockAll?.Invoke(null, EventArgs.Empty);
  }

  public static void OnUpdateUIHighscore() {
    // Carries no score; the host's printer reads it from Database.LoadHighscore.
    UpdateUIHighscore?.Invoke(null, EventArgs.Empty);
  }
  #endregion

  #region Menu
  public static event EventHandler<FocusPlayerEventArgs> FocusPlayer;
  public static event EventHandler<SelectionInputKeyEventArgs> SelectionInputKey;
  public static event EventHandler ClickToPlay;
  public static event EventHandler<SelectToPlayEventArgs> SelectToPlay;

  public static void OnFocusPlayer(int player) {
    FocusPlayer?.Invoke(null, new FocusPlayerEventArgs { Player = player });
  }

  public static void OnSelectionInputKey(InputAction inputAction) {
    // The host's left and right commands raise this for the selection menu.
    SelectionInputKey?.Invoke(null, new SelectionInputKeyEventArgs { InputAction = inputAction });
  }

  public static void OnClickToPlay() {
    ClickToPlay?.Invoke(null, EventArgs.Empty);
  }

  public static void OnSelectToPlay(int selectedPlayer, float waitTime) {
    SelectToPlay?.Invoke(null, new SelectToPlayEventArgs { SelectedPlayer = selectedPlayer, WaitTime = waitTime });
  }
  #endregion

  #region Race
  public static event EventHandler<StartRaceEventArgs> StartRace;
  public static event EventHandler EndRace;
  public static event EventHandler<PlayerChangeLaneEventArgs> PlayerChangeLane;
  public static event EventHandler Pause;
  public static event EventHandler Resume;
  public static event EventHandler CheckpointCrossing;
  public static event EventHandler<TakeTurboEventArgs> TakeTurbo;
  public static event EventHandler<OpponentExplosionEventArgs> OpponentExplosion;
  public static event EventHandler ShotHitPlayer;
  public static event EventHandler<RaceDeadEventArgs> RaceDead;
  public static event EventHandler SaveMe;
  public static event EventHandler RaceTimeOut;
  public static event EventHandler AbortRaceTimeOut;

  /// <summary>
  /// Takes every race setting by position and packs them into one immutable StartRaceEventArgs. The
  /// order must match the constructor's parameter list, and with so many floats side by side, a
  /// swapped pair still compiles.
  /// </summary>
  public static void OnStartRace(Player player, int selectedPlayer, List<float> checkpointTimes,
    float speedPlayer, float speedPlayerMax, float speedTraffic, int turbosToEnable,
    float turboSpeedInc, float turboDuration, float comboSpeedInc, float comboDuration,
    float hitSpeedDec, float hitDuration, ThemeId themeIni, float themeChangeTimeMin, float themeChangeTimeMax,
    float accelPlayerFw, float accelPlayerBw, float accelOpponentFw, float accelOpponentBw,
    float addMetersTurbo, float addTimeSaveMe, float addMetersExplosion, float addMetersCombo,
    GameDirection gameDirection, GameShots gameShots, float distSlipsteam) {
    StartRace?.Invoke(null, new StartRaceEventArgs(player, selectedPlayer, checkpointTimes,
      speedPlayer, speedPlayerMax, speedTraffic, turbosToEnable,
      turboSpeedInc, turboDuration, comboSpeedInc, comboDuration,
      hitSpeedDec, hitDuration, themeIni, themeChangeTimeMin, themeChangeTimeMax,
      accelPlayerFw, accelPlayerBw, accelOpponentFw, accelOpponentBw,
      addMetersTurbo, addTimeSaveMe, addMetersExplosion, addMetersCombo,
      gameDirection, gameShots, distSlipsteam));
  }

  public static void OnEndRace() {
    // The host prints "race end"; Player.EndRunningHandler, which fits this event, clears
    // GameplayData.Playing.
    EndRace?.Invoke(null, EventArgs.Empty);
  }

  public static void OnPlayerChangeLane(InputAction inputAction) {
    // A handler such as Player.ChangeLaneHandler moves one lane toward that side and stays put at
    // the edge.
    PlayerChangeLane?.Invoke(null, new PlayerChangeLaneEventArgs { InputAction = inputAction });
  }

  public static void OnPause() {
    // Player's handler sets GameplayData.Pause, which stops movement in FixedUpdate until Resume
    // clears it.
    Pause?.Invoke(null, EventArgs.Empty);
  }

  public static void OnResume() {
    Resume?.Invoke(null, EventArgs.Empty);
  }

  public static void OnCheckpointCrossing() {
    CheckpointCrossing?.Invoke(null, EventArgs.Empty);
  }

  public static void OnTakeTurbo(GameObject turboObj) {
    // turboObj is the picked-up object itself, so handlers can act on that pooled instance.
    TakeTurbo?.Invoke(null, new TakeTurboEventArgs { TurboObj = turboObj });
  }

  public static void OnOpponentExplosion(Transform myTransform) {
    OpponentExplosion?.Invoke(null, new OpponentExplosionEventArgs { MyTransform = myTransform });
  }

  public static void OnShotHitPlayer() {
    ShotHitPlayer?.Invoke(null, EventArgs.Empty);
  }

  public static void OnRaceDead() {
    // Sends a new, empty RaceDeadEventArgs rather than EventArgs.Empty, to match the typed
    // handler.
    RaceDead?.Invoke(null, new RaceDeadEventArgs());
  }

  public static void OnSaveMe() {
    SaveMe?.Invoke(null, EventArgs.Empty);
  }

  public static void OnRaceTimeOut() {
    // Player's handler switches to backward acceleration; AbortRaceTimeOut and SaveMe switch it
    // back to forward.
    RaceTimeOut?.Invoke(null, EventArgs.Empty);
  }

  public static void OnAbortRaceTimeOut() {
    AbortRaceTimeOut?.Invoke(null, EventArgs.Empty);
  }
  #endregion

  #region Tutorial
  public static event EventHandler StartTutorial;
  public static event EventHandler<StartTutorialStepEventArgs> StartTutorialStep;
  public static event EventHandler EndTutorial;

  public static void OnStartTutorial() {
    StartTutorial?.Invoke(null, EventArgs.Empty);
  }

  public static void OnStartTutorialStep(Tutorial.TutorialStep step) {
    // Player's handler recentres the car at the start of every step.
    StartTutorialStep?.Invoke(null, new StartTutorialStepEventArgs { Step = step });
  }

  public static void OnEndTutorial() {
    EndTutorial?.Invoke(null, EventArgs.Empty);
  }
  #endregion

  #region Spawn
  public static event EventHandler<AskForFreeObjEventArgs> AskForFreeObj;
  public static event EventHandler<SpawnFreeObjEventArgs> SpawnFreeObj;
  public static event EventHandler<SpawnOpponentEventArgs> SpawnOpponent;
  public static event EventHandler SpawnItem;
  public static event EventHandler<SpawnCheckpointEventArgs> SpawnCheckpoint;
  public static event EventHandler<ReleaseObjEventArgs> ReleaseObj;

  // The args, answered by the pool; null when nobody listens.
  public static AskForFreeObjEventArgs OnAskForFreeObj(PoolObjType type) {
    // Checks for null explicitly instead of using ?.Invoke, because the args must be returned. A
    // null result means nobody listens, while a non-null result with Obj still null means no
    // object was free: for example, when all 4 turbos in Scene's pool are active.
    if (AskForFreeObj == null) {
      return null;
    }
    AskForFreeObjEventArgs args = new AskForFreeObjEventArgs { Type = type };
    // Handlers write into args in place; with several handlers, the last one to write Obj wins.
    AskForFreeObj(null, args);
    return args;
  }

  public static SpawnFreeObjEventArgs OnSpawnFreeObj(PoolObj obj) {
    // Same request-and-reply pattern: PoolManager writes a random LaneIni into the returned args.
    if (SpawnFreeObj == null) {
      return null;
    }
    SpawnFreeObjEventArgs args = new SpawnFreeObjEventArgs { Obj = obj };
    SpawnFreeObj(null, args);
    return args;
  }

  public static void OnSpawnOpponent(Lane lane) {
    SpawnOpponent?.Invoke(null, new SpawnOpponentEventArgs { Lane = lane });
  }

  public static void OnSpawnItem() {
    // Carries no object; the host finds the new turbo by scanning the pool.
    SpawnItem?.Invoke(null, EventArgs.Empty);
  }

  public static void OnSpawnCheckpoint(float pos) {
    SpawnCheckpoint?.Invoke(null, new SpawnCheckpointEventArgs { Pos = pos });
  }

  public static void OnReleaseObj(PoolObj obj) {
    // The host removes the object from its printed set and prints its z position.
    ReleaseObj?.Invoke(null, new ReleaseObjEventArgs { Obj = obj });
  }
  #endregion
}
