// Stand-in for the Unity player loop; its host side (Engine) is for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

  public static class Engine {
    public const float Step = 0.02f;

    private sealed class Routine {
      public MonoBehaviour Owner;
      public IEnumerator Body;
      public object Wait;
      public float Until;
    }

    private sealed class Invocation {
      public MonoBehaviour Owner;
      public string Method;
      public float Due;
    }

    private static List<GameObject> objects = new List<GameObject>();
    private static List<Routine> routines = new List<Routine>();
    private static List<Invocation> invocations = new List<Invocation>();
    private static long frames;
    private static KeyCode? releasedKey;
    private static KeyCode? pendingKey;

    public static float Now {
      get { return (float)(frames * (double)Step); }
    }

    public static bool HasQuit { get; internal set; }

    internal static void Register(GameObject obj) {
      objects.Add(obj);
    }

    // Runs one frame: Start, FixedUpdate, Update, due Invokes and coroutines, then the end of the frame.
    public static void Frame() {
      releasedKey = pendingKey;
      pendingKey = null;
      foreach (Behaviour b in Live()) {
        if (!b.started) {
          b.started = true;
          b.SendMessage("Start");
        }
      }
      foreach (Behaviour b in Live()) {
        b.SendMessage("FixedUpdate");
      }
      foreach (Behaviour b in Live()) {
        b.SendMessage("Update");
      }
      foreach (Invocation i in invocations.ToArray()) {
        if (Now >= i.Due - Step / 2) {
          invocations.Remove(i);
          i.Owner.SendMessage(i.Method);
        }
      }
      Resume(r => !(r.Wait is WaitForEndOfFrame) && Now >= r.Until - Step / 2);
      Resume(r => r.Wait is WaitForEndOfFrame);
      releasedKey = null;
      frames++;
    }

    public static void Run(float seconds) {
      for (int n = (int)Math.Round(seconds / Step); n > 0 && !HasQuit; n--) {
        Frame();
      }
    }

    // The key is released during the next frame.
    public static void ReleaseKey(KeyCode key) {
      pendingKey = key;
    }

    public static void SendApplicationPause(bool paused) {
      foreach (Behaviour b in Live()) {
        b.SendMessage("OnApplicationPause", paused);
      }
    }

    // Forgets every object, coroutine and invoke; time starts again and PlayerPrefs are read anew.
    public static void Reset() {
      objects.Clear();
      routines.Clear();
      invocations.Clear();
      frames = 0;
      releasedKey = pendingKey = null;
      HasQuit = false;
      PlayerPrefs.Forget();
    }

    internal static bool IsReleased(KeyCode key) {
      return releasedKey == key;
    }

    internal static void Quit() {
      foreach (Behaviour b in Live()) {
        b.SendMessage("OnApplicationQuit");
      }
      HasQuit = true;
    }

    internal static void Invoke(MonoBehaviour owner, string method, float delay) {
      invocations.Add(new Invocation { Owner = owner, Method = method, Due = Now + delay });
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
      Routine r = new Routine { Owner = owner, Body = body };
      if (Advance(r)) {
        routines.Add(r);
      }
    }

    internal static void Call(Action action) {
      try {
        action();
      } catch (TargetInvocationException e) {
        Console.Error.WriteLine(e.InnerException);
      } catch (Exception e) {
        Console.Error.WriteLine(e);
      }
    }

    private static List<Behaviour> Live() {
      List<Behaviour> live = new List<Behaviour>();
      foreach (GameObject obj in objects.ToArray()) {
        if (obj.activeSelf) {
          foreach (Component c in obj.Components) {
            if (c is Behaviour b && b.enabled) {
              live.Add(b);
            }
          }
        }
      }
      return live;
    }

    private static void Resume(Predicate<Routine> due) {
      foreach (Routine r in routines.ToArray()) {
        // Coroutines of an inactive object are only skipped and go on when it is active again,
        // whereas Unity stops them when the object is deactivated.
        if (r.Owner.gameObject.activeSelf && due(r)) {
          if (!Advance(r)) {
            routines.Remove(r);
          }
        }
      }
    }

    // Runs the coroutine to its next yield; false when it has ended.
    private static bool Advance(Routine r) {
      bool more = false;
      Call(() => more = r.Body.MoveNext());
      if (more) {
        r.Wait = r.Body.Current;
        // Any other yielded value, such as a nested IEnumerator, resumes after one Step, whereas
        // Unity would first run the nested routine to its end. WaitForEndOfFrame ignores Until and
        // resumes in this frame's last pass.
        r.Until = r.Wait is WaitForSeconds w ? Now + w.Seconds : Now + Step;
      }
      return more;
    }
  }
}
