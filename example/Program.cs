/*
 * Drives the game from standard input. It attaches console printers to the game's events, builds
 * the scene, runs one engine frame, and then reads one command per line until input ends or the
 * engine reports quit. A "wait" line with a number runs the engine for that many seconds. Any
 * other known word raises one game event or engine call through command, followed by a single
 * frame so its effects show. The shown set is shared by the spawn and release printers, so a
 * pooled object is announced once each time it is spawned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The host: loads the scene, runs its frames and raises the user's actions, one command a line.
public static class Program {

  /// <summary>
  /// Built by Main through Scene.Load; command, nearest and the spawn printer all read it.
  /// </summary>
  private static Scene scene;
  /// <summary>
  /// Pooled objects already printed as spawned. An object leaves the set on release, so when the
  /// pool reuses it, it is printed again.
  /// </summary>
  private static HashSet<PoolObj> shown = new HashSet<PoolObj>();

  public static void Main() {
    // Invariant culture for this thread and for new ones, so printed numbers such as "z 12.5" use
    // a dot whatever the machine's locale.
    CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    // Printers are attached before any frame runs, so an event raised in the first frame already
    // has one.
    printEvents();
    scene = Scene.Load();
    Engine.Frame();
    string line;
    // The loop ends when ReadLine returns null at the end of input, or once the engine has quit.
    while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
      // At most two parts: the command word, and the rest of the line as one argument, so an
      // argument may contain spaces.
      string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) {
        continue;
      }
      // A command with no argument gets the empty string, so a bare "lane" changes to the right.
      string arg = words.Length > 1 ? words[1] : "";
      try {
        // A "wait" whose number does not parse falls through to command, which has no "wait" case,
        // so it prints unknown command.
        if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
          Engine.Run(seconds);
        } else if (command(words[0], arg)) {
          // Each accepted command is followed by exactly one frame.
          Engine.Frame();
        } else {
          Console.WriteLine("unknown command: " + line);
        }
      } catch (Exception e) {
        // An exception from a handler or an engine call is printed to standard error, and the loop
        // goes on with the next line.
        Console.Error.WriteLine(e);
      }
    }
  }

  /// <summary>
  /// Maps a command word to one event or engine call and returns true when it acted. It returns
  /// false for an unknown word or a step name that does not parse, and Main then reports an unknown
  /// command.
  /// </summary>
  private static bool command(string name, string arg) {
    switch (name) {
      case "left": EventManager.OnSelectionInputKey(InputAction.Left); break;
      case "right": EventManager.OnSelectionInputKey(InputAction.Right); break;
      case "play": EventManager.OnClickToPlay(); break;
      // Any argument other than "left", including none, moves to the right.
      case "lane": EventManager.OnPlayerChangeLane(arg == "left" ? InputAction.Left : InputAction.Right); break;
      case "pause": EventManager.OnPause(); break;
      case "resume": EventManager.OnResume(); break;
      case "checkpoint": EventManager.OnCheckpointCrossing(); break;
      // Acts on the spawned object of that type nearest to the car along z, or prints that none is
      // spawned.
      case "turbo": nearest(PoolObjType.Turbo, obj => EventManager.OnTakeTurbo(obj)); break;
      case "explode": nearest(PoolObjType.Opponent, obj => EventManager.OnOpponentExplosion(obj.transform)); break;
      case "shot": EventManager.OnShotHitPlayer(); break;
      case "dead": EventManager.OnRaceDead(); break;
      case "saveme": EventManager.OnSaveMe(); break;
      case "timeout": EventManager.OnRaceTimeOut(); break;
      case "abort": EventManager.OnAbortRaceTimeOut(); break;
      case "tutorial": EventManager.OnStartTutorial(); break;
      case "step":
        // Parsing ignores case. IsDefined rejects numeric text such as "9", which Enum.TryParse
        // would accept as a value outside TutorialStep.
        if (!Enum.TryParse(arg, true, out Tutorial.TutorialStep step) || !Enum.IsDefined(step)) {
          return false;
        }
        EventManager.OnStartTutorialStep(step);
        break;
      case "endtutorial": EventManager.OnEndTutorial(); break;
      case "end": EventManager.OnEndRace(); break;
      case "gamecenter": EventManager.OnInitGameCenter(); break;
      case "signout": GooglePlayConnection.Instance.Disconnect(); break;
      // The argument is set verbatim as the popup's value; nothing here checks it against known
      // languages.
      case "language": scene.Languages.value = arg; break;
      // The Android back button reaches Unity as KeyCode.Escape.
      case "back": Engine.ReleaseKey(KeyCode.Escape); break;
      case "yes": AndroidDialog.Answer(AndroidDialogResult.YES); break;
      case "no": AndroidDialog.Answer(AndroidDialogResult.NO); break;
      // Simulates the app going to the background; "foreground" below sends the matching false.
      case "background": Engine.SendApplicationPause(true); break;
      case "foreground": Engine.SendApplicationPause(false); break;
      // Only prints and raises no event, but Main still runs a frame afterwards.
      case "state": printState(); break;
      case "quit": Application.Quit(); break;
      default: return false;
    }
    return true;
  }

  /// <summary>
  /// Spawned sorts by distance to the car, so index 0 is the nearest. With none active it prints,
  /// for example, "no turbo spawned".
  /// </summary>
  private static void nearest(PoolObjType type, Action<GameObject> action) {
    List<PoolObj> spawned = scene.Spawned(type);
    if (spawned.Count > 0) {
      action(spawned[0].Obj);
    } else {
      Console.WriteLine("no " + type.ToString().ToLower() + " spawned");
    }
  }

  private static void printEvents() {
    // Car indexes in the events are zero-based and are printed one-based: Player 0 prints as "car
    // 1".
    EventManager.FocusPlayer += (s, e) => Console.WriteLine("focus car " + (e.Player + 1));
    EventManager.UnlockPlayer += (s, e) => Console.WriteLine("unlock car " + (e.Player + 1));
    EventManager.UnlockAll += (s, e) => Console.WriteLine("unlock all");
    EventManager.UpdateUIHighscore += (s, e) => Console.WriteLine("highscore " + Database.LoadHighscore());
    EventManager.StartRace += (s, e) => Console.WriteLine("race start: car " + (e.SelectedPlayer + 1) + ", speed " + e.SpeedPlayer + ", traffic " + e.SpeedTraffic);
    EventManager.EndRace += (s, e) => Console.WriteLine("race end");
    // The spawn events carry no object, so each printer scans the pool and prints every active
    // object of its type not yet in shown.
    EventManager.SpawnOpponent += (s, e) => printSpawn(PoolObjType.Opponent);
    EventManager.SpawnItem += (s, e) => printSpawn(PoolObjType.Turbo);
    EventManager.SpawnCheckpoint += (s, e) => printSpawn(PoolObjType.Checkpoint);
    EventManager.ReleaseObj += (s, e) => {
      // Removed before printing so that the object is announced again when it is next spawned.
      shown.Remove(e.Obj);
      Console.WriteLine("release " + e.Obj.Type.ToString().ToLower() + " z " + e.Obj.Obj.transform.position.z.ToString("F1"));
    };
  }

  private static void printSpawn(PoolObjType type) {
    foreach (PoolObj p in scene.Spawned(type)) {
      if (shown.Add(p)) {
        Vector3 pos = p.Obj.transform.position;
        Console.WriteLine("spawn " + type.ToString().ToLower() + " lane " + laneAt(pos.x) + " z " + pos.z.ToString("F1"));
      }
    }
  }

  /// <summary>
  /// Walks right from Left while the lane's centre is left of x, and stops at Right because Right's
  /// neighbour is itself. The result is the first lane whose centre is at or right of x. For x =
  /// 1.0 the walk passes Left (-4), MiddleLeft (-2) and Middle (0), then stops at MiddleRight (2).
  /// </summary>
  private static Lane laneAt(float x) {
    Lane lane = Lane.Left;
    while (lane.Pos < x && lane.Neighbour(InputAction.Right) != lane) {
      lane = lane.Neighbour(InputAction.Right);
    }
    return lane;
  }

  private static void printState() {
    // Null before any race has started; the car's position and lane are then left out of the line.
    Player car = GameplayData.Player;
    Console.WriteLine("playing " + GameplayData.Playing + ", pause " + GameplayData.Pause
      + (car != null ? ", car " + car.transform.position + " lane " + car.NewLane : "")
      + ", language " + Localization.language
      + ", cross-promotion " + crossPromotionShown());
  }

  /// <summary>
  /// Returns "hidden" when the promotion sprite is disabled. Otherwise it returns the one-based
  /// index of the first enabled texture, so when none is enabled, FindIndex gives -1 and the result
  /// reads "icon 0".
  /// </summary>
  private static string crossPromotionShown() {
    if (!scene.CrossPromotion.crossPromotion.enabled) {
      return "hidden";
    }
    int i = scene.CrossPromotion.crossPromotionTextures.FindIndex(t => t.enabled);
    return "icon " + (i + 1);
  }
}
