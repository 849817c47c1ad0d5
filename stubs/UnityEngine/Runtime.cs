// Stand-in for the Unity engine's runtime services: time, input, application, resources, player prefs, log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {

  public static class Time {
    public static float time {
      get { return Engine.Now; }
    }

    public static float deltaTime {
      // deltaTime is always one fixed Step of 0.02 s, whereas in Unity it is the measured length
      // of the last frame.
      get { return Engine.Step; }
    }

    public static float fixedDeltaTime {
      get { return Engine.Step; }
    }
  }

  public enum KeyCode { Escape }

  public static class Input {
    public static bool GetKeyUp(KeyCode key) {
      return Engine.IsReleased(key);
    }
  }

  public enum RuntimePlatform { IPhonePlayer, Android }

  public static class Application {
    private static string dataPath;

    // The Bridge is written for the Android player.
    public static RuntimePlatform platform {
      // Always Android, whatever the host system, unlike Unity, which reports the platform
      // actually running.
      get { return RuntimePlatform.Android; }
    }

    /// <summary>
    /// The value is kept but has no effect on pacing, unlike Unity's frame-rate cap.
    /// </summary>
    public static int targetFrameRate { get; set; }

    public static string persistentDataPath {
      get {
        if (dataPath == null) {
          dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CarSpeedRacing");
        }
        Directory.CreateDirectory(dataPath);
        return dataPath;
      }
      set { dataPath = value; }
    }

    public static void Quit() {
      Engine.Quit();
    }

    /// <summary>
    /// Only logs the URL, where Unity would open it.
    /// </summary>
    public static void OpenURL(string url) {
      Debug.Log("[url] " + url);
    }
  }

  public static class Debug {
    public static void Log(object message) {
      Console.WriteLine(message);
    }
  }

  public class TextAsset : Object {
    public string text;
  }

  public static class Resources {
    // Resources/<path>.json is a ScriptableObject asset (m_Script names its class), Resources/<path>.txt a TextAsset.
    public static Object Load(string path) {
      string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
      if (File.Exists(file + ".txt")) {
        return new TextAsset { text = File.ReadAllText(file + ".txt") };
      }
      if (!File.Exists(file + ".json")) {
        return null;
      }
      using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json"))) {
        string script = doc.RootElement.GetProperty("m_Script").GetString();
        Type type = findType(script);
        Object asset = (Object)Activator.CreateInstance(type, true);
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
          FieldInfo field = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
          if (field != null) {
            field.SetValue(asset, p.Value.Deserialize(field.FieldType, options));
          }
        }
        return asset;
      }
    }

    private static Type findType(string name) {
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
        Type type = assembly.GetType(name);
        if (type != null) {
          return type;
        }
      }
      throw new TypeLoadException(name);
    }
  }

  // Kept in PlayerPrefs.json in persistentDataPath: read at first use, written by Save.
  public static class PlayerPrefs {
    private static Dictionary<string, string> prefs;

    private static string file {
      get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
    }

    private static Dictionary<string, string> values {
      get {
        if (prefs == null) {
          prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }
        return prefs;
      }
    }

    internal static void Forget() {
      prefs = null;
    }

    public static int GetInt(string key, int defaultValue = 0) {
      string v;
      return values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0) {
      string v;
      return values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static string GetString(string key, string defaultValue = "") {
      string v;
      return values.TryGetValue(key, out v) ? v : defaultValue;
    }

    public static void SetInt(string key, int value) {
      values[key] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static void SetFloat(string key, float value) {
      values[key] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static void SetString(string key, string value) {
      values[key] = value;
    }

    /// <summary>
    /// Only this call writes the file, whereas Unity also saves PlayerPrefs when the application
    /// quits.
    /// </summary>
    public static void Save() {
      File.WriteAllText(file, JsonSerializer.Serialize(values));
    }
  }
}
