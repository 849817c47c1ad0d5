using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh data folder, and the static state of the game and the stand-ins back as it was.
public abstract class SceneTest : IDisposable {

  protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "csr-" + Guid.NewGuid().ToString("N"));
  protected Scene Scene;
  private readonly List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();

  protected SceneTest() {
    Engine.Reset();
    foreach (Assembly assembly in new[] { typeof(Core).Assembly, typeof(Engine).Assembly }) {
      foreach (Type type in assembly.GetTypes()) {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          if (!type.IsGenericTypeDefinition && !f.IsLiteral && !f.IsInitOnly) {
            statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
          }
        }
      }
    }
    Directory.CreateDirectory(DataPath);
    Application.persistentDataPath = DataPath;
    Environment.SetEnvironmentVariable("PARSE_DATA", null);
  }

  // Loads the scene and runs its first frame.
  protected Scene Load() {
    Scene = Scene.Load();
    Engine.Frame();
    return Scene;
  }

  // Chooses the focused car and runs until its race has started.
  protected Player Race() {
    EventManager.OnClickToPlay();
    Engine.Run(1.6f);
    return GameplayData.Player;
  }

  protected static float CarZ {
    get { return GameplayData.Player.transform.position.z; }
  }

  protected List<PoolObj> Spawned(PoolObjType type) {
    return Scene.Spawned(type);
  }

  public void Dispose() {
    foreach (KeyValuePair<FieldInfo, object> s in statics) {
      s.Key.SetValue(null, s.Value);
    }
    Engine.Reset();
    Directory.Delete(DataPath, true);
  }
}
