/*
 * Holds a reference to the IAP purchase service taken from the AppContext singleton during
 * Initialize, and Release drops it again. ShowBillboard runs PrepareBillboard and then
 * RecordMilestone, passing the scope string as the milestone name. The private callbacks write
 * fixed text to SDKLog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Services.SDK.Purchase;

namespace Modules.App.Services.SDK.Ads
{
	public class UpsightService
	{
		private IAPPurchase _iapPurchaseService;

		public UpsightService ()
		{
			

		}

		public void Initialize()
		{
			// Reads the purchase service from the AppContext singleton at call time, so AppContext
			// must already be built and hold it.
			_iapPurchaseService = MonoSingleton<AppContext>.Instance.IAPPurchaseService;
		}

		public void Release()
		{
			_iapPurchaseService = null;
		}
			
		private void setUserAttributes()
		{
			SDKLog.logToFile(getUserAttributes());
		}

		private string getUserAttributes()
		{
			var attributes = "UPSIGHT user attributes:\n";
			return attributes;
		}

		private void AppearBillboardMethod(string scope)
		{
			SDKLog.logToFile("UPSIGHT billboard appear");
		}

		private void DismissbillBoardMethod(string scope)
		{
			SDKLog.logToFile("UPSIGHT billboard dissapear");
		}

		/// <summary>
		/// Concatenating a List with a string uses the list's ToString, so the log shows the type
		/// name, not the variable names.
		/// </summary>
		private void ManagedVariablesDidSynchronizeMethod(List<string> variables)
		{
			SDKLog.logToFile("UPSIGHT variables Synchronize " + variables);
		}

		/// <summary>
		/// As an iterator, this body only runs when a MonoBehaviour starts it with StartCoroutine.
		/// It then waits the given number of seconds before destroying the billboard for that
		/// scope.
		/// </summary>
		IEnumerator CloseBillboard(string scope, int seconds)
		{
			yield return  new WaitForSeconds(seconds);
			DestroyBillboard(scope);
		}

		public void PrepareBillboard(string scope)
		{
		}

		public void DestroyBillboard(string scope)
		{
		}

		public void RecordMilestone(string eventName, Dictionary<string, object> properties = null)
		{
		}

		public void SetLogLevel()
		{
			
		}

		public void TrackPurchase(double price, string currency)
		{
		}

		public void TrackInAppPurchaseIOS(string productID, int count, string price, string currency, string transactionIdentifier)
		{					
		}

		public void TrackInAppPurchaseAndroid(string productID, int count, string price, string currency, int respCode, string inAppPurchaseData, string inAppSignature)
		{
			// Double.TryParse uses the current culture and leaves value at zero on null or malformed price strings.
			double value;
			Double.TryParse(price, out value);
		}

		public void TrackEvent(string eventName, Dictionary<string, object> eventParams)
		{
		}

		public void ShowBillboard (string scope)
		{
			PrepareBillboard (scope);
			RecordMilestone (scope);
		}
	}
}
