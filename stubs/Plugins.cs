// Stand-ins for the store (IAP), ads (AdMob), native alerts (EtceteraAndroid) and analytics
// (FlurryAndroid, GoogleAnalytics) plugins. No store, ad network or analytics service is reached:
// each call writes what it was asked to the log. A purchase answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPProduct
{
	public string productId;
}

public static class IAP
{
	/// <summary>Purchases answer unpaid; only a test sets this to have them answer paid.</summary>
	public static bool paidForTests;

	public static void init(string androidPublicKey) { Debug.Log("IAP.init"); }

	/// <summary>Answers with a product for each Android SKU given.</summary>
	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		Debug.Log("IAP.requestProductData: " + string.Join(", ", androidSkus));
		completionHandler(androidSkus.Select(sku => new IAPProduct { productId = sku }).ToList());
	}

	public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler)
	{
		Debug.Log("IAP.purchaseConsumableProduct: " + productId + (paidForTests ? ", paid" : ", unpaid"));
		completionHandler(paidForTests);
	}
}

public enum AdMobBanner { IABBanner }

public enum AdMobLocation { TopRight }

public static class AdMob
{
	/// <summary>Raised on the frame after an interstitial is requested, when the ad arrives.</summary>
	public static event Action interstitialReceivedAdEvent;

	public static void init(string publisherId, string iosPublisherId) { Debug.Log("AdMob.init"); }
	public static void setTestDevices(string[] testDevices) { Debug.Log("AdMob.setTestDevices"); }
	public static void createBanner(string adUnitId, string iosAdUnitId, AdMobBanner type, AdMobLocation placement) { Debug.Log("AdMob.createBanner " + type + " " + placement); }
	public static void destroyBanner() { Debug.Log("AdMob.destroyBanner"); }
	public static void displayInterstital() { Debug.Log("AdMob.displayInterstital"); }

	public static void requestInterstital(string adUnitId, string iosAdUnitId)
	{
		Debug.Log("AdMob.requestInterstital");
		Engine.nextFrame.Add(() => { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); });
	}
}

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton) { Debug.Log("Alert: " + title + " " + message); }
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool enableLogging, bool enableCrashReporting) { Debug.Log("FlurryAndroid.onStartSession"); }
}

public static class GoogleAnalytics
{
	public static void LogScreen(string title) { Debug.Log("GoogleAnalytics.LogScreen " + title); }
}
