/*
 * Routes game calls to Android plugins for Google Play sign-in and leaderboards, in-app billing,
 * local notifications and native messages, and to the Heyzap and Chartboost ad libraries, all
 * through static members. addEventListener takes one of the string ids below and attaches a static
 * *Delegate handler to the matching plugin event. That handler turns the plugin's result object
 * into plain values and invokes a public static Action such as OnTransactionComplete. Game code
 * subscribes to those Actions and adds the matching id before the request whose result it wants.
 * The billing-setup and product-retrieval handlers detach after one result, so their ids must be
 * re-added for each request.
 */
using UnityEngine;
using System;
using Heyzap;

namespace AlleTro{
	/**
	 * UnityPlugins使用封装类, 用于与android和ios交互
	 **/
	public class Bridge:MonoBehaviour
	{
		/// <summary>
		/// Event ids for addEventListener and removeEventListener. Only
		/// GameCenterPlayerAuthenticated, GameCenterLeaderboardScoreLoaded, PlayerDisconnected,
		/// PackageInstalled and the four ON_* billing ids are acted on there. Any other id,
		/// including the application lifecycle ids here, reaches the default case and changes
		/// nothing.
		/// </summary>
		public const string ApplicationDidBecomeActive = "APPLICATION_DID_BECOME_ACTIVE";
		public const string ApplicationDidEnterBackground = "APPLICATION_DID_ENTER_BACKGROUND";
		public const string ApplicationWillResignActive = "APPLICATION_WILL_RESIGN_ACTIVE";
		public const string PlayerDisconnected = "PLAYER_DISCONNECTED";
		public const string PackageInstalled = "PACKAGE_INSTALLED";
		public const string GameCenterPlayerAuthenticated = "GAME_CENTER_PLAYER_AUTHENTICATED";
		public const string GameCenterLeaderboardScoreLoaded = "GAME_CENTER_LEADERBOARD_SCORE_LOADED";
		public const string DeviceTokenRecieved = "DEVICE_TOKEN_RECEIVED";
		public const string RemoteNotificationReceived = "REMOTE_NOTIFICATION_RECEIVED";
		public const string Purchased = "Purchased"; 
		public const string Deferred = "Deferred";
		public const string Failed = "Failed";
		public const string Restored = "Restored";
		public const string SKErrorUnknown = "SKErrorUnknown";
		public const string SKErrorClientInvalid = "SKErrorClientInvalid";
		public const string SKErrorPaymentInvalid = "SKErrorPaymentInvalid";
		public const string SKErrorStoreProductNotAvailable = "SKErrorStoreProductNotAvailable";
		public const string SKErrorPaymentNotAllowed = "SKErrorPaymentNotAllowed";
		public const string SKErrorPaymentCancelled = "SKErrorPaymentCancelled";
		public const string BillingSetupFinished = "ON_BILLING_SETUP_FINISHED";
		public const string RetrieveProductFinished = "ON_RETRIEVE_PRODUC_FINISHED";
		public const string ProductConsumed = "ON_PRODUCT_CONSUMED";
		public const string ProductPurchased = "ON_PRODUCT_PURCHASED";
		/// <summary>
		/// State strings that OnTransactionCompleteDelegate and OnProductConsumedDelegate pass on,
		/// one for each listed BillingResponseCodes value; a response code not in their switches
		/// yields an empty string instead.
		/// </summary>
		public const string BillingResponseResultUserCanceled	= "BILLING_RESPONSE_RESULT_USER_CANCELED";
		public const string BillingHelperUserCancelled	= "BILLINGHELPERR_USER_CANCELLED";
		public const string BillingResponseResultBillingUnavailable	= "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE";
		public const string BillingResponseResultItemAlreadyOwned		= "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED";
		public const string BillingResponseResultItemUnavailable		= "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE";
		public const string BillingResponseResultDeveloperError		= "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR";
		public const string BillingResponseResultError					= "BILLING_RESPONSE_RESULT_ERROR";
		public const string BillingResponseResultItemNotOwned			= "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED";
		/// <summary>
		/// Flags for startHeyzapAds: FlagDisableAutomaticFetching passes 1 and FlagNoOptions passes
		/// 0 as the second argument of HeyzapAds.start.
		/// </summary>
		public const string FlagDisableAutomaticFetching = "FLAG_DISABLE_AUTOMATIC_FETCHING";
		public const string FlagNoOptions = "FLAG_NO_OPTIONS";
		/// <summary>
		/// Tags for setDisplayListenerHeyzapAds, each choosing which ad type gets its forwarding
		/// listener.
		/// </summary>
		public const string InterstitialAdDisplayListenerHeyzap = "InterstitialAdDisplayListener";
		public const string VideoAdDisplayListenerHeyzap = "VideoAdDisplayListener";
		public const string IncentivizedAdDisplayListenerHeyzap = "IncentivizedAdDisplayListener";

