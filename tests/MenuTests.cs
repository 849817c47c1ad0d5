using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {

  [Fact]
  public void RightThenPlayStartsCarTwoAndTrafficSpawnsAhead() {
    Load();
    EventManager.OnSelectionInputKey(InputAction.Right);
    Engine.Frame();
    EventManager.OnClickToPlay();
    Engine.Run(1.6f);

    Assert.Same(Scene.Config.players[1].Player, GameplayData.Player);
    Assert.True(GameplayData.Playing);
    Engine.Run(3.0f);
    Assert.NotEmpty(Spawned(PoolObjType.Opponent));
    Assert.All(Spawned(PoolObjType.Opponent), p => Assert.True(p.Obj.transform.position.z > CarZ));
  }

  [Fact]
  public void FocusStartsAtTheFirstCarAndStaysWithinTheCars() {
    List<int> focus = new List<int>();
    EventManager.FocusPlayer += (s, e) => focus.Add(e.Player);
    Load();
    foreach (InputAction key in new[] { InputAction.Left, InputAction.Right, InputAction.Right, InputAction.Right }) {
      EventManager.OnSelectionInputKey(key);
      Engine.Frame();
    }
    Assert.Equal(new[] { 0, 1, 2 }, focus);
  }

  [Fact]
  public void PlayStartsTheFocusedCarAfterTheWaitWithTheConfigValues() {
    Load();
    SelectToPlayEventArgs selected = null;
    StartRaceEventArgs race = null;
    Vector3 startPos = Vector3.zero;
    int focused = 0;
    EventManager.FocusPlayer += (s, e) => focused++;
    EventManager.SelectToPlay += (s, e) => selected = e;
    EventManager.StartRace += (s, e) => { race = e; startPos = e.Player.transform.position; };
    EventManager.OnClickToPlay();
    EventManager.OnSelectionInputKey(InputAction.Right);
    Engine.Run(1.4f);

    Assert.Equal(0, selected.SelectedPlayer);
    Assert.Equal(1.5f, selected.WaitTime);
    Assert.Equal(0, focused);
    Assert.Null(race);
    Engine.Run(0.2f);
    CoreConfig config = Scene.Config;
    CoreConfig.PlayerData car = config.players[0];
    Assert.Same(car.Player, race.Player);
    Assert.True(car.playerGameplay.activeSelf);
    Assert.Equal(car.iniGameplayPosition, startPos);
    Assert.Equal(new[] { car.speedPlayer, car.speedPlayerMax, config.speedTraffic, car.hitSpeedDec, config.accelOpponentBw, config.distSlipsteam },
      new[] { race.SpeedPlayer, race.SpeedPlayerMax, race.SpeedTraffic, race.HitSpeedDec, race.AccelOpponentBw, race.DistSlipsteam });
    Assert.Same(config.checkpointTimes, race.CheckpointTimes);
    Assert.True(GameplayData.Playing);
    Assert.All(config.players, p => Assert.False(p.playerSelection.activeSelf));
  }
}
