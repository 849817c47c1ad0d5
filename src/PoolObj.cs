/*
 * Pairs a GameObject with its pool type; active means spawned.
 */
using UnityEngine;

public class PoolObj {

  public GameObject Obj;
  public PoolObjType Type;

  public PoolObj(GameObject obj, PoolObjType type) {
    Obj = obj;
    Type = type;
  }
}