		/**
		 *  Callbacks
		 */
		public static Action<string, string, string, bool> OnTransactionComplete = delegate(string a, string b, string c, bool d)                     { };	
		/// <summary>
		/// Every callback and event in this block starts as an empty delegate, so the handlers
		/// below can invoke it without a null check even when the game has subscribed nothing.
		/// Assigning null to one of the public Action fields from outside would make the next
		/// invocation throw NullReferenceException.
		/// </summary>
		public static Action<bool>                         OnStoreKitInitComplete = delegate(bool a)                                                  { };
		public static Action<bool>                         OnRestoreComplete = delegate(bool a)                                                       { };
		public static Action<bool>                         OnGameCenterAuth = delegate(bool a)                                                        { };
		/// <summary>
		/// OnScoreLoaded gets the request's success flag and the player's all-time global score
		/// converted to int, or 0 when no score could be read.
		/// </summary>
		public static Action<bool, int>                    OnScoreLoaded = delegate(bool a, int b)                                                    { };
		public static Action                               OnApplicationDidBecomeActive = delegate()                                                  { };
		public static Action                               OnApplicationDidEnterBackground = delegate()                                               { };
		public static Action                               OnApplicationWillResignActive = delegate()                                                 { };
		public static Action                               OnPlayerDisconnected = delegate()                                                          { };

		/// <summary>
		/// OnBillingConnected and OnRetrieveProductFinished carry only the success flag.
		/// OnProductConsumed carries the success flag, the SKU and a state string, in that order.
		/// </summary>
		public static Action<bool> OnBillingConnected = delegate(bool a)                                                            				 { };
		public static Action<bool> OnRetrieveProductFinished = delegate(bool a){ };
		public static Action<bool, string, string> OnProductConsumed = delegate(bool a, string b, string c) { };

		/// <summary>
		/// OnPackageInstalled gets the checked package name and the check result's success flag.
		/// OnShowMoreAppFailed is raised from the listener that showMoreApps installs.
		/// </summary>
		public static Action<string, bool> OnPackageInstalled = delegate(string a, bool b){ };
		public static Action OnProductViewDismissed = delegate(){ };
		public static Action OnShowMoreAppFailed = delegate(){ };
		public static Action<byte[] , string> OnTokenReceived = delegate(byte[] a, string b){ };


		/* playhaven */
		public static event System.Action<int> badgeCountRequestSucceededEventPlayhaven=delegate(int a) { };
		public static event System.Action<string> badgeCountRequestFailedEventPlayhaven=delegate(string a) { };
		public static event System.Action<string, string> contentDismissedEventPlayhaven=delegate(string a, string b) { };
		public static event System.Action<string, string> contentRequestFailedEventPlayhaven=delegate(string a, string b) { };

		/* heyzap */
		public static event System.Action<string, string> InterstitialAdDisplayListenerDelegate=delegate(string a, string b) { };
		/// <summary>
		/// These three events can only be raised inside Bridge. The static *AdDisplayListener
		/// methods at the end forward each Heyzap display callback to them.
		/// </summary>
		public static event System.Action<string, string> VideoAdDisplayListenerDelegate=delegate(string a, string b) { };
		public static event System.Action<string, string> IncentivizedAdDisplayListenerDelegate=delegate(string a, string b) { };

