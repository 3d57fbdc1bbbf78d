/*
 * Drives the game through the example host with xUnit and checks console lines, the objects that
 * look lists, PlayerPrefs and engine state. The engine is one static world, so tests run one at a
 * time, and the constructor resets it before each test: it sends Console output to a fresh writer,
 * clears prefs, restores the time scale and loads scene 0. Helpers send command lines, count
 * output and start rounds. The tests then swipe, hit and wait, and compare the resulting text and
 * objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine is one static world: each test starts from scene 0 with PlayerPrefs cleared.</summary>
public class GameTests
{
	/// <summary>
	/// Starts at screen centre 400 pixels up and ends 1000 pixels higher; y1 and y2 feed the
	/// throw's vertical part.
	/// </summary>
	const string Swipe = "swipe 540 400 540 1400";
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		// The old ad manager dies at the end of Start's first frame; its static reference then
		// compares equal to null, so the new menu's AppodealDemo becomes instance.
		if (AppodealDemo.instance) UnityEngine.Object.Destroy(AppodealDemo.instance.gameObject);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Program.Start();
	}

	/// <summary>
	/// Calls Run directly rather than Main, so an exception fails the test instead of being
	/// printed.
	/// </summary>
	static void Do(params string[] lines) => Array.ForEach(lines, Program.Run);
	string[] Lines => output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	int Count(string line) => Lines.Count(l => l == line);
	void Clear() => output.GetStringBuilder().Clear();
	static Rigidbody Knife => GameManager.instance.InstantiateKnife.GetComponent<Rigidbody>();

	/// <summary>
	/// Runs look and then cuts its output back off the writer, so Lines and Count never see the
	/// listing.
	/// </summary>
	string[] Look()
	{
		var text = output.GetStringBuilder();
		int from = text.Length;
		Program.Run("look");
		var look = text.ToString(from, text.Length - from);
		text.Length = from;
		return look.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Repeats Restart and start until levelCounter + 1 reaches hits; Round(2) therefore keeps
	/// restarting until a level needs at least two knives.
	/// </summary>
	static GameManager Round(int hits = 1)
	{
		Do("call UI_Manager.UI_Btn Play", "call TaptoRestart.start");
		while (GameManager.instance.levelCounter + 1 < hits) Do("call GameManager.Restart", "call TaptoRestart.start");
		return GameManager.instance;
	}

	[Fact]
	public void StartTakesOverAsAdManagerAndShowsTheBanner()
	{
		Assert.True(AppodealDemo.instance);
		// The load message is printed at the end of the first frame; everything after it comes
		// from the second frame, when the scene's scripts wake.
		Assert.Equal(new[] { "scene 0 loaded", "writeExternalStorageResponse 0", "accessCoarseLocationResponse 0",
			"banner shown", "onBannerLoaded isPrecache False", "onBannerShown" }, Lines);
	}

	[Fact]
	public void MenuButtons()
	{
		Do("call UI_Manager.UI_Btn Shop");
		Assert.Contains("Shop", Look());
		Assert.DoesNotContain("Menu", Look());
		Do("call UI_Manager.UI_Btn Back");
		var menu = Look();
		Assert.Contains("Menu", menu);
		Assert.DoesNotContain("Shop", menu);
		// Four buttons give three URLs; Nothing changes neither the output nor the listing.
		Do("call UI_Manager.UI_Btn Nothing", "call UI_Manager.UI_Btn Rate", "call UI_Manager.UI_Btn More", "call UI_Manager.UI_Btn Policy");
		Assert.Equal(3, Lines.Count(l => l.StartsWith("open URL http")));
		Assert.Equal(menu, Look());
		Clear();
		Do("call UI_Manager.UI_Btn Play");
		// Play shows the interstitial at once, and the game scene loads at the end of the same
		// frame.
		Assert.Equal(new[] { "interstitial shown", "scene 1 loaded" }, Lines);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ShopBuysAKnifeWithEnoughCash()
	{
		PlayerPrefs.SetInt("Cash", 25);
		PlayerPrefs.SetInt("isKnife3Purchased", 1);
		Do("call UI_Manager.UI_Btn Shop");
		var shop = Look();
		Assert.Contains("cashText: Cash: 25$", shop);
		Assert.Contains("KnifePricetext0: Free", shop);
		Assert.Contains("KnifePricetext1: 10", shop);
		Assert.Contains("KnifePricetext3: Purchased", shop);
		Assert.DoesNotContain("KnifeBuybtn3", shop);
		// Knife 1 costs 10, so cash goes from 25 to 15, and the bought knife is also selected.
		Do("call ShopControlScript.Purchaseknife 1");
		shop = Look();
		Assert.Contains("cashText: Cash: 15$", shop);
		Assert.Contains("KnifePricetext1: Purchased", shop);
		Assert.Contains("SelectedText1: Selected", shop);
		Assert.DoesNotContain("KnifeBuybtn1", shop);
		Assert.Equal(1, PlayerPrefs.GetInt("isKnife1Purchased"));
		Assert.Equal(1, PlayerPrefs.GetInt("Knife"));
	}

	[Fact]
	public void ShopShortOfCashChangesNothing_OwnedKnivesAreOnlySelected()
	{
		PlayerPrefs.SetInt("Cash", 15);
		PlayerPrefs.SetInt("isKnife2Purchased", 1);
		// Knife 4 costs 40, which is more than the 15 in cash, so the purchase leaves every pref
		// and slot as it was.
		Do("call UI_Manager.UI_Btn Shop", "call ShopControlScript.Purchaseknife 4");
		var shop = Look();
		Assert.Contains("KnifePricetext4: 40", shop);
		Assert.Contains("KnifeBuybtn4", shop);
		Assert.Contains("SelectedText0: Selected", shop);
		Assert.Equal(0, PlayerPrefs.GetInt("isKnife4Purchased"));
		Do("call ShopControlScript.Purchaseknife 2");
		Assert.Equal(15, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(2, PlayerPrefs.GetInt("Knife"));
		Do("call ShopControlScript.Purchaseknife 0");
		Assert.Equal(0, PlayerPrefs.GetInt("Knife"));
		Assert.Contains("SelectedText0: Selected", Look());
	}

	[Fact]
	public void RoundStartSetsUpALevel()
	{
		PlayerPrefs.SetInt("isKnife3Purchased", 1);
		PlayerPrefs.SetInt("Knife", 3);
		var gm = Round();
		var game = Look();
		Assert.DoesNotContain("TapToStart", game);
		Assert.InRange(gm.levelCounter, 0, 7);
		// A level of levelCounter + 1 knives places that many icon clones.
		Assert.Equal(gm.levelCounter + 1, game.Count(l => l.StartsWith("KnifeIcon") && l.EndsWith("(Clone)")));
		Assert.Contains("Scoretext: 0", game);
		Assert.Contains(gm.InstantiateKnife.name, game);
		Assert.Equal("Knife3(Clone)", gm.InstantiateKnife.name);
		Assert.True(Knife.isKinematic);
	}

	[Fact]
	public void SwipeThrowsTheKnife_TapDoesNot()
	{
		Round();
		Do("touch 540 400");
		Assert.True(Knife.isKinematic);
		Do(Swipe);
		Assert.False(Knife.isKinematic);
		// forward minus (start - end) in viewport units, times forceSpeed; the spin capped at maxAngVel.
		Assert.Equal(new Vector3(0, 1000f / 1920 * 10, 10), Knife.velocity);
		// The host gives knife 0 a torqueRotation of 30, which is above its maxAngVel of 20.
		Assert.Equal(new Vector3(20, 0, 0), Knife.angularVelocity);
	}

	[Fact]
	public void BoardHitsScore_TheLastOneWins()
	{
		PlayerPrefs.SetInt("isKnife2Purchased", 1);
		PlayerPrefs.SetInt("Knife", 2);
		var gm = Round(2);
		Do(Swipe, "hit target");
		Assert.Contains("Scoretext: 1", Look());
		// After the first hit, the first icon's KnifeIconFull child goes inactive and the rest
		// stay as they were.
		Assert.False(gm.knifeobjs[0].transform.GetChild(0).gameObject.activeSelf);
		Assert.True(gm.knifeobjs[1].transform.GetChild(0).gameObject.activeSelf);
		var thrown = gm.InstantiateKnife;
		// The hit frame plus 0.4 s is too soon for the next knife; another 0.2 s is enough.
		Do("wait 0.4");
		Assert.Same(thrown, gm.InstantiateKnife);
		Do("wait 0.2");
		Assert.NotSame(thrown, gm.InstantiateKnife);
		Assert.Equal("Knife2(Clone)", gm.InstantiateKnife.name);
		Assert.True(Knife.isKinematic);
		Clear();
		while (GameManager.score < gm.levelCounter + 1) Do(Swipe, "hit target", "wait 0.6");
		Assert.False(Knife.GetComponent<PlayerFlipScript>().enabled);
		Do("wait 1");
		var done = Look();
		int hits = gm.levelCounter + 1;
		Assert.Contains("levelCompleteScoretext: " + hits, done);
		Assert.Contains("levelCompleteCash: " + hits, done);
		Assert.Contains("TotalCash: " + hits, done);
		Assert.DoesNotContain(done, l => l.StartsWith("KnifeIcon") || l.StartsWith("Scoretext"));
		Assert.Equal(hits, PlayerPrefs.GetInt("Cash"));
		// Output was cleared after the first hit, so this counts the interstitials of the level's
		// end alone.
		Do("wait 2");
		Assert.Equal(1, Count("interstitial shown"));
	}

	[Fact]
	public void GirlHitEndsTheRoundWithBlood_ObstacleWithout()
	{
		Round();
		Do(Swipe);
		var at = Knife.transform.position;
		Clear();
		Do("hit girl", "wait 0.1");
		// The blood appears where the knife stood when the hit was sent.
		Assert.Equal(at, GameObject.FindGameObjectWithTag("Blood").transform.position);
		Assert.Equal(1, Count("animator Injured true"));
		Assert.Equal(1, Count("interstitial shown"));
		var over = Look();
		Assert.Contains("GameOverPanel", over);
		Assert.Contains("levelFailScoretext: 0", over);
		Assert.DoesNotContain("pausebtn", over);

		// Reloads the menu within the same test so the obstacle case starts from a fresh round.
		Program.Start();
		Round();
		Do(Swipe);
		Clear();
		Do("hit TargetObject", "wait 0.1");
		Assert.Null(GameObject.FindGameObjectWithTag("Blood"));
		Assert.DoesNotContain(Lines, l => l.StartsWith("animator"));
		Assert.Equal(1, Count("interstitial shown"));
		Assert.Contains("GameOverPanel", Look());
	}

	[Fact]
	public void RewardedVideoRevives_SkipLeadsToGameOver()
	{
		PlayerPrefs.SetInt("isKnife4Purchased", 1);
		PlayerPrefs.SetInt("Knife", 4);
		var gm = Round(2);
		Do(Swipe, "hit target", "wait 0.6", Swipe, "hit girl", "wait 0.1");
		var dead = gm.InstantiateKnife;
		Clear();
		Do("call GameManager.RewardedVideobtn");
		Assert.Equal(1, Count("rewarded video shown"));
		Assert.Equal(1, Count("animator Idle true"));
		var game = Look();
		Assert.DoesNotContain("GameOverPanel", game);
		Assert.Contains("pausebtn", game);
		Assert.Equal(gm.levelCounter + 1, game.Count(l => l.StartsWith("KnifeIcon") && l.EndsWith("(Clone)")));
		Assert.Null(GameObject.FindGameObjectWithTag("Blood"));
		// A destroyed object still exists as a C# reference, so Assert.Null would fail; the
		// overloaded == reports it as null.
		Assert.True(dead == null);
		Assert.Equal("Knife4(Clone)", gm.InstantiateKnife.name);
		Assert.True(Knife.isKinematic);
		Assert.Equal(1, GameManager.score);

		Do("call GameManager.SkipBtn", "wait 0.1");
		game = Look();
		Assert.Contains("GameOverPanel", game);
		Assert.DoesNotContain("ContinuePanel", game);
		Assert.Contains("levelFailScoretext: 1", game);
	}

	[Fact]
	public void PauseStopsTime()
	{
		var gm = Round(2);
		Do(Swipe, "hit target");
		var thrown = gm.InstantiateKnife;
		Clear();
		// Pausing sets the time scale to 0, so the frames of the wait leave Time.time where it
		// was, and the thrown knife is not replaced.
		Do("call GameManager.Pausebtn", "wait 1");
		Assert.Equal(1, Count("interstitial shown"));
		Assert.Contains("pausepanel", Look());
		Assert.Same(thrown, gm.InstantiateKnife);
		Do("call GameManager.resumebtn", "wait 0.6");
		Assert.NotSame(thrown, gm.InstantiateKnife);
		// A swipe made while paused leaves the knife kinematic; after resume the same swipe throws
		// it.
		Do("call GameManager.Pausebtn", Swipe);
		Assert.True(Knife.isKinematic);
		Do("call GameManager.resumebtn", Swipe);
		Assert.False(Knife.isKinematic);
		Assert.DoesNotContain("pausepanel", Look());
	}

	[Fact]
	public void InGameShopBlocksThrows()
	{
		Round();
		Do("call GameManager.ShopBtn", Swipe);
		var shop = Look();
		Assert.Contains("shopPanel", shop);
		Assert.DoesNotContain("shopbtn", shop);
		Assert.DoesNotContain("pausebtn", shop);
		Assert.True(Knife.isKinematic);
		Do("call GameManager.BackBtn", Swipe);
		Assert.DoesNotContain("shopPanel", Look());
		Assert.False(Knife.isKinematic);
	}

	[Fact]
	public void RestartAndHomeLoadScenesWithTimeRunning()
	{
		var old = Round();
		Do("call GameManager.Pausebtn", "call GameManager.Restart");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, Application.loadedLevel);
		Do("call TaptoRestart.start");
		Assert.True(GameManager.instance);
		Assert.NotSame(old, GameManager.instance);
		Do("call GameManager.Pausebtn", "call GameManager.Home");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SceneHelpers()
	{
		var ads = AppodealDemo.instance;
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Round();
		// ChangeGravityAuto has set gravity to -3.5 by the time the round starts.
		Assert.Equal(new Vector3(0, -3.5f, 0), Physics.gravity);
		Assert.Same(ads, AppodealDemo.instance);
		Assert.Contains("AdManager", Look());
		GameObject.FindGameObjectWithTag("target").transform.position = new Vector3(2, 3, 4);
		Do("wait 0.02");
		// The camera follows the target at myPos: (2, 3, 4) + (0, 1, -10) = (2, 4, -6).
		Assert.Equal(new Vector3(2, 4, -6), Camera.main.transform.position);

		Do(Swipe, "hit girl");
		var blood = GameObject.FindGameObjectWithTag("Blood");
		var sprite = blood.GetComponent<SpriteRenderer>();
		// The blood stays opaque for about 1.9 s after the hit, is half faded 0.5 s later, is
		// inactive but not destroyed after another second, and is gone within 5 s more.
		Do("wait 1.9");
		Assert.Equal(1, sprite.color.a);
		Do("wait 0.5");
		Assert.InRange(sprite.color.a, 0.1f, 0.9f);
		Do("wait 1");
		Assert.False(blood.activeSelf);
		Assert.True(blood);
		Do("wait 5");
		Assert.True(blood == null);
	}

	[Fact]
	public void TapsAndOnScreenButtonsLoadScenes()
	{
		// Scenes 3 to 5 are not in the build, so each tap logs an error and the menu stays loaded.
		Do("tap NewGameScript3", "tap NewGameScript4", "tap NewGameScript5");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(3, Lines.Count(l => l.StartsWith("error: scene")));
		Do("tap NewGameScript", "call TaptoRestart.start", Swipe, "hit girl", "wait 0.1", "touch 250 80");
		Assert.Equal(0, Application.loadedLevel);
		Do("tap NewGameScript2", "call TaptoRestart.start", Swipe, "hit girl", "wait 0.1");
		Clear();
		// y = 80 from the bottom is GUI y 1920 - 80 = 1840; at x = 900 the right-hand on-screen
		// button reloads the game scene.
		Do("touch 900 80");
		Assert.Equal(1, Count("scene 1 loaded"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AdsShowThroughTheAndroidClientAndCallBack()
	{
		var gm = Round();
		Clear();
		AppodealDemo.instance.ShowBanner();
		AppodealDemo.instance.showInterstitial();
		AppodealDemo.instance.showRewardedVideo();
		// The Android stub calls the listeners back at once, so every callback line follows its
		// show line in the same call.
		Assert.Equal(new[] { "banner shown", "onBannerLoaded isPrecache False", "onBannerShown", "interstitial shown",
			"rewarded video shown", "onRewardedVideoFinished" }, Lines);
		Assert.True(gm.checkShowRewardVideo);
	}
}
