/// <summary>
/// Optionally switches the cross-promotion icon, then shows the promotion.
/// </summary>
public static class AdsManager {

  public static void ShowPromotion(bool change) {
    if (change) {
      CrossPromotion.Instance.ChangeCrossPromotion();
    }
    CrossPromotion.Instance.ShowCrossPromotion();
  }
}
