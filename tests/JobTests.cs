using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

// The engine stand-in keeps one static scene, so the tests sit in one class (run one at a time)
// and each starts from a clean scene and prefs.
public class JobTests
{
	/// <summary>
	/// Holds all console output since the test began, except what Shows has already cleared; some
	/// tests search the whole text, others only what came after the last Shows.
	/// </summary>
	private StringWriter log = new StringWriter ();

	public JobTests ()
	{
		Host.Reset ();
		Screen.width = 1920;
		Screen.height = 1080;
		Console.SetOut (log);
	}

	/// <summary>
	/// Lasts one frame only, because Host.Frame empties Input.touches at the end of the frame;
	/// phase defaults to Began.
	/// </summary>
	static void TouchAt (float x, float y, TouchPhase phase = TouchPhase.Began)
	{
		Input.touches = new[] { new UnityEngine.Touch { position = new Vector2 (x, y), phase = phase } };
		Host.Frame ();
	}

	/// <summary>
	/// Find skips inactive and destroyed objects, so a hidden object, or a child of a hidden one
	/// such as a level button, counts as not shown.
	/// </summary>
	static bool Shown (string name) => GameObject.Find (name) != null;

	/// <summary>
	/// Reads pixelInset, the size the scripts set, not the screen position; Single throws if no
	/// texture, or more than one, has the name.
	/// </summary>
	static string Size (string name)
	{
		Rect inset = Program.textures.Single (texture => texture.gameObject.name == name).pixelInset;
		return $"{inset.width:0}x{inset.height:0}";
	}

	/// <summary>
	/// The first frame runs Awake, OnEnable, Start and Update; the second runs what was queued for
	/// the next frame during the first, such as an AdMob load completing.
	/// </summary>
	static AllAdsIntegrations Ads ()
	{
		AllAdsIntegrations ads = new GameObject ("Ads").AddComponent<AllAdsIntegrations> ();
		Host.Frame ();
		Host.Frame ();
		return ads;
	}

	// What the ad services were asked to show since the last call.
	string[] Shows ()
	{
		string[] shows = log.ToString ().Split (Environment.NewLine).Where (line => line.Contains (": show ")).ToArray ();
		log.GetStringBuilder ().Clear ();
		return shows;
	}

	[Fact]
	public void CleanupDisablesThenDestroysOnceAndRemovesItself ()
	{
		GameObject hidden = new GameObject ("Hidden"), gone = new GameObject ("Gone"), both = new GameObject ("Both");
		AddObjectAsChild cleanup = new GameObject ("Cleanup").AddComponent<AddObjectAsChild> ();
		cleanup.ObjectsToDisable = new[] { "Hidden", "Both" };
		cleanup.ObjectsToDestroy = new[] { "Gone", "Both" };
		Host.Frame ();
		Assert.True (Shown ("Hidden") && Shown ("Gone") && Shown ("Both"));

		// Both is on both lists, and once start is set one frame hides all three.
		cleanup.start = true;
		Host.Frame ();
		Assert.False (Shown ("Hidden") || Shown ("Gone") || Shown ("Both"));
		// Both shows again after SetActive, so it was only disabled: a destroyed object leaves
		// GameObject.all, which Find searches.
		both.SetActive (true);
		hidden.SetActive (true);
		Host.Frame ();
		Assert.True (Shown ("Both") && Shown ("Hidden"));
		Assert.Null (cleanup.gameObject.GetComponent<AddObjectAsChild> ());
	}

	[Fact]
	public void MenuLayoutFollowsTheScreen ()
	{
		Screen.width = 1000;
		Screen.height = 600;
		Program.BuildMenu ();
		Host.Frame ();
		// Background is expected to fill the 1000x600 screen; the three buttons share one size.
		Assert.Equal (new[] { "208x89", "208x89", "208x89", "196x469", "67x67", "1000x600" },
			new[] { "Play", "Rate", "MoreGames", "MainMenuGUI", "BackButton", "Background" }.Select (Size));
	}

	[Fact]
	public void PlayOpensTheLevelGridOnATouchThatBeginsOnIt ()
	{
		Program.BuildMenu ();
		Host.Frame ();
		Assert.Equal ("398x160", Size ("Play"));
		// An Ended touch on the same point changes nothing; only a Began touch counts.
		TouchAt (960, 700, TouchPhase.Ended);
		Assert.True (Shown ("Play") && Shown ("MainMenuGUI") && !Shown ("Levels") && !Shown ("BackButton"));
		TouchAt (960, 700);
		Assert.True (!Shown ("Play") && !Shown ("MainMenuGUI") && Shown ("Levels") && Shown ("BackButton"));
	}

	[Fact]
	public void BackReturnsToTheMenu ()
	{
		Program.BuildMenu ();
		Host.Frame ();
		TouchAt (960, 700);
		// BackButton's viewport (0.9, 0.85) starts at 1728, 918 on 1920x1080, so this touch lands
		// inside it if its inset is not offset.
		TouchAt (1750, 950);
		Assert.True (Shown ("Play") && Shown ("MainMenuGUI") && !Shown ("Levels") && !Shown ("BackButton"));
	}

