// Stand-in for NGUI: popup list, event delegates, localization and widgets; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
  public delegate void Callback();

  private Callback mCallback;

  public static void Add(List<EventDelegate> list, Callback callback) {
    if (list != null && callback != null) list.Add(new EventDelegate { mCallback = callback });
  }

  public static void Execute(List<EventDelegate> list) {
    if (list == null) return;
    foreach (EventDelegate del in list.ToArray()) del.mCallback();
  }
}

public class UIPopupList : MonoBehaviour {
  public static UIPopupList current;

  public List<EventDelegate> onChange = new List<EventDelegate>();
  public List<string> items = new List<string>();

  private string mSelected;

  public string value {
    get { return mSelected; }
    set {
      if (mSelected == value) return;
      mSelected = value;
      current = this;
      EventDelegate.Execute(onChange);
    }
  }

  public void Clear() => items.Clear();
}

public static class Localization {
  private static string[] mLanguages;
  private static string mLanguage;

  public static string[] knownLanguages {
    get {
      TextAsset asset = mLanguages == null ? Resources.Load("Localization") as TextAsset : null;
      if (asset != null && asset.text != null) {
        string[] columns = asset.text.Split('\n')[0].Trim().Split(',');
        mLanguages = new string[columns.Length - 1];
        for (int i = 1; i < columns.Length; i++) mLanguages[i - 1] = columns[i].Trim().Trim('"');
      }
      return mLanguages;
    }
  }

  public static string language {
    get {
      if (mLanguage == null && knownLanguages != null && mLanguages.Length > 0) mLanguage = mLanguages[0];
      return mLanguage;
    }
    set { if (knownLanguages != null && Array.IndexOf(mLanguages, value) >= 0) mLanguage = value; }
  }
}

public class UISprite : MonoBehaviour { }

public class UITexture : MonoBehaviour {
  public Texture mainTexture;
}
