/*************************************************
 * Tutorial steps (the tutorial's flow raises them)
 * ***********************************************/

public static class Tutorial {

  public enum TutorialStep { Overtake, Right, SlipStream1, SlipStream2, Turbo }
}
