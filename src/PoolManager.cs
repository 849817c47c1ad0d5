/*
 * Answers the spawn requests from its pool. While enabled, it handles AskForFreeObj by handing
 * back the first inactive object of the asked type in list order, and SpawnFreeObj by picking a
 * random starting lane. Subscribing in OnEnable and unsubscribing in OnDisable ties these answers
 * to the component being active.
 */
using System.Collections.Generic;
using UnityEngine;

/*************************************************
 * Pool manager: hands free objects to the spawner
 * ***********************************************/

public sealed class PoolManager : MonoBehaviour {

  public List<PoolObj> poolObjs;

  private void OnEnable() {
    EventManager.AskForFreeObj += askForFreeObjHandler;
    EventManager.SpawnFreeObj += spawnFreeObjHandler;
  }

  private void OnDisable() {
    EventManager.AskForFreeObj -= askForFreeObjHandler;
    EventManager.SpawnFreeObj -= spawnFreeObjHandler;
  }

  private void askForFreeObjHandler(object sender, AskForFreeObjEventArgs e) {
    for (int i = 0; i < poolObjs.Count; i++) {
      if (poolObjs[i].Type == e.Type && !poolObjs[i].Obj.activeSelf) {
        e.Obj = poolObjs[i];
        return;
      }
    }
  }

  private void spawnFreeObjHandler(object sender, SpawnFreeObjEventArgs e) {
    e.LaneIni = Lane.GetRandom();
  }
}
