// Stand-in for the Android native plug-in's Google Play Games: sign-in, leaderboards, achievements.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }
public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { GLOBAL }

public class GooglePlayConnectionResult { public bool IsSuccess; }
public class GPScore { public long score; }
public class GP_LeaderboardResult { public bool isSuccess; public GPLeaderBoard Leaderboard; }

public class GPLeaderBoard {
  internal GPScore score;
  public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) => score;
}

public class GooglePlayConnection {
  public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
  public static Action ActionPlayerDisconnected = delegate { };
  public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

  private static GooglePlayConnection _instance;
  public static GooglePlayConnection Instance {
    get { if (_instance == null) _instance = new GooglePlayConnection(); return _instance; }
  }

  /// <summary>
  /// Sign-in here always succeeds at once, with no account or network, and the result callback runs
  /// before Connect returns.
  /// </summary>
  public void Connect() {
    Debug.Log("[games] connect");
    state = GPConnectionState.STATE_CONNECTED;
    ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
  }

  // Host side: the user signs out.
  public void Disconnect() {
    Debug.Log("[games] signed out");
    state = GPConnectionState.STATE_DISCONNECTED;
    ActionPlayerDisconnected();
  }
}

public class GooglePlayManager {
  public static Action<GP_LeaderboardResult> ActionScoresListLoaded = delegate { };

  private static GooglePlayManager _instance;
  public static GooglePlayManager Instance {
    get { if (_instance == null) _instance = new GooglePlayManager(); return _instance; }
  }

  public Dictionary<string, long> Scores = new Dictionary<string, long>();
  public List<string> Achievements = new List<string>();

  /// <summary>
  /// Span, collection and max are ignored, and isSuccess is always true. The board's score is null
  /// when no score was submitted for the id.
  /// </summary>
  public void LoadPlayerCenteredScores(string id, GPBoardTimeSpan span, GPCollectionType collection, int max) {
    Debug.Log("[games] load score '" + id + "'");
    GPScore score = Scores.TryGetValue(id, out long best) ? new GPScore { score = best } : null;
    ActionScoresListLoaded(new GP_LeaderboardResult { isSuccess = true, Leaderboard = new GPLeaderBoard { score = score } });
  }

  public void SubmitScoreById(string id, long score) {
    Debug.Log("[games] submit score '" + id + "' " + score);
    if (!Scores.TryGetValue(id, out long best) || score > best) Scores[id] = score;
  }

  public void ShowLeaderBoardById(string id) => Debug.Log("[games] show leaderboard '" + id + "'");

  public void ShowLeaderBoardsUI() => Debug.Log("[games] show leaderboards");

  public void UnlockAchievement(string id) {
    Debug.Log("[games] unlock achievement '" + id + "'");
    if (!Achievements.Contains(id)) Achievements.Add(id);
  }
}