	[Fact]
	public void LinksOpenTheirPages ()
	{
		Program.BuildMenu ();
		Host.Frame ();
		// Rate starts at 0.4 × 1920 = 768, 0.4 × 1080 = 432, and MoreGames at 768, 216, so these
		// touches hit Rate and then MoreGames.
		TouchAt (800, 500);
		Assert.EndsWith ("details?id=com.example.carparkinggame", Application.openedURL);
		TouchAt (800, 300);
		Assert.EndsWith ("developer?id=Example+Games", Application.openedURL);
		// Policy and Show_More_Apps are called directly rather than through a touch.
		GameObject.Find ("MainMenu").GetComponent<MainMenuController> ().Policy ();
		Assert.EndsWith ("privacy-policy.html", Application.openedURL);
		GameObject.Find ("Ads").GetComponent<AllAdsIntegrations> ().Show_More_Apps ();
		Assert.EndsWith ("developer?id=Syrorel+Studios", Application.openedURL);
	}

	[Fact]
	public void EscapeQuits ()
	{
		Program.BuildMenu ();
		Host.Frame ();
		Input.keyUp = KeyCode.Escape;
		Host.Frame ();
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void LevelButtonsUnlockAndScaleAtStart ()
	{
		// Only the width changes, and every expected value scales with the width of 1000, for
		// example 1000 / 48 ≈ 20.8 for the first label's offset.
		Screen.width = 1000;
		float[] offsets = { 10, 6, 4, 8 };
		GUIText[] labels = offsets.Select ((offset, i) =>
		{
			GameObject button = new GameObject ((i + 1).ToString ());
			button.AddComponent<GUITexture> ();
			button.AddComponent<ResizeLevelScreens> ();
			GUIText label = new GameObject ("Label").AddComponent<GUIText> ();
			label.transform.parent = button.transform;
			label.text = button.name;
			label.pixelOffset = new Vector2 (offset, 0);
			return label;
		}).ToArray ();
		Host.Frame ();

		// With no saved progress, the expected state is levelCompleted set to 1 and only button 1
		// green; a label offset of 8 is expected to stay unchanged.
		Assert.Equal (1, PlayerPrefs.GetInt ("levelCompleted"));
		Assert.Equal (new[] { true, false, false, false }, labels.Select (label => label.transform.parent.gameObject.GetComponent<GUITexture> ().color == Color.green));
		Assert.Equal (new Rect (0, 0, 1000 / 15f, 1000 / 15f), GameObject.Find ("1").GetComponent<GUITexture> ().pixelInset);
		Assert.Equal (new[] { new Vector2 (1000 / 48f, 1000 / 48f), new Vector2 (1000 / 80f, 1000 / 48f), new Vector2 (1000 / 120f, 1000 / 48f), new Vector2 (8, 0) },
			labels.Select (label => label.pixelOffset));
		Assert.All (labels, label => Assert.Equal (17, label.fontSize));
	}

	[Fact]
	public void GreenLevelsLoadAndLockedOnesDoNot ()
	{
		PlayerPrefs.SetInt ("levelCompleted", 5);
		Program.BuildMenu ();
		Host.Frame ();
		TouchAt (960, 700);
		// Level 5 sits at 0.65 × 1920 = 1248 and level 6 at 0.72 × 1920 ≈ 1382, both at y 432, and
		// each is 1920 / 15 = 128 wide. So 1400 hits level 6, which is locked, and 1300 hits level
		// 5.
		TouchAt (1400, 500);
		Assert.Equal (0, Application.loadedLevel);
		TouchAt (1300, 500);
		Assert.Equal (5, Application.loadedLevel);
	}

	[Theory]
	[InlineData (-1, 0, "gdpr consent=false", "AdMob: load YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID color_bg=9B30FF npa=1")]
	[InlineData (1, 0, "gdpr consent=true", "AdMob: load YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID color_bg=9B30FF")]
	[InlineData (0, 1, "gdpr consent=false", "AdMob: load YOUR_ANDROID_REWARDED_AD_UNIT_ID npa=1")]
	[InlineData (1, 1, "gdpr consent=true", "AdMob: load YOUR_ANDROID_REWARDED_AD_UNIT_ID")]
	public void AdsOnEnableSendConsentAndRequestTheRightAd (int consent, int isInappDone, string metaData, string request)
	{
		// A consent of -1 leaves the pref unset, and like 0 it should give consent=false and
		// npa=1. An isInappDone of 1 switches the request from the interstitial to the rewarded
		// unit.
		if (consent >= 0)
		{
			PlayerPrefs.SetInt ("Consent", consent);
		}
		PlayerPrefs.SetInt ("isInappDone", isInappDone);
		Ads ();
		Ads ();
		string[] lines = log.ToString ().Split (Environment.NewLine);
		Assert.Contains ("Unity Ads: " + metaData, lines);
		Assert.Contains (request, lines);
		// Two Ads components are built, yet only one initialize line is expected.
		Assert.Single (lines, line => line.StartsWith ("Unity Ads: initialize"));
	}

	[Theory]
	[InlineData ("ShowAdsMainMenu", "mainmenurewarded")]
	[InlineData ("ShowAdsLevelComplete", "LevelCompleterewarded")]
	[InlineData ("ShowAdsGameOver", "LevelFailedRewarded")]
	public void ScreenAdsPreferVideoThenTheirPlacementThenTheInterstitial (string method, string placement)
	{
		AllAdsIntegrations ads = Ads ();
		Monetization.MarkReady ("video");
		Monetization.MarkReady (placement);
		// Four calls are made and three shows are expected. Each Unity placement is used up by its
		// show, the interstitial loaded during Ads() comes third, and the fourth call finds
		// nothing ready.
		for (int i = 0; i < 4; i++)
		{
			typeof (AllAdsIntegrations).GetMethod (method).Invoke (ads, null);
		}
		Assert.Equal (new[] { "Unity Ads: show video", "Unity Ads: show " + placement, "AdMob: show YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID" }, Shows ());

		// Asking again while no interstitial is loaded replaces the pending one.
		ads.ShowAdsMainMenu ();
		// Shows cleared the log, so only loads after it count; a replaced ad that was destroyed
		// returns early from its queued load.
		Host.Frame ();
		Assert.Single (log.ToString ().Split (Environment.NewLine), line => line == "HandleInterstitialLoaded event received.");
	}

	[Fact]
	public void FreeModeAdTakesTheFirstReadyInOrder ()
	{
		// Setting up with isInappDone at 1 loads the rewarded AdMob unit; afterwards, with nothing
		// ready, the main-menu and pause calls show nothing, while the frame lets the newly
		// requested interstitial load.
		PlayerPrefs.SetInt ("isInappDone", 1);
		AllAdsIntegrations ads = Ads ();
		PlayerPrefs.SetInt ("isInappDone", 0);
		ads.ShowAdsMainMenu ();
		Host.Frame ();
		ads.ShowAdsOnPauseGame ();
		Assert.Contains ("Show Ads on Pause", log.ToString ());
		Assert.Empty (Shows ());

		foreach (string placement in new[] { "video", "rewardedVideo", "cashreward", "LevelCompleterewarded" })
		{
			Monetization.MarkReady (placement);
		}
		// Seven calls give six shows in the expected order, each source used once; the seventh
		// call finds nothing left.
		for (int i = 0; i < 7; i++)
		{
			ads.ShowFreeModeAd ();
		}
		Assert.Equal (new[] { "LevelCompleterewarded", "cashreward", "rewardedVideo", "YOUR_ANDROID_REWARDED_AD_UNIT_ID", "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID", "video" },
			Shows ().Select (line => line.Split (' ').Last ()));
	}

	[Fact]
	public void RewardedVideoIsThereOnlyWhenReadyOrLoaded ()
	{
		PlayerPrefs.SetInt ("isInappDone", 1);
		AllAdsIntegrations ads = new GameObject ("Ads").AddComponent<AllAdsIntegrations> ();
		// Only one frame runs, so the AdMob rewarded load is queued but not finished, and nothing
		// counts as available yet.
		Host.Frame ();
		Assert.False (ads.HasSRewardedVideo ());
		ads.ShowRewardedVideo ();
		Assert.Empty (Shows ());

		Monetization.MarkReady ("rewardedVideo");
		Assert.True (ads.HasSRewardedVideo ());
		ads.ShowRewardedVideo ();
		Assert.Contains ("---  showresult.finished", log.ToString ());
		Assert.Equal (new[] { "Unity Ads: show rewardedVideo" }, Shows ());
		Assert.False (ads.HasSRewardedVideo ());

		// This frame completes the queued AdMob load, so the rewarded video is available again
		// until it is shown.
		Host.Frame ();
		Assert.True (ads.HasSRewardedVideo ());
		ads.ShowRewardedVideo ();
		Assert.Equal (new[] { "AdMob: show YOUR_ANDROID_REWARDED_AD_UNIT_ID" }, Shows ());
		Assert.False (ads.HasSRewardedVideo ());
	}

	[Fact]
	public void CommunicatorFollowsTheInappPref ()
	{
		// The singleton outlives Host.Reset, but isInappDone reads PlayerPrefs on every access, so
		// it follows the reset prefs.
		Assert.False (Communicator.GetInstance ().saveGame.isInappDone);
		PlayerPrefs.SetInt ("isInappDone", 1);
		Assert.True (Communicator.GetInstance ().saveGame.isInappDone);
	}
}
