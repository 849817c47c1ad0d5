// Stand-in for the Unity engine's value types, textures, downloads, yield instructions and attributes.
using System;
using System.IO;

namespace UnityEngine.UI {
  // Unity's UI module is not used here: this only makes the namespace exist.
  internal static class Module {
  }
}

namespace UnityEngine {

  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero {
      get { return new Vector3(0, 0, 0); }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) {
      return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b) {
      return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
      t = Math.Clamp(t, 0, 1);
      return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public static float Distance(Vector3 a, Vector3 b) {
      Vector3 d = a - b;
      return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public override string ToString() {
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }
  }

  public struct Quaternion {
    public float x;
    public float y;
    public float z;
    public float w;

    public static Quaternion identity {
      get { return new Quaternion { w = 1 }; }
    }
  }

  public static class Random {
    private static System.Random random = new System.Random();

    public static int seed {
      set { random = new System.Random(value); }
    }

    /// <summary>
    /// Never returns max, since NextDouble stays below 1, whereas Unity's float Range can include
    /// max.
    /// </summary>
    public static float Range(float min, float max) {
      return min + (float)random.NextDouble() * (max - min);
    }

    // The integer form excludes max.
    public static int Range(int min, int max) {
      return random.Next(min, max);
    }
  }

  public class Texture : Object {
  }

  public enum TextureFormat { RGB24 }

  // Keeps the image's encoded bytes: nothing is drawn here.
  public class Texture2D : Texture {
    private byte[] data = new byte[0];

    public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
    }

    /// <summary>
    /// Returns the bytes given to LoadImage unchanged, or an empty array if none were given, rather
    /// than encoding pixels to PNG as Unity does.
    /// </summary>
    public byte[] EncodeToPNG() {
      return data;
    }

    /// <summary>
    /// Always returns true and decodes nothing, unlike Unity, which returns false for data that is
    /// not a valid image.
    /// </summary>
    public bool LoadImage(byte[] bytes) {
      data = bytes;
      return true;
    }
  }

  // Reads a file:// URL (or a path) at once: a yielded download is done by the next frame.
  public class WWW {
    private readonly byte[] bytes;

    public WWW(string url) {
      try {
        bytes = File.ReadAllBytes(new Uri(url).LocalPath);
      } catch (Exception e) {
        Debug.Log("[www] " + url + ": " + e.Message);
      }
    }

    public Texture2D texture {
      get {
        if (bytes == null) {
          return null;
        }
        Texture2D t = new Texture2D(0, 0, TextureFormat.RGB24, false);
        t.LoadImage(bytes);
        return t;
      }
    }
  }

  public class WaitForSeconds {
    public readonly float Seconds;

    public WaitForSeconds(float seconds) {
      Seconds = seconds;
    }
  }

  public class WaitForEndOfFrame {
  }

  public class ExecuteInEditMode : Attribute {
  }

  public class CreateAssetMenu : Attribute {
    public string fileName { get; set; }
    public string menuName { get; set; }
    public int order { get; set; }
  }

  public class HideInInspector : Attribute {
  }

  public class Space : Attribute {
    public Space(float height) {
    }
  }

  public class AddComponentMenu : Attribute {
    public AddComponentMenu(string menuName) {
    }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  public class RequireComponent : Attribute {
    public readonly Type type;

    public RequireComponent(Type type) {
      this.type = type;
    }
  }
}
