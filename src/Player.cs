/*
 * Moves the player's car during a race and keeps the shared race flags in GameplayData.
 * StartRunningHandler must run first: it stores the race settings that FixedUpdate and the
 * time-out, save-me and hit handlers read, registers this car as GameplayData.Player, and resets
 * speed and lane. Each physics step then accelerates within 0 to SpeedPlayerMax, snaps x to the
 * lane centre and advances z. The other handlers only swap acceleration, lane or flags.
 */
using System;
using UnityEngine;

/*************************************************
 * The player's car during a race
 * ***********************************************/

public class Player : MonoBehaviour {

  public Lane NewLane = Lane.Middle;

  /// <summary>
  /// Null until StartRunningHandler has run.
  /// </summary>
  private StartRaceEventArgs race;
  private float speed;
  private float accel;
  private float hitSpeed;

  private void FixedUpdate() {
    if (GameplayData.Playing && !GameplayData.Pause) {
      // Time.deltaTime inside FixedUpdate is the fixed step. With speed 20, accel 2 and a step of
      // 0.02 s, speed becomes 20.04, held between 0 and SpeedPlayerMax.
      speed = Math.Clamp(speed + accel * Time.deltaTime, 0.0f, race.SpeedPlayerMax);
      Vector3 pos = transform.position;
      // x jumps straight to the lane centre. The hit offset is added after the clamp and the sum
      // is floored at 0: speed 10 with hitSpeed -15 moves the car 0, never backward.
      transform.position = new Vector3(NewLane.Pos, pos.y, pos.z + Math.Max(speed + hitSpeed, 0.0f) * Time.deltaTime);
    }
  }

  public void StartRunningHandler(object sender, StartRaceEventArgs e) {
    race = e;
    // Lets Scene.Spawned and the host's state line find the car.
    GameplayData.Player = this;
    GameplayData.Playing = true;
    GameplayData.Offgame = false;
    GameplayData.Pause = false;
    GameplayData.SpeedIniTraffic = e.SpeedTraffic;
    speed = e.SpeedPlayer;
    accel = e.AccelPlayerFw;
    hitSpeed = 0.0f;
    NewLane = Lane.Middle;
  }

  public void EndRunningHandler(object sender, EventArgs e) {
    GameplayData.Playing = false;
    GameplayData.Offgame = true;
  }

  public void RaceTimeOutHandler(object sender, EventArgs e) {
    // Acceleration only; the speed clamp at 0 stops the car from reversing.
    accel = race.AccelPlayerBw;
  }

  public void AbortRaceTimeOutHandler(object sender, EventArgs e) {
    accel = race.AccelPlayerFw;
  }

  public void SaveMeHandler(object sender, EventArgs e) {
    accel = race.AccelPlayerFw;
  }

  public void ChangeLaneHandler(object sender, PlayerChangeLaneEventArgs e) {
    NewLane = NewLane.Neighbour(e.InputAction);
  }

  public void PauseHandler(object sender, EventArgs e) {
    GameplayData.Pause = true;
  }

  public void ResumeHandler(object sender, EventArgs e) {
    GameplayData.Pause = false;
  }

  public void StartTutorialHandler(object sender, EventArgs e) {
    GameplayData.TutorialActive = true;
  }

  public void EndTutorialHandler(object sender, EventArgs e) {
    GameplayData.TutorialActive = false;
  }

  public void StartTutorialStepHandler(object sender, StartTutorialStepEventArgs e) {
    // Every tutorial step recentres the car.
    NewLane = Lane.Middle;
  }

  public void ShotHitPlayerHandler(object sender, EventArgs e) {
    hitSpeed = race.HitSpeedDec;
    // endHit is called by name after HitDuration seconds, so renaming endHit needs this string
    // changed too. A second shot within that time queues another call, and the first call already
    // ends the slowdown.
    Invoke("endHit", race.HitDuration);
  }

  private void endHit() {
    hitSpeed = 0.0f;
  }
}
