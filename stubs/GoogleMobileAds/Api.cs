// Stand-in for the ad network's Unity plug-in (GoogleMobileAds.Api), which can't be had here: no ad
// is fetched. As with the real plug-in, events come on a later frame, never inside the call: an ad
// asked for is loaded from the next frame on, and a video shown raises opening, started, rewarded and
// closed on the next frame. An interstitial shown writes a line saying so.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>Loads from the next frame on, one load at a time, and raises OnAdLoaded then.</summary>
	public abstract class Ad
	{
		private bool loaded;
		private bool loading;

		public event EventHandler<EventArgs> OnAdLoaded;

		protected void Load()
		{
			loaded = false;
			if (loading)
				return;
			loading = true;
			AdFrames.Later(() =>
			{
				loading = false;
				loaded = true;
				Raise(OnAdLoaded);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>Shows a loaded ad and says so; false where none has loaded.</summary>
		protected bool Play(string line)
		{
			if (!loaded)
				return false;
			loaded = false;
			Console.WriteLine(line);
			return true;
		}

		protected void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd : Ad
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

#pragma warning disable 67 // nothing here fails to load or leaves the game
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 67
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Load();
		}

		public void Show()
		{
			if (!Play("[ad] a rewarded video plays"))
				return;
			AdFrames.Later(() =>
			{
				Raise(OnAdOpening);
				Raise(OnAdStarted);
				if (OnAdRewarded != null)
					OnAdRewarded(this, new Reward { Type = "coins", Amount = 100 });
				Raise(OnAdClosed);
			});
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}

		public void Show()
		{
			Play("[ad] an interstitial ad shows");
		}
	}

	/// <summary>The plug-in's own persistent object: runs on each frame what the ads left for it.</summary>
	internal class AdFrames : MonoBehaviour
	{
		private static List<Action> due = new List<Action>();
		private static AdFrames runner;

		internal static void Later(Action action)
		{
			if (runner == null)
				runner = new GameObject("AdFrames").AddComponent<AdFrames>();
			due.Add(action);
		}

		private void Update()
		{
			List<Action> now = due;
			due = new List<Action>();
			foreach (Action action in now)
				action();
		}
	}
}
