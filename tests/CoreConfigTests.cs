using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreConfigTests : SceneTest {

  [Fact]
  public void BackwardRaceWithShotsTakesTheShotsAndBackwardSettings() {
    GameObject obj = new GameObject();
    obj.SetActive(false);
    CoreConfig config = obj.AddComponent<CoreConfig>();
    config.players = new List<CoreConfig.PlayerData> { new CoreConfig.PlayerData { speedPlayer_GameShots = 42.0f } };
    config.checkpointTimes_ShotsOn = new List<float> { 30.0f };
    config.checkpointTimes_ShotsOff = new List<float> { 40.0f };
    config.gameDirection = GameDirection.Backward;
    config.gameShots = GameShots.On;
    obj.SetActive(true);

    Assert.Same(config, CoreConfig.Instance);
    Assert.Equal(42.0f, config.players[0].speedPlayer);
    Assert.Equal(config.accelOpponentFw_GameDirectionBW, config.accelOpponentFw);
    Assert.Equal(config.accelOpponentBw_GameDirectionBW, config.accelOpponentBw);
    Assert.Same(config.checkpointTimes_ShotsOn, config.checkpointTimes);
    Assert.Equal(config.distSlipsteam_GameDirectionBW, config.distSlipsteam);
  }
}
