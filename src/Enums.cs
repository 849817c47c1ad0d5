/// <summary>
/// Small value sets the game passes around; several hold one member.
/// </summary>
public enum GameDirection { Forward, Backward, Static }

public enum GameEnvironment { Land, Air }

public enum GameShots { On, Off }

/// <summary>
/// Also names the side for Lane.Neighbour.
/// </summary>
public enum InputAction { Left, Right }

public enum PoolObjType { Opponent, Turbo, Checkpoint }

public enum GameDaytime { Day }

public enum GameCategory { Cars }

public enum GameAnimation { None }

public enum ThemeId { Default }
