/*
 * Drives the start and end of a race for the chosen vehicle. Start caches each configured player's
 * Player component and hides every gameplay object. A SelectToPlay event records the chosen index,
 * and after the event's delay onStartRace shows that vehicle, moves it to its start position,
 * rewires EventManager events to it and raises StartRace with its tuning from CoreConfig. EndRace
 * hides the vehicle again. CoreConfig.Instance must already be set by CoreConfig's Awake before
 * Start runs.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public sealed class Core : MonoBehaviour {

  private int selectedPlayer = -1;
  private int lastRacePlayer = -1;

  void Start() {
    Application.targetFrameRate = 60;
    // The ticks are truncated to int, giving a seed that depends on launch time.
    UnityEngine.Random.seed = (int)(System.DateTime.Now.Ticks);
    initPlayers();
    disableAllGameplayPlayers();
  }

  void OnEnable() {
    // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled instance from
    // receiving race events.
    addListeners();
  }

  void OnDisable() {
    removeListeners();
  }

  private void addListeners() {
    EventManager.SelectToPlay += selectToPlayHandler;
    EventManager.EndRace += endRaceHandler;
  }

  private void removeListeners() {
    EventManager.SelectToPlay -= selectToPlayHandler;
    EventManager.EndRace -= endRaceHandler;
  }

  private void initPlayers() {
    for (int i = 0; i < CoreConfig.Instance.players.Count; i++) {
      CoreConfig.PlayerData player = CoreConfig.Instance.players[i];
      // The Player component is looked up once here and reused for every race, so each
      // playerGameplay object must carry one.
      player.Player = player.playerGameplay.GetComponent<Player>();
    }
  }

  private void onStartRace() {
    // No race starts while selectedPlayer is still -1.
    if (isPlayerSelected()) {
      enableSelectedPlayer();
      // Listeners are attached before OnStartRace fires, so the new player's StartRunningHandler
      // receives this same event.
      updatePlayerListeners();
      setPlayersIniPosRace();
      
      // Per-vehicle values come from the selected PlayerData and the rest are shared. speedPlayer
      // and checkpointTimes have already been resolved by CoreConfig for the current mode.
      EventManager.OnStartRace(
        getSelectedPlayer(),
        selectedPlayer,
        CoreConfig.Instance.checkpointTimes, // Time to show next Checkpoint sign
        CoreConfig.Instance.players[selectedPlayer].speedPlayer, // Player speed when starts game
        CoreConfig.Instance.players[selectedPlayer].speedPlayerMax, // Max speed up to
        CoreConfig.Instance.speedTraffic, // Opponents speed
        CoreConfig.Instance.turbosToEnable, // Turbos needed to activate it
        CoreConfig.Instance.players[selectedPlayer].turboSpeedInc, // Player speed inc when reach turbo
        CoreConfig.Instance.players[selectedPlayer].turboDuration, // Turbo duration
        CoreConfig.Instance.players[selectedPlayer].comboSpeedInc, // Player speed inc when reach combo turbo
        CoreConfig.Instance.players[selectedPlayer].comboDuration, // Combo turbo duration
        CoreConfig.Instance.players[selectedPlayer].hitSpeedDec,
        CoreConfig.Instance.players[selectedPlayer].hitDuration,
        CoreConfig.Instance.themeIni, // Starting theme id
        CoreConfig.Instance.themeChangeTimeMin, // Min time to change theme
        CoreConfig.Instance.themeChangeTimeMax, // Max time to change theme
        CoreConfig.Instance.accelPlayerFw, // Player accel forward
        CoreConfig.Instance.accelPlayerBw, // Player accel backward
        CoreConfig.Instance.accelOpponentFw, // Opponents accel forward
        CoreConfig.Instance.accelOpponentBw, // Opponents accel backward
        CoreConfig.Instance.addMetersTurbo, // Meters we will add when get turbo
        CoreConfig.Instance.addTimeSaveMe, // Time we will add when get save me
        CoreConfig.Instance.addMetersExplosion, // Meters we will add when dont hit opponents
        CoreConfig.Instance.addMetersCombo, // Meters we will add when get a combo
        CoreConfig.Instance.gameDirection,
        CoreConfig.Instance.gameShots,
        CoreConfig.Instance.distSlipsteam
        );

    }
  }

  private void updatePlayerListeners() {
    // Example: a first race with player 2 only adds listeners to 2 and stores 2. A next race with
    // player 0 removes them from 2 and adds them to 0. Picking the same player again removes and
    // then re-adds, so a player never holds two subscriptions.
    if(lastRacePlayerExists()) {
      removePlayerListeners(getLastRacePlayer());
    }
    addPlayerListeners(getSelectedPlayer());
    lastRacePlayer = selectedPlayer;
  }

  private void addPlayerListeners(Player player) {
    EventManager.StartRace += player.StartRunningHandler;
    EventManager.EndRace += player.EndRunningHandler;
    EventManager.RaceTimeOut += player.RaceTimeOutHandler;
    EventManager.AbortRaceTimeOut += player.AbortRaceTimeOutHandler;
    EventManager.SaveMe += player.SaveMeHandler;
    EventManager.PlayerChangeLane += player.ChangeLaneHandler;
    EventManager.Pause += player.PauseHandler;
    EventManager.Resume += player.ResumeHandler;
    EventManager.StartTutorialStep += player.StartTutorialStepHandler;
    EventManager.StartTutorial += player.StartTutorialHandler;
    EventManager.EndTutorial += player.EndTutorialHandler;
    EventManager.ShotHitPlayer += player.ShotHitPlayerHandler;
  }

  /// <summary>
  /// This must mirror addPlayerListeners exactly, or an event left out keeps calling the previous
  /// player.
  /// </summary>
  private void removePlayerListeners(Player player) {
    EventManager.StartRace -= player.StartRunningHandler;
    EventManager.EndRace -= player.EndRunningHandler;
    EventManager.RaceTimeOut -= player.RaceTimeOutHandler;
    EventManager.AbortRaceTimeOut -= player.AbortRaceTimeOutHandler;
    EventManager.SaveMe -= player.SaveMeHandler;
    EventManager.PlayerChangeLane -= player.ChangeLaneHandler;
    EventManager.Pause -= player.PauseHandler;
    EventManager.Resume -= player.ResumeHandler;
    EventManager.StartTutorialStep -= player.StartTutorialStepHandler;
    EventManager.StartTutorial -= player.StartTutorialHandler;
    EventManager.EndTutorial -= player.EndTutorialHandler;
    EventManager.ShotHitPlayer -= player.ShotHitPlayerHandler;
  }

  private void setPlayersIniPosRace() {
    // The position is reset on every race, so each run starts from iniGameplayPosition wherever
    // the last one ended.
    CoreConfig.Instance.players[selectedPlayer].playerGameplay.transform.position = CoreConfig.Instance.players[selectedPlayer].iniGameplayPosition;
  }

  private void disableAllGameplayPlayers() {
    for (int i = 0; i < CoreConfig.Instance.players.Count; i++) {
      CoreConfig.Instance.players[i].playerGameplay.SetActive(false);
    }
  }

  private void enableSelectedPlayer() {
    CoreConfig.Instance.players[selectedPlayer].playerGameplay.SetActive(true);
  }

  private void disableSelectedPlayer() {
    CoreConfig.Instance.players[selectedPlayer].playerGameplay.SetActive(false);
  }

  private void selectToPlayHandler(object sender, SelectToPlayEventArgs e) {
    selectedPlayer = e.SelectedPlayer;
    // Invoke calls onStartRace by name after WaitTime seconds, so renaming the method breaks this
    // without a compile error. A second selection before the delay ends overwrites selectedPlayer,
    // and then both pending calls start the latest pick.
    Invoke("onStartRace", e.WaitTime);
  }

  private void endRaceHandler(object sender, EventArgs e) {
    disableSelectedPlayer();
  }

  private Player getSelectedPlayer() {
    // An index of -1 or one out of range gives null rather than throwing.
    if (selectedPlayer >= 0 && selectedPlayer < CoreConfig.Instance.players.Count) {
      return CoreConfig.Instance.players[selectedPlayer].Player;
    }
    return null;
  }

  private Player getLastRacePlayer() {
    if (lastRacePlayer >= 0 && lastRacePlayer < CoreConfig.Instance.players.Count) {
      return CoreConfig.Instance.players[lastRacePlayer].Player;
    }
    return null;
  }

  private bool isPlayerSelected() {
    return (selectedPlayer != -1) ? true : false;
  }

  private bool lastRacePlayerExists() {
    return (lastRacePlayer != -1) ? true : false;
  }

}
