/*
 * Applies coupon values from MetricsManagerScript.GetCoupons through a lazily built singleton that
 * maps coupon names to handlers. OnClientConfigReceived triggers a full refresh each time it is
 * called, from cache or server alike. Unknown names fall to a default handler that only logs, and
 * only in debug builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Coupons
{
	private static Coupons _instance;
	private Dictionary<string, Action<int>> mCouponActions = new Dictionary<string, Action<int>>();
	
	public static void ApplyCoupon(string config, int val)
	{
		Instance.ApplyCouponImpl(config, val);
	}
	
	public static void RefreshCoupons()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Refreshing coupons");
		}
		
		Dictionary<string, int> coupons = MetricsManagerScript.GetCoupons();
		foreach (KeyValuePair<string, int> coupon in coupons)
		{
			ApplyCoupon(coupon.Key, coupon.Value);
		}
	}
	
	public static void OnClientConfigReceived(bool cached)
	{
		Debug.Log("Got client config from " + (cached?"cache":"server"));
		RefreshCoupons();
	}
	
	private Coupons()
	{
		// Lookup is exact and case-sensitive under the dictionary's default string comparer.
		mCouponActions["CAVEMAN_FULLGAME"] = ApplyCouponFullgame;
	}
	private static Coupons Instance
	{
		get
		{
			if (_instance == null)
			{ 
				_instance = new Coupons();
			}
			return _instance;
		}
	}
	private void ApplyCouponImpl(string config, int val)
	{
		if (mCouponActions.ContainsKey(config))
		{
			mCouponActions[config](val);
		}
		else
		{
			ApplyCouponDefault(config, val);
		}
	}
	private void ApplyCouponDefault(string config, int val)
	{
		if (Debug.isDebugBuild)
		{
			Debug.LogWarning("Don't know what to do with " + config + " = " + val);
		}
	}
	private void ApplyCouponFullgame(int val)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Coupon 'CAVEMAN_FULLGAME' applied, val " + val);
		}
		// The value is only logged, so any value, even 0, marks the first DLC as bought and saves
		// at once.
		SaveGameGlobals.Instance.DLCPurchased[0] = 1;
		SaveGameGlobals.Instance.Save();
	}
	private void ApplyCouponOther(int val)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Coupon 'other' applied, val " + val);
		}
	}
}
