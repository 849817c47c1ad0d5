/*
 * Builds in code the scene that the game needs. Each component is added to a fresh GameObject
 * while that object is inactive, its fields are set, and only then is the object activated. Unity
 * delays Awake and OnEnable until activation, so setup such as PoolManager subscribing to events
 * runs after the fields are filled. Load creates the components in a fixed order and keeps the
 * ones the host reads. Spawned gives the host the active pooled objects of one type, sorted by
 * distance to the car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// What the game's Unity scene holds, built as the player would load it:
// each object inactive until its fields are set, CoreConfig first.
public sealed class Scene {

  public CoreConfig Config;
  public SpawnManager Spawner;
  public PoolManager Pool;
  public CrossPromotion CrossPromotion;
  public UIPopupList Languages;

  public static Scene Load() {
    Scene scene = new Scene();
    scene.Config = create<CoreConfig>(config => {
      config.players = new List<CoreConfig.PlayerData>();
      // Three cars, each with a selection object and a gameplay object that carries a Player
      // component.
      for (int i = 0; i < 3; i++) {
        CoreConfig.PlayerData player = new CoreConfig.PlayerData();
        player.playerSelection = new GameObject();
        player.playerGameplay = new GameObject();
        player.playerGameplay.AddComponent<Player>();
        config.players.Add(player);
      }
      config.checkpointTimes_ShotsOn = new List<float> { 30.0f, 25.0f, 20.0f };
      config.checkpointTimes_ShotsOff = new List<float> { 40.0f, 35.0f, 30.0f };
    });
    // Core, AppEventHandler and LanguageSelection need no fields, so a null setFields adds the
    // component and activates it at once.
    create<Core>(null);
    create<SelectionManager>(selection => {
      selection.selectionScenaryLand = new GameObject();
      // Each blocks call returns four new empty objects.
      selection.selectionBlocksLand = blocks();
      selection.selectionScenaryAir = new GameObject();
      selection.selectionBlocksAir = blocks();
    });
    scene.Spawner = create<SpawnManager>(spawner => {
      // Gaps shrink by distStep down to distMin through SpawnObj.UpdateDist. Opponents go 30, 25,
      // 20, 15, then stay at 15; checkpoints, with step 0, stay at 200.
      spawner.spawnList = new List<SpawnObj> {
        new SpawnObj { type = PoolObjType.Opponent, Priority = 1, distIni = 30.0f, distStep = 5.0f, distMin = 15.0f },
        new SpawnObj { type = PoolObjType.Turbo, Priority = 2, distIni = 120.0f, distStep = 10.0f, distMin = 60.0f },
        new SpawnObj { type = PoolObjType.Checkpoint, Priority = 3, distIni = 200.0f, distStep = 0.0f, distMin = 200.0f }
      };
    });
    // PoolManager hands out only inactive objects, so at most 10 opponents, 4 turbos and 2
    // checkpoints can be out at once.
    scene.Pool = create<PoolManager>(pool => {
      pool.poolObjs = new List<PoolObj>();
      pooled(pool, PoolObjType.Opponent, 10);
      pooled(pool, PoolObjType.Turbo, 4);
      pooled(pool, PoolObjType.Checkpoint, 2);
    });
    create<AppEventHandler>(null);
    scene.CrossPromotion = create<CrossPromotion>(cross => {
      cross.crossPromotion = new GameObject().AddComponent<UISprite>();
      // Three textures, which the host's state line numbers icon 1 to 3.
      cross.crossPromotionTextures = new List<UITexture>(3);
      for (int i = 0; i < 3; i++) {
        cross.crossPromotionTextures.Add(new GameObject().AddComponent<UITexture>());
      }
    });
    // The host switches language by setting this popup's value.
    scene.Languages = create<LanguageSelection>(null).GetComponent<UIPopupList>();
    return scene;
  }

  private static T create<T>(Action<T> setFields) where T : MonoBehaviour {
    GameObject obj = new GameObject();
    // Inactive before AddComponent, so the component's activation callbacks wait until setFields
    // has run.
    obj.SetActive(false);
    T component = obj.AddComponent<T>();
    if (setFields != null) {
      setFields(component);
    }
    obj.SetActive(true);
    return component;
  }

  private static List<GameObject> blocks() {
    List<GameObject> list = new List<GameObject>();
    for (int i = 0; i < 4; i++) {
      list.Add(new GameObject());
    }
    return list;
  }

  private static void pooled(PoolManager pool, PoolObjType type, int count) {
    for (int i = 0; i < count; i++) {
      GameObject obj = new GameObject();
      // Pooled objects start inactive, which PoolManager reads as free and Spawned reads as not
      // spawned.
      obj.SetActive(false);
      pool.poolObjs.Add(new PoolObj(obj, type));
    }
  }

  // The spawned objects of that type, nearest to the car first.
  public List<PoolObj> Spawned(PoolObjType type) {
    // activeSelf marks a spawned object.
    List<PoolObj> spawned = Pool.poolObjs.FindAll(p => p.Type == type && p.Obj.activeSelf);
    // With no car yet, distance is measured from z = 0.
    float z = GameplayData.Player != null ? GameplayData.Player.transform.position.z : 0.0f;
    // Sorts by absolute z distance only, ignoring x. With the car at z 50, objects at 40 and 65
    // sort as 40 (10 away), then 65 (15 away).
    spawned.Sort((a, b) => Math.Abs(a.Obj.transform.position.z - z).CompareTo(Math.Abs(b.Obj.transform.position.z - z)));
    return spawned;
  }
}
