using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// Requests the game's ads. Games 3 and 6 show the interstitial or the rewarded video in place of
/// a restart (game_over_buttons.SetRestart), so closing either starts the next game.
/// </summary>
[Serializable]
public class AdController : MonoBehaviour
{
	public InterstitialAd interstitial;

	public RewardBasedVideoAd rewardBasedVideo;

	public BannerView banner;

	public AdController()
	{
	}

	public virtual void Start()
	{
		interstitial = new InterstitialAd("interstitial");
		interstitial.OnAdClosed += adClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdClosed += adClosed;
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), "rewarded");
		banner = new BannerView("banner", AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
	}

	/// <summary>
	/// Tells the play-again button to restart. It is looked up by type, as GameObject.Find only
	/// sees active objects.
	/// </summary>
	public virtual void adClosed(object sender, EventArgs args)
	{
		foreach (game_over_buttons buttons in FindObjectsOfType(typeof(game_over_buttons)))
		{
			if (buttons.gameObject.name == "play_again")
				buttons.updateRestart();
		}
	}

	public virtual void DestroyBanners()
	{
		if (banner != null)
			banner.Destroy();
	}

	public virtual void OnDestroy()
	{
		// The rewarded video outlives the scene; its next close must not reach this one.
		if (rewardBasedVideo != null)
			rewardBasedVideo.OnAdClosed -= adClosed;
	}

	public virtual void Main()
	{
	}
}
