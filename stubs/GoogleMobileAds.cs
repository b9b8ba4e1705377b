// Stand-in for the Google Mobile Ads plugin. There is no ad server: a requested ad loads on the
// engine loop's next frame (the real SDK answers later, never inside LoadAd), and showing it uses it up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class AdRequest
	{
		public List<string> TestDevices = new List<string> (), Keywords = new List<string> ();
		public bool TagForChildDirectedTreatment;
		public string Extras = "";

		public class Builder
		{
			private AdRequest request = new AdRequest ();

			public Builder AddTestDevice (string deviceId) { request.TestDevices.Add (deviceId); return this; }
			public Builder AddKeyword (string keyword) { request.Keywords.Add (keyword); return this; }
			public Builder TagForChildDirectedTreatment (bool tag) { request.TagForChildDirectedTreatment = tag; return this; }
			public Builder AddExtra (string key, string value) { request.Extras += " " + key + "=" + value; return this; }
			public AdRequest Build () => request;
		}
	}

	/// <summary>What the interstitial, the rewarded video and the banner share.</summary>
	public class Ad
	{
		private bool loaded, destroyed;
		protected string adUnitId;
		public EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("AdMob: load " + adUnitId + request.Extras);
			Host.nextFrame.Add (() =>
			{
				if (destroyed)
				{
					return;
				}
				loaded = true;
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			});
		}

		public bool IsLoaded () => loaded;

		// A destroyed ad is gone: its load never finishes and it can't be shown.
		public void Destroy ()
		{
			destroyed = true;
			loaded = false;
		}

		public void Show ()
		{
			if (loaded)
			{
				loaded = false;
				Debug.Log ("AdMob: show " + adUnitId);
				OnAdOpening?.Invoke (this, EventArgs.Empty);
				Play ();
				OnAdClosed?.Invoke (this, EventArgs.Empty);
			}
		}

		protected virtual void Play () { }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}
	}

	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}
	}

	public class RewardBasedVideoAd : Ad
	{
		public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd ();
		public EventHandler<EventArgs> OnAdStarted;
		public EventHandler<Reward> OnAdRewarded;

		public void LoadAd (AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			LoadAd (request);
		}

		protected override void Play ()
		{
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			OnAdRewarded?.Invoke (this, new Reward { Type = "reward", Amount = 1 });
		}
	}
}
