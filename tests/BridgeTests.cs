using System.Collections.Generic;
using AlleTro;
using Heyzap;
using Xunit;

public class BridgeTests : SceneTest {

  [Fact]
  public void PurchaseAnswersUnpaidAndConsumeNeedsOwnership() {
    List<string> answers = new List<string>();
    Bridge.OnTransactionComplete = (id, sku, state, ok) => answers.Add(sku + " " + state + " " + ok);
    Bridge.OnProductConsumed = (ok, sku, state) => answers.Add(sku + " " + state + " " + ok);
    Bridge.addEventListener(Bridge.ProductPurchased);
    Bridge.addEventListener(Bridge.ProductConsumed);

    Bridge.buyProduct("csr.player02");
    Bridge.Consume("csr.player02");
    AndroidInAppPurchaseManager.Instance.Inventory.AddPurchase("csr.noads");
    Bridge.Consume("csr.noads");

    Assert.Equal(new[] {
      "csr.player02 BILLING_RESPONSE_RESULT_USER_CANCELED False",
      "csr.player02 BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED False",
      "csr.noads  True" }, answers);
    Assert.False(Bridge.IsProductPurchased("csr.noads"));
  }

  [Fact]
  public void ProductByIdOnlyOnceRetrieved() {
    Bridge.addProduct("csr.unlockall");
    Assert.Null(Bridge.GetProductById("csr.unlockall"));
    Bridge.RetrieveProducDetails();

    Assert.Equal("csr.unlockall", Bridge.GetProductById("csr.unlockall").SKU);
    Assert.Null(Bridge.GetProductById("csr.unknown"));
  }

  [Fact]
  public void PackageCheckAnswersThroughOnPackageInstalled() {
    List<string> answers = new List<string>();
    Bridge.OnPackageInstalled = (package, installed) => answers.Add(package + " " + installed);
    Bridge.addEventListener(Bridge.PackageInstalled);
    AndroidNativeUtility.Instance.InstalledPackages.Add("com.other.game");

    Bridge.CheckIsPackageInstalled("com.other.game");
    Bridge.CheckIsPackageInstalled("com.missing.game");

    Assert.Equal(new[] { "com.other.game True", "com.missing.game False" }, answers);
  }

  [Fact]
  public void AdShowsOnlyAfterItWasFetched() {
    List<string> states = new List<string>();
    Bridge.InterstitialAdDisplayListenerDelegate += (state, tag) => states.Add(state);
    Bridge.setDisplayListenerHeyzapAds(Bridge.InterstitialAdDisplayListenerHeyzap);

    Bridge.showHZInterstitialAd("menu");
    Bridge.fetchHZInterstitialAd("menu");
    Bridge.showHZInterstitialAd("menu");

    Assert.Equal(new[] { "failed", "available", "show", "hide" }, states);
    Bridge.fetchHZIncentivizedAd("saveme");
    Assert.True(Bridge.isAvailableHZIncentivizedAd("saveme"));
  }

  [Fact]
  public void MoreAppsFailsWithoutAStore() {
    bool failed = false;
    Bridge.OnShowMoreAppFailed = () => failed = true;
    Bridge.showMoreApps();
    Assert.True(failed);
  }

  [Fact]
  public void DialogAndMessageCompleteWhenAnswered() {
    List<string> answers = new List<string>();
    Dialog.Create("Rate", "Rate us?", "Yes", "No").OnComplete += result => answers.Add("dialog " + result);
    Message.Create("Info", "Saved").OnComplete += () => answers.Add("message");
    Assert.Empty(answers);

    AndroidDialog.Answer(AndroidDialogResult.NO);
    AndroidMessage.Dismiss();

    Assert.Equal(new[] { "dialog False", "message" }, answers);
  }
}