		/**
		 * IAB ios
		 */
		public static void SubscribeInAppPurchases() {

		}

		/**
		 * Add Event Listeners
		 **/
		public static void suscribeToListeners(){

		}
		/* 监听 */
		public static void addEventListener(string id)
		{
				// Each recognised id adds one static handler to one plugin event. Multicast
				// delegates keep duplicates, so calling this twice with the same id makes the game
				// callback fire twice for each result.
				switch (id)
				{
					case GameCenterPlayerAuthenticated: 
						GooglePlayConnection.ActionConnectionResultReceived += OnGameCenterAuthDelegate; 
						break; 
					case GameCenterLeaderboardScoreLoaded: 
						GooglePlayManager.ActionScoresListLoaded += OnScoreLoadedDelegate; 
						break; 
					case PlayerDisconnected: 
						GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnectedDelegate; 
						break; 
					// The handlers for these two ids remove themselves after their first result,
					// so the ids must be added again before each later request whose outcome is
					// wanted.
					case BillingSetupFinished: 
						AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnectedDelegate; 
						break; 
					case RetrieveProductFinished: 
						AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinishedDelegate; 
						break; 
					case ProductConsumed: 
						AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumedDelegate; 
						break; 
					case ProductPurchased: 
						AndroidInAppPurchaseManager.ActionProductPurchased += OnTransactionCompleteDelegate; 
						break; 
					// Package checks pass through checkPackageInstalled, which drops null results
					// before invoking OnPackageInstalled.
					case PackageInstalled: 
						AndroidNativeUtility.OnPackageCheckResult += checkPackageInstalled; 
						break; 
				default:
					break;
				}
		}
		/* 移除事件监听 */
		public static void removeEventListener(string eventID)
		{
			// Mirrors addEventListener. Removing a handler that is not attached leaves the event
			// unchanged, and each call removes only one subscription, so an id added twice needs
			// two removals.
			switch (eventID)
			{
			case GameCenterPlayerAuthenticated: 
				GooglePlayConnection.ActionConnectionResultReceived -= OnGameCenterAuthDelegate; 
				break; 
			case GameCenterLeaderboardScoreLoaded: 
				GooglePlayManager.ActionScoresListLoaded -= OnScoreLoadedDelegate; 
				break; 
			case PlayerDisconnected: 
				GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnectedDelegate; 
				break; 
			case BillingSetupFinished: 
				AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnectedDelegate; 
				break; 
			case RetrieveProductFinished: 
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinishedDelegate; 
				break; 
			case ProductConsumed: 
				AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumedDelegate; 
				break; 
			case ProductPurchased: 
				AndroidInAppPurchaseManager.ActionProductPurchased -= OnTransactionCompleteDelegate; 
				break; 
			case PackageInstalled: 
				AndroidNativeUtility.OnPackageCheckResult -= checkPackageInstalled; 
				break; 
			default:
				break;
			}
		}
		
		/**
		 * 登录
		 **/
		public static void initGameCenterManager()
		{
			// Starts the Google Play sign-in. The outcome reaches OnGameCenterAuth only if
			// GameCenterPlayerAuthenticated has been added first.
			GooglePlayConnection.Instance.Connect();
		}

		/**
		 * 加载商店
		 **/
		public static void loadStore()
		{
			AndroidInAppPurchaseManager.Instance.LoadStore();
		}
		
		/**
		 * 添加商品
		 **/
		public static void addProduct(string packId)
		{
			AndroidInAppPurchaseManager.Instance.AddProduct(packId);
		}
		
		/**
		* 购买商品
		 **/
		public static void buyProduct(string productId)
		{
			// Returns nothing. The purchase result is delivered only as OnTransactionComplete, and
			// only while ProductPurchased is subscribed.
			AndroidInAppPurchaseManager.Instance.Purchase(productId);
		}
		
