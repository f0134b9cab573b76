// Stand-ins for the tracking and crash-report SDKs: GrowMobileSDK (install/action tracking), MATSDK.MATBinding
// (Mobile App Tracking) and CrittercismAndroid (crash reports). Nothing is sent anywhere: each call is
// recorded in Reported and written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsLog
{
	public static readonly List<string> Reported = new List<string>();

	public static void Add(string line)
	{
		Reported.Add(line);
		Debug.Log(line);
	}
}

public static class GrowMobileSDK
{
	public static void reportOpen() { AnalyticsLog.Add("[GrowMobile] open"); }
	public static void reportAction(string name, string value) { AnalyticsLog.Add("[GrowMobile] action " + name + "=" + value); }
	public static void reportInAppPurchase(string currency, float amount) { AnalyticsLog.Add("[GrowMobile] purchase " + amount + " " + currency); }
	public static void reportAdView(string network) { AnalyticsLog.Add("[GrowMobile] ad view " + network); }
	public static void reportOfferWall(float usedAmount, string network) { AnalyticsLog.Add("[GrowMobile] offer wall " + usedAmount + " " + network); }
}

public static class CrittercismAndroid
{
	public static void Init(string appId) { AnalyticsLog.Add("[Crittercism] init " + appId); }
	public static void SetUsername(string name) { AnalyticsLog.Add("[Crittercism] user " + name); }
	public static void LogHandledException(Exception e) { AnalyticsLog.Add("[Crittercism] handled exception " + e); }
}

namespace MATSDK
{
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey) { AnalyticsLog.Add("[MAT] init " + advertiserId); }
		public static void MeasureSession() { AnalyticsLog.Add("[MAT] session"); }
	}
}
