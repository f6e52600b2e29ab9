/*
 * Initialize configures and starts the AppsFlyer SDK through its static API. It sets the dev key,
 * turns on Android ID collection, the app id and debug mode, then registers conversion-data and
 * in-app validation callbacks. Only after that does it record the app launch and request
 * conversion data. checkPurchaseAndroidAppsFlyer forwards a Google Play receipt to
 * AppsFlyer.validateReceipt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common.Tools.Singleton;
using Modules.App.Context;

namespace Modules.App.Services.SDK.Appsflyer
{
	public class AppsFlyerAnalytics
	{
		private const string AppsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
		private const string AppIosId = "YOUR_IOS_APP_ID";
		private const string AppAndroidId = "YOUR_ANDROID_APP_ID";

		public AppsFlyerAnalytics ()
		{
		}

		public void Initialize()
		{
			StartAppsFlyer();
		}

		public void Release()
		{

		}

		private static void StartAppsFlyer ()
		{
			AppsFlyer.setAppsFlyerKey(AppsFlyerDevKey);
			AppsFlyer.setCollectAndroidID(true);
			AppsFlyer.setAppID(AppAndroidId);
			AppsFlyer.setIsDebug(true);

			// The callback targets are given as object and method name strings, so renaming the
			// receiving object or its methods stops delivery without any compile error.
			AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
			AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");

			// Launch tracking and the conversion data request come after the key, app id and
			// listeners are set, so that the SDK is configured when they run.
			AppsFlyer.trackAppLaunch();

			AppsFlyer.getConversionData();
		}

		public void checkPurchaseIOSAppsFlyer(string productIdentifier, string price, string currency, string transactionId, Dictionary<string, string> additionalParametes)
		{
		}
		
		public void checkPurchaseAndroidAppsFlyer(string googlePublicKey, string originalJson, string signature)
		{
			AppsFlyer.validateReceipt(googlePublicKey, originalJson, signature);
		}

	}
}