		/**
		 * 恢复购买
		 **/
		public static void restorePurchases()
		{

		}
		
		/**
		 * (不提倡调用)获得本地语言格式的价格 只是用于检测商品在google play上没有错误 if get "" means error!
		 **/
		[System.Obsolete("This method is obsolete, use GetProductById instead")]
		public static string getProductLocalizedPrice(string productId)
		{
			// Looks the SKU up in the plugin inventory; an unknown id gives an empty string.
			// p.price is a float, so the result is its culture-dependent ToString form, e.g. 0.99f
			// gives "0.99" with no currency symbol.
			GoogleProductTemplate p = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(productId);
			
			if(p != null)
				return p.price.ToString();
			
			return string.Empty;
		}
		
		/**
		 * return null if get error.根据id获得商品
		 **/
		public static ProductTemplate GetProductById(string productId)
		{
			// A null lookup skips Cast, which would dereference its argument. Otherwise the caller
			// gets a new ProductTemplate holding copies of the plugin's fields.
			GoogleProductTemplate template = AndroidInAppPurchaseManager.Instance.Inventory.GetProductDetails(productId);
			ProductTemplate p = template != null ? ProductTemplate.Cast(template) : null;
			
			if(p != null){
				return p;
			}
			
			return null;
		}
		
		/**
		 * 刷新商品信息
		 **/
		public static void RetrieveProducDetails()
		{
			// Add RetrieveProductFinished again before each call if the outcome is wanted, because
			// its handler detaches after one result.
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
		}

		/**
		 * 如果购买了商品,才有效
		 **/
		public static bool IsProductPurchased(string packId)
		{
			return AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(packId);
		}

		/**
		 * 消耗
		 **/
		public static void Consume(string packId)
		{
			// The consume outcome arrives as OnProductConsumed while ProductConsumed is
			// subscribed.
			AndroidInAppPurchaseManager.Instance.Consume(packId);
		}

		/**
		 * 检查（参数）是否安装
		 **/
		public static void CheckIsPackageInstalled(string packageId)
		{
			// No value is returned. The answer reaches OnPackageInstalled through
			// checkPackageInstalled once PackageInstalled has been added.
			AndroidNativeUtility.Instance.CheckIsPackageInstalled(packageId);
		}
		
		/**
		 * 请求通知权限
		 **/
		public static void RequestNotificationPermissions()
		{
		}

		/**
		 * 取消所有本地通知
		 **/
		public static void CancelAllLocalNotifications()
		{
			AndroidNotificationManager.Instance.CancelAllLocalNotifications();
		}
		
		public static void ApplicationIconBadgeNumber(int badges){
		}
		
		/**
		 * 发送本地通知
		 **/
		public static void ScheduleNotification (int time, string message, bool sound, int badges)
		{
			// Only message and time reach the Android scheduler. The title always comes from
			// AppEventHandlerData.Instance.gameName, and the sound and badges arguments are not
			// passed on.
			AndroidNotificationManager.Instance.ScheduleLocalNotification(AppEventHandlerData.Instance.gameName, message, time);
		}
		
		/**
		 * 向APNS注册推送,仅限ios
		 **/
		public static void RegisterForRemoteNotifications ()
		{
		}
		
		/**
		 * 显示提示信息
		 **/
		public static void showMessage(string title, string message)
		{
			// Unlike Message.Create, this keeps no handle to the native message, so the caller
			// cannot learn when it is closed.
			AndroidMessage.Create(title, message);
		}

