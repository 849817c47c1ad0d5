/*************************************************
 * The road's five lanes, Left to Right
 * ***********************************************/

public sealed class Lane {

  /// <summary>
  /// Pos is the x of the lane centre; lanes sit 2 units apart, from -4 to 4.
  /// </summary>
  public static readonly Lane Left = new Lane(0, "Left", -4.0f);
  public static readonly Lane MiddleLeft = new Lane(1, "MiddleLeft", -2.0f);
  public static readonly Lane Middle = new Lane(2, "Middle", 0.0f);
  public static readonly Lane MiddleRight = new Lane(3, "MiddleRight", 2.0f);
  public static readonly Lane Right = new Lane(4, "Right", 4.0f);

  /// <summary>
  /// Array order must match each lane's index, which Neighbour uses to step.
  /// </summary>
  private static readonly Lane[] lanes = { Left, MiddleLeft, Middle, MiddleRight, Right };

  private readonly int index;
  private readonly string name;
  private readonly float pos;

  /// <summary>
  /// Private, so only these five instances exist, and lanes compare by reference, as laneAt's !=
  /// does.
  /// </summary>
  private Lane(int index, string name, float pos) {
    this.index = index;
    this.name = name;
    this.pos = pos;
  }

  public float Pos {
    get { return pos; }
  }

  // The lane beside this one on that side; at the edge it stays.
  public Lane Neighbour(InputAction side) {
    // The left side of Left gives index -1, which is out of range, so Left itself is returned.
    int i = (side == InputAction.Left) ? index - 1 : index + 1;
    return (i >= 0 && i < lanes.Length) ? lanes[i] : this;
  }

  public static Lane GetRandom() {
    // Unity's integer Range excludes its upper bound, so indexes 0 to 4 are picked with equal
    // odds.
    return lanes[UnityEngine.Random.Range(0, lanes.Length)];
  }

  public override string ToString() {
    return name;
  }
}
