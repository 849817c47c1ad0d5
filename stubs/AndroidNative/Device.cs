// Stand-in for the Android native plug-in's device services: packages, notifications, popups, sharing.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult { YES, NO }

public class AN_PackageCheckResult { public string packageName; public bool IsSucceeded; }
public class AN_Notification { public string Title, Message; public int Seconds; }

public class AndroidNativeUtility {
  public static Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };

  private static AndroidNativeUtility _instance;
  public static AndroidNativeUtility Instance {
    get { if (_instance == null) _instance = new AndroidNativeUtility(); return _instance; }
  }

  public List<string> InstalledPackages = new List<string>();

  /// <summary>
  /// Looks only in the InstalledPackages list, not on the device, and raises OnPackageCheckResult
  /// before returning.
  /// </summary>
  public void CheckIsPackageInstalled(string id) {
    bool installed = InstalledPackages.Contains(id);
    Debug.Log("[package] check " + id + ": " + (installed ? "installed" : "not installed"));
    OnPackageCheckResult(new AN_PackageCheckResult { packageName = id, IsSucceeded = installed });
  }
}

public class AndroidNotificationManager {
  private static AndroidNotificationManager _instance;
  public static AndroidNotificationManager Instance {
    get { if (_instance == null) _instance = new AndroidNotificationManager(); return _instance; }
  }

  public List<AN_Notification> Scheduled = new List<AN_Notification>();

  /// <summary>
  /// Nothing is posted to the device. The notification is only recorded in Scheduled.
  /// </summary>
  public void ScheduleLocalNotification(string title, string message, int seconds) {
    Debug.Log("[notification] schedule '" + title + "' '" + message + "' in " + seconds + " s");
    Scheduled.Add(new AN_Notification { Title = title, Message = message, Seconds = seconds });
  }

  public void CancelAllLocalNotifications() {
    Debug.Log("[notification] cancel all");
    Scheduled.Clear();
  }
}

public class AndroidMessage {
  private static Queue<AndroidMessage> _open;
  public Action OnComplete = delegate { };

  public static AndroidMessage Create(string title, string message) => Create(title, message, "Ok");

  /// <summary>
  /// No popup appears. OnComplete fires only when the host calls Dismiss, in the order the messages
  /// were created.
  /// </summary>
  public static AndroidMessage Create(string title, string message, string ok) {
    Debug.Log("[message] " + title + ": " + message + " [" + ok + "]");
    AndroidMessage popup = new AndroidMessage();
    (_open ?? (_open = new Queue<AndroidMessage>())).Enqueue(popup);
    return popup;
  }

  // Host side: the user dismisses the oldest open message.
  public static bool Dismiss() {
    if (_open == null || _open.Count == 0) return false;
    _open.Dequeue().OnComplete?.Invoke();
    return true;
  }
}

public class AndroidDialog {
  private static Queue<AndroidDialog> _open;
  public Action<AndroidDialogResult> ActionComplete = delegate { };

  public static AndroidDialog Create(string title, string message, string yes, string no) {
    Debug.Log("[dialog] " + title + ": " + message + " [" + yes + "/" + no + "]");
    AndroidDialog popup = new AndroidDialog();
    (_open ?? (_open = new Queue<AndroidDialog>())).Enqueue(popup);
    return popup;
  }

  // Host side: the user answers the oldest open dialog.
  public static bool Answer(AndroidDialogResult result) {
    if (_open == null || _open.Count == 0) return false;
    _open.Dequeue().ActionComplete?.Invoke(result);
    return true;
  }
}

public class AndroidSocialGate {
  private static List<string> _sent;
  public static List<string> Sent => _sent ?? (_sent = new List<string>());

  /// <summary>
  /// Nothing is sent, and the caption and texture are ignored. Only one line is kept in Sent.
  /// </summary>
  public static void SendMail(string caption, string message, string subject, string recipients, Texture2D texture) {
    Keep("mail to '" + recipients + "' '" + subject + "' '" + message + "'");
  }

  public static void StartShareIntent(string caption, string message, string packageNamePattern) {
    Keep("share '" + caption + "' '" + message + "'");
  }

  private static void Keep(string what) {
    Debug.Log("[social] " + what);
    Sent.Add(what);
  }
}

public class ImmersiveMode {
  private static ImmersiveMode _instance;
  public static ImmersiveMode instance {
    get { if (_instance == null) _instance = new ImmersiveMode(); return _instance; }
  }

  public bool Enabled;

  public void EnableImmersiveMode() {
    Debug.Log("[immersive] enable");
    Enabled = true;
  }
}