		/**
		 * 加载玩家分数
		 **/
		public static void loadCurrentPlayerScore(string leaderboardId) {
			// Uses the same time span and collection that OnScoreLoadedDelegate reads back from
			// the loaded board, so changing one of them means changing both.
			GooglePlayManager.Instance.LoadPlayerCenteredScores(leaderboardId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
		}
		
		/**
		 * 分享分数
		 **/
		public static void reportScore(long score, string leaderboardId) {
			// The argument order flips here: the plugin takes the board id first, then the score.
			GooglePlayManager.Instance.SubmitScoreById(leaderboardId, score);

		}
		
		/**
		 * 显示当前排行版
		 **/
		public static void showLeaderboard(string leaderboardId) {
			GooglePlayManager.Instance.ShowLeaderBoardById(leaderboardId);
		}
		
		/**
		 * 显示排行版枚举
		 **/
		public static void showLeaderboards() {
			GooglePlayManager.Instance.ShowLeaderBoardsUI();
		}
		
		/**
		 * 通过默认浏览器打开链接
		 **/
		public static void openUrl(string url)
		{
			Application.OpenURL(url);
		}
		
		/**
		 * 发送邮件
		 **/
		public static void sendMail(string subject, string email)
		{
			AndroidSocialGate.SendMail(string.Empty, string.Empty, subject, email, null);
		}

		/* 弹出发送内容的菜单 */
		public static void startShareIntent(string caption, string message){
			AndroidSocialGate.StartShareIntent(caption, message, string.Empty);
		}
		
		/**
		 * 查看商品
		 **/
		public static void viewStoreProduct(string id)
		{
			// The id goes straight to Application.OpenURL, so callers must pass a full store URL
			// or URI, not a bare product id.
			Application.OpenURL(id);
		}
		
		/**
		 * 允许完全沉浸模式
		 **/
		public static void EnableImmersiveMode() {
			ImmersiveMode.instance.EnableImmersiveMode();
		}
		
		/**
		 * 解锁成绩
		 **/
		public static void UnlockAchievement(string id) {
			GooglePlayManager.Instance.UnlockAchievement(id);
		}
		
		// ***************************** googleAnalytics**********************//
		/**
		 * 谷歌数据统计
		 **/
		private static void startSessionGoogleAnalytics (){
		}

		public static void EnableAdvertisingIdCollection (bool mode)
		{
		}

		public static void StopSessionGoogleAnalytics () {
		}

		/// <summary>
		/// Logs the event google analytics.
		/// </summary>
		/**
		 * google log
		 **/
		public static void logEventGoogleAnalytics(string eventCategory, string eventAction)
		{
		}

		public static void logEventGoogleAnalytics(string eventCategory, string eventAction, string eventLabel)
		{

		}

		public static void logEventGoogleAnalytics(string eventCategory, string eventAction, string eventLabel, int eventValue)
		{
		}
		
		public static void logSoftCurrencyPurchase (string category, string action, string label) {
		}
		
		public static void logRealMoneyPurchase (string productId, int quantity, string affiliation, string localizedPrice) {                               
		}
		
		/**
		 * 日志屏幕
		 **/
		public static void logScreenGoogleAnalytics (string title) {
		}
		
		private static double secondsFromUnixStartUntillNow(){
			return 0f;
		}
		
		private static void sendPendingEvents (){
		}

		public static string UserId {
			get {
				return string.Empty;
			}
		}

		// *************************** heyzap **************************** //

		/**
		 * 调用heyzapAds的sdk
		 **/
		public static void startHeyzapAds(string ID, string flag){
			// A flag matching neither constant falls through the switch, so HeyzapAds.start is not
			// called at all.
			switch(flag){
			case FlagDisableAutomaticFetching:
				HeyzapAds.start(ID, 1);
				break;
			case FlagNoOptions:
				HeyzapAds.start(ID, 0);
				break;
			}
		}
	
		/**
		 * 获取监听器
		 **/
		public static void setDisplayListenerHeyzapAds(string tag){
			// Hands Heyzap one of the static forwarding methods below, so game code subscribes to
			// the matching Bridge event rather than to Heyzap. Unknown tags register nothing.
			switch(tag){
			case InterstitialAdDisplayListenerHeyzap:
				HZInterstitialAd.setDisplayListener (InterstitialAdDisplayListener);
				break;
			case VideoAdDisplayListenerHeyzap:
				HZVideoAd.setDisplayListener(VideoAdDisplayListener);
				break;
			case IncentivizedAdDisplayListenerHeyzap:
				HZIncentivizedAd.setDisplayListener(IncentivizedAdDisplayListener);
				break;
			}
		}

		/**
		 * mediationSuite
		 **/
		public static void showMediationTestSuiteHeyzapAds(){
			HeyzapAds.showMediationTestSuite();
		}
	
		/*
		 * 调用广告加载类型
		 */
		public static void showHZInterstitialAd(string tag){
			HZInterstitialAd.show(tag);
		}
		public static void showHZIncentivizedAd(string tag){
			HZIncentivizedAd.show(tag);
		}
		public static void showHZVideoAd(string tag){
			HZVideoAd.show (tag);
		}
		
		/*
		 * 预加载广告
		 */
		public static void fetchHZInterstitialAd(string adID){
			HZInterstitialAd.fetch (adID);
		}
		public static void fetchHZIncentivizedAd(string tag){
			HZIncentivizedAd.fetch (tag);
		}
		public static void fetchHZVideoAd(string tag){
			HZVideoAd.fetch (tag);
		}

		/**
		 * 奖励广告是否激活
		 **/
		public static bool isAvailableHZIncentivizedAd(string tag){
			return HZIncentivizedAd.isAvailable (tag);
		}
		
		// *************************** ChartBoost **************************** //
		
		/**
		 * showMoreApps
		 */
		public static void showMoreApps(){
			// Only the two more-apps failure callbacks raise OnShowMoreAppFailed; every other
			// network and callback pair is ignored.
			HeyzapAds.NetworkCallbackListener listener = (string network, string callback) => {
				if(callback.Equals("moreapps-click_failed") || callback.Equals("moreapps-fetch_failed")){
					// Google Play app store is not available to the user, or there are no more apps to show.
					OnShowMoreAppFailed.Invoke();}};
			// The listener is set before the Chartboost call, so a failure reported for this
			// request already has a receiver.
			HeyzapAds.SetNetworkCallbackListener(listener);
			ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
		}
		
		// **** 回调 **** //
		
		/* 回调Google登陆 */
		public static void OnGameCenterAuthDelegate(GooglePlayConnectionResult result) {
			// Only the connection result's success flag is passed on.
			OnGameCenterAuth(result.IsSuccess);
		}
		
		/* 回调谷歌获得积分 */
		public static void OnScoreLoadedDelegate(GP_LeaderboardResult result) {
			// Both fallbacks lead to the call at the bottom. For example, a result with no
			// leaderboard, or a board without a current-player all-time global score, becomes
			// OnScoreLoaded(result.isSuccess, 0).
			GPLeaderBoard leaderBoard = result.Leaderboard;
			if(leaderBoard != null)
			{
				GPScore currentPlayerScore = leaderBoard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
				if(currentPlayerScore != null)
				{
					OnScoreLoaded(result.isSuccess, (int)currentPlayerScore.score);
					return;
				}
			}
			OnScoreLoaded(result.isSuccess, 0);
		}

		/* 玩家断开连接 */
		public static void OnPlayerDisconnectedDelegate() {
			OnPlayerDisconnected ();
		}
		
		/* 回调google pay连接 */
		public static void OnBillingConnectedDelegate(BillingResult result) {
			// Detaches before invoking the game callback, so this runs once per
			// addEventListener(BillingSetupFinished). If OnBillingConnected re-adds the id, that
			// new subscription stays in place.
			AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnectedDelegate;
			OnBillingConnected (result.isSuccess);
		}
		
		/* 回调获得商品 */
		public static void OnRetriveProductsFinishedDelegate(BillingResult result) {
			// Same one-shot rule as OnBillingConnectedDelegate, applied to product retrieval.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinishedDelegate;
			OnRetrieveProductFinished (result.isSuccess);
		}

		/**
		 * 回调（购买商品事件）
		 */
		public static void OnTransactionCompleteDelegate(BillingResult result) {

			// Turns the response code into a state string. For example,
			// BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED becomes
			// "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED", while any code not listed leaves the
			// state empty.
			string state = string.Empty;
			switch(result.response){
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_USER_CANCELED:
				state = BillingResponseResultUserCanceled;
				break;
			case BillingResponseCodes.BILLINGHELPERR_USER_CANCELLED:
				state = BillingHelperUserCancelled;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE:
				state = BillingResponseResultBillingUnavailable;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED:
				state = BillingResponseResultItemAlreadyOwned;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE:
				state = BillingResponseResultItemUnavailable;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_DEVELOPER_ERROR:
				state = BillingResponseResultDeveloperError;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ERROR:
				state = BillingResponseResultError;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED:
				state = BillingResponseResultItemNotOwned;
				break;
			default:
				state = string.Empty;
				break;
			}
			// The first argument is always empty. result.purchase is dereferenced for every
			// response code, so it must be non-null on failures too.
			OnTransactionComplete (string.Empty, result.purchase.SKU, state, result.isSuccess);
		}
		
		/* 回调商品消耗情况 */
		public static void OnProductConsumedDelegate(BillingResult result) {
			// Uses the same code-to-string table as OnTransactionCompleteDelegate; when a code is
			// added, keep the two switches in step.
			string state = string.Empty;
			switch(result.response){
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_USER_CANCELED:
				state = BillingResponseResultUserCanceled;
				break;
			case BillingResponseCodes.BILLINGHELPERR_USER_CANCELLED:
				state = BillingHelperUserCancelled;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE:
				state = BillingResponseResultBillingUnavailable;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED:
				state = BillingResponseResultItemAlreadyOwned;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE:
				state = BillingResponseResultItemUnavailable;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_DEVELOPER_ERROR:
				state = BillingResponseResultDeveloperError;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ERROR:
				state = BillingResponseResultError;
				break;
			case BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED:
				state = BillingResponseResultItemNotOwned;
				break;
			default:
				state = string.Empty;
				break;
			}
			// The argument order differs from OnTransactionComplete: success comes first, then SKU
			// and state.
			OnProductConsumed (result.isSuccess, result.purchase.SKU, state);
		}
		
		/* 回调软件是否安装 */
		public static void checkPackageInstalled(AN_PackageCheckResult result) {
			// A null result is dropped, so OnPackageInstalled is not raised for it.
			if(result != null) {
				OnPackageInstalled (result.packageName, result.IsSucceeded);
			}
		}

		/**
		 * IsStoreLoaded
		 */
		public static bool IsStoreLoaded
		{
			get { 
				return AndroidInAppPurchaseManager.instance.IsInventoryLoaded;
			}
		}

		/**
		 * 玩家是否登陆
		 */
		public static bool IsPlayerConnected
		{
			get { 
				// Reads the plugin's static connection state. Any state other than
				// STATE_CONNECTED, including one still in progress, reads as false.
				return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
			}
		}

		/**
		 * 是否连接
		 */
		public static bool IsConnected
		{
			get { 
				// Reports the billing manager's connection, not the player's Google Play sign-in,
				// which IsPlayerConnected covers.
				return AndroidInAppPurchaseManager.Instance.IsConnected;
			}
		}
		
	
		/*
		 * heyzap回调
		 */
		public static void  InterstitialAdDisplayListener(string state, string tag){
			// Each forwarding method passes Heyzap's state and tag unchanged to its event. The
			// event's empty initial delegate means no subscriber is needed.
			InterstitialAdDisplayListenerDelegate (state, tag);
		}
		
		public static void VideoAdDisplayListener(string state, string tag){
			VideoAdDisplayListenerDelegate(state, tag);
		}
		
		public static void IncentivizedAdDisplayListener(string state, string tag){
			IncentivizedAdDisplayListenerDelegate (state, tag);
		}
	}
}
