using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests : SceneTest {

  private readonly List<string> spawns = new List<string>();

  public RaceTests() {
    EventManager.SpawnOpponent += (s, e) => spawns.Add("opponent " + e.Lane);
    EventManager.SpawnItem += (s, e) => spawns.Add("turbo");
    Load();
    Race();
  }

  private static float x(PoolObj p) {
    return p.Obj.transform.position.x;
  }

  [Fact]
  public void TrafficSpawnsAheadInThePoolsLanesAndIsReleasedBehind() {
    List<string> wrong = new List<string>();
    Lane given = null;
    EventManager.SpawnFreeObj += (s, e) => given = e.LaneIni;
    EventManager.SpawnOpponent += (s, e) => {
      if (e.Lane != given || !Spawned(PoolObjType.Opponent).Exists(p => x(p) == e.Lane.Pos && p.Obj.transform.position.z == CarZ + 100)) {
        wrong.Add("opponent " + e.Lane);
      }
    };
    EventManager.SpawnCheckpoint += (s, e) => {
      if (e.Pos != CarZ + 100 || x(Spawned(PoolObjType.Checkpoint)[0]) != Lane.Middle.Pos) {
        wrong.Add("checkpoint " + e.Pos);
      }
    };
    List<float> released = new List<float>();
    EventManager.ReleaseObj += (s, e) => released.Add(CarZ - e.Obj.Obj.transform.position.z);
    Engine.Run(4.0f);

    Assert.Empty(wrong);
    Assert.NotEmpty(spawns);
    Assert.NotEmpty(released);
    Assert.All(released, behind => Assert.InRange(behind, 25.0f, 28.0f));
  }

  [Fact]
  public void CheckpointCrossingShrinksTheSpawnDistanceDownToItsMinimum() {
    SpawnObj opponents = Scene.Spawner.spawnList[0];
    float dist = opponents.Dist;
    EventManager.OnCheckpointCrossing();

    Assert.Equal(dist - opponents.distStep, opponents.Dist);
    Assert.Equal(CarZ, GameplayData.CheckpointIni);
    Assert.Equal(Scene.Spawner.spawnList[2].NextSpawnPos + 110, GameplayData.CheckpointEnd);
    for (int i = 0; i < 10; i++) {
      EventManager.OnCheckpointCrossing();
    }
    Assert.Equal(opponents.distMin, opponents.Dist);
  }

  [Fact]
  public void TutorialOvertakeStopsTrafficUntilTheTurboStep() {
    EventManager.OnStartTutorial();
    EventManager.OnPlayerChangeLane(InputAction.Left);
    EventManager.OnStartTutorialStep(Tutorial.TutorialStep.Overtake);
    Assert.Equal(new[] { "opponent Middle", "opponent MiddleRight", "opponent Right" }, spawns);
    Engine.Run(3.0f);
    Assert.Equal(3, spawns.Count);

    EventManager.OnStartTutorialStep(Tutorial.TutorialStep.Turbo);
    List<PoolObj> turbos = Spawned(PoolObjType.Turbo);
    Assert.Equal(3, turbos.Count);
    Assert.All(turbos, t => Assert.Equal(GameplayData.Player.NewLane.Pos, x(t)));
    Assert.Equal(Lane.Middle, GameplayData.Player.NewLane);
    Assert.Equal(3 + 3 + 5, spawns.Count);
    Engine.Run(2.0f);
    Assert.True(spawns.Count > 11);
  }

  [Fact]
  public void DeathStopsSpawningAndSaveMeReleasesAllButCheckpoints() {
    Engine.Run(3.2f);
    Assert.NotEmpty(Spawned(PoolObjType.Checkpoint));
    EventManager.OnRaceDead();
    int count = spawns.Count;
    Engine.Run(0.5f);
    Assert.Equal(count, spawns.Count);

    EventManager.OnSaveMe();
    Assert.Empty(Spawned(PoolObjType.Opponent));
    Assert.Empty(Spawned(PoolObjType.Turbo));
    Assert.NotEmpty(Spawned(PoolObjType.Checkpoint));
    Engine.Run(1.0f);
    Assert.True(spawns.Count > count);
  }

  [Fact]
  public void TakenTurboIsReleasedAndAnExplodedOpponentAfterASecond() {
    Engine.Run(2.5f);
    PoolObj turbo = Spawned(PoolObjType.Turbo)[0];
    List<PoolObj> opponents = Spawned(PoolObjType.Opponent);
    PoolObj opponent = opponents[opponents.Count - 1];
    EventManager.OnTakeTurbo(turbo.Obj);
    EventManager.OnOpponentExplosion(opponent.Obj.transform);
    Engine.Frame();

    Assert.False(turbo.Obj.activeSelf);
    Engine.Run(0.9f);
    Assert.True(opponent.Obj.activeSelf);
    Engine.Run(0.2f);
    Assert.False(opponent.Obj.activeSelf);
  }

  [Fact]
  public void EndRaceHidesTheCarReleasesAllAndShowsTheMenuAndCrossPromotion() {
    Engine.Run(3.0f);
    Assert.NotEmpty(Spawned(PoolObjType.Opponent));
    EventManager.OnEndRace();
    Engine.Frame();

    Assert.False(GameplayData.Player.gameObject.activeSelf);
    Assert.True(GameplayData.Offgame);
    Assert.All(Scene.Config.players, p => Assert.True(p.playerSelection.activeSelf));
    Assert.All(Scene.Pool.poolObjs, p => Assert.False(p.Obj.activeSelf));
    Assert.True(Scene.CrossPromotion.crossPromotion.enabled);
  }

  [Fact]
  public void CarChangesLanesUpToTheEdge() {
    Transform car = GameplayData.Player.transform;
    List<float> xs = new List<float>();
    foreach (InputAction side in new[] { InputAction.Left, InputAction.Left, InputAction.Left, InputAction.Right }) {
      EventManager.OnPlayerChangeLane(side);
      Engine.Frame();
      xs.Add(car.position.x);
    }
    Assert.Equal(new[] { Lane.MiddleLeft.Pos, Lane.Left.Pos, Lane.Left.Pos, Lane.MiddleLeft.Pos }, xs);
  }

  [Fact]
  public void PauseStopsTheCarAndTrafficUntilResume() {
    EventManager.OnPause();
    float z = CarZ;
    Engine.Run(2.0f);
    Assert.Equal(z, CarZ);
    Assert.Empty(spawns);

    EventManager.OnResume();
    Engine.Run(1.0f);
    Assert.True(CarZ > z);
    Assert.NotEmpty(spawns);
  }

  [Fact]
  public void TimeOutBrakesToAStopAndSaveMeAcceleratesAgain() {
    EventManager.OnRaceTimeOut();
    Engine.Run(2.0f);
    float z = CarZ;
    Engine.Run(0.5f);
    Assert.Equal(z, CarZ);

    EventManager.OnSaveMe();
    Engine.Run(0.5f);
    Assert.True(CarZ > z);
  }

  [Fact]
  public void ShotSlowsTheCarForTheHitDuration() {
    Engine.Run(3.0f);
    float step = frameStep();
    EventManager.OnShotHitPlayer();
    Assert.True(frameStep() < step);
    Engine.Run(0.5f);
    Assert.Equal(step, frameStep(), 3);
  }

  private static float frameStep() {
    float z = CarZ;
    Engine.Frame();
    return CarZ - z;
  }
}
