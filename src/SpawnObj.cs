using System;

/*************************************************
 * What the spawn manager spawns, and how often
 * ***********************************************/

[Serializable]
public class SpawnObj {

  public PoolObjType type;
  public int Priority;
  public float distIni = 100.0f; // Meters between spawns at start
  public float distStep = 10.0f; // Meters less after each checkpoint
  public float distMin = 30.0f;

  private float dist;
  private float nextSpawnPos;

  public float Dist {
    get { return dist; }
  }

  public float NextSpawnPos {
    get { return nextSpawnPos; }
  }

  public void Reset() {
    dist = distIni;
    nextSpawnPos = dist;
  }

  public void UpdateDist() {
    dist = Math.Max(dist - distStep, distMin);
  }

  public void UpdateNextSpawn() {
    nextSpawnPos += dist;
  }

  public void UpdateNextSpawn(float pos) {
    nextSpawnPos = pos + dist;
  }

  public void InitAfterIgnore(float pos) {
    UpdateNextSpawn(pos);
  }
}
