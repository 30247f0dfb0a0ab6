/*
 * Each test rebuilds the scene with Program.BuildScene, drives it one frame per Program.Step, and
 * checks the returned screen line, which widgets are active, the static GameData, Player and Play
 * fields, and PlayerPrefs. Console output is captured, so the lines the Ads and U3dCallAndroid
 * stubs log can be compared as one string. All of this state is static and shared, so tests run
 * one at a time and each one sets the values it relies on before opening.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the start's scene and plays it by name, as a user taps.
public class GameTests {
	StringWriter log = new StringWriter();

	/// <summary>
	/// The blank step runs one frame, so every script's Start has run before any tap.
	/// </summary>
	string Open(GameState state) {
		Console.SetOut(log);
		Program.BuildScene(state);
		return Program.Step("");
	}

	/// <summary>
	/// Joins the logged lines with single spaces, so "A\nB\n" compares as "A B".
	/// </summary>
	string Logged() { return string.Join(" ", log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)); }

	static bool Shown(string name) { return Program.widgets[name].gameObject.active; }

	/// <summary>
	/// Eight indexes because Program.Fill makes eight gunsTexture widgets; the result lists the
	/// active gun icons.
	/// </summary>
	static int[] Guns(string script) { return Enumerable.Range(0, 8).Where(i => Shown(script + ".gunsTexture[" + i + "]")).ToArray(); }

	/// <summary>
	/// BuildScene resets GameData.gameState but not these flags, so a game over or sight left by
	/// one test would carry into the next.
	/// </summary>
	static void Playing() {
		Player.bGameOver = false;
		Player.bSight = false;
		Player.bHide = false;
		Play.bBack = false;
	}

	[Fact]
	public void MenuShowsCountsOncePerVisit() {
		GameData.medicalCount = 4;
		GameData.coinCount = 50;
		GameData.curSelectedGun = 2;
		Assert.EndsWith("| MenuSniper.medicalCount=4 MenuSniper.coinsCount=50 MenuSniper.mode=Mode:DEFAULT_MODE", Open(GameState.GAMEMENU));
		Assert.Equal(new[] { 2 }, Guns("MenuSniper"));
		// The next frame still shows 50, so the label is written on entering the menu, not every
		// frame.
		GameData.coinCount = 60;
		Assert.Contains("coinsCount=50 ", Program.Step(""));
	}

	[Fact]
	public void SoundIconFollowsAndTapFlips() {
		GameData.isSound = true;
		Open(GameState.GAMEMENU);
		Assert.True(Shown("MenuSniper.soundOpenTexture") && !Shown("MenuSniper.soundCloseTexture"));
		// The open and close icons share one pixelInset slot in Program.Make, so either name taps
		// the same point and only the active icon takes it.
		Program.Step("MenuSniper.soundOpenTexture");
		Assert.False(GameData.isSound);
		Program.Step("MenuSniper.soundCloseTexture");
		Assert.True(GameData.isSound);
		Program.Step("");
		Assert.True(Shown("MenuSniper.soundOpenTexture") && !Shown("MenuSniper.soundCloseTexture"));
	}

	[Theory]
	[InlineData("settingTexture", StoreState.StoreSetting, 0)]
	[InlineData("modeTexture", StoreState.StoreSetting, 0)]
	[InlineData("addMedicalTexture", StoreState.StoreMedical, 0)]
	[InlineData("switchWeaponsTexture", StoreState.StoreWeapons, 0)]
	[InlineData("addCoinsTexture", StoreState.StoreCoins, 1000)]
	public void MenuButtonsOpenTheStore(string button, StoreState page, int coinsAdded) {
		GameData.coinCount = 100;
		PlayerPrefs.SetInt("coinCount", 100);
		// 9 is no StoreState member, so the page check passes only if the tap wrote the page.
		Store.storeState = (StoreState)9;
		Open(GameState.GAMEMENU);
		Assert.Equal("GAMESTORE | MenuSniper.storeObj[0] |", Program.Step("MenuSniper." + button));
		Assert.Equal(page, Store.storeState);
		Assert.Equal((100 + coinsAdded, 100 + coinsAdded), (GameData.coinCount, PlayerPrefs.GetInt("coinCount", 0)));
	}

	[Theory]
	[InlineData(0, 1, true)]
	[InlineData(1, 2, true)]
	[InlineData(2, 3, false)]
	public void MapsPickTheMapAndOpenWeapons(int button, int map, bool lookDown) {
		// Each map's level is ten plus its number, so level_DefaultMode shows which map's level
		// was copied; bLookDownMap starts opposite to the expected value.
		GameData.level_DefaultMode_MAP1 = 11;
		GameData.level_DefaultMode_MAP2 = 12;
		GameData.level_DefaultMode_MAP3 = 13;
		GameData.bLookDownMap = !lookDown;
		Open(GameState.GAMEMENU);
		Assert.StartsWith("GAMESTORE | MenuSniper.storeObj[0]", Program.Step("MenuSniper.mapsTexture[" + button + "]"));
		Assert.Equal((map, lookDown, 10 + map), (GameData.curMap, GameData.bLookDownMap, GameData.level_DefaultMode));
		Assert.Equal(StoreState.StoreWeapons, Store.storeState);
	}

	[Theory]
	[InlineData("MenuSniper.rateTexture", "U3dCallAndroid.rateGame")]
	[InlineData("MenuSniper.moreTexture", "U3dCallAndroid.ShowMoreGames Ads.showAllAds")]
	[InlineData("MenuSniper.shareTexture", "U3dCallAndroid.ShareOther")]
	[InlineData("MenuSniper.mygame", "U3dCallAndroid.OpenDownload com.example.game")]
	[InlineData("Escape", "Ads.showAllAds U3dCallAndroid.showRateGameExit")]
	public void MenuPlatformCalls(string input, string calls) {
		Open(GameState.GAMEMENU);
		Program.Step(input);
		Assert.Equal(calls, Logged());
	}

	[Fact]
	public void ExitShowsAdsThenExitAdsOneSecondLater() {
		Open(GameState.GAMEMENU);
		Program.Step("MenuSniper.exitTexture");
		// Open's frame ends at ms 100, so a one-second Invoke made in the tap's frame is due at
		// 1100; the nine blank frames run at 200 to 1000, and only the tenth, at 1100, reaches it.
		for (int i = 0; i < 9; i++) {
			Program.Step("");
		}
		Assert.Equal("Ads.showAllAds", Logged());
		Program.Step("");
		Assert.Equal("Ads.showAllAds U3dCallAndroid.OpenExitAds", Logged());
	}

	[Fact]
	public void CreateMapReplacesTheMapAtFrameEnd() {
		Open(GameState.GAMEMENU);
		MenuSniper.menuSniper.CreateMap(0);
		MenuSniper.menuSniper.CreateMap(2);
		// Destroy takes effect only at the end of Engine.Frame, so both clones are still found;
		// the prefabs were removed from Engine.objects and are never counted.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("MAP").Length);
		Program.Step("");
		Assert.Equal("MenuSniper.maps[2](Clone)", GameObject.FindGameObjectsWithTag("MAP").Single().name);
	}

	[Fact]
	public void PopMsgEndsPlayAndAsksForRatingFourTimes() {
		Playing();
		GameData.rateCount = 0;
		GameData.gunBullets[1] = 7;
		Open(GameState.GAMEPLAY);
		for (int i = 0; i < 5; i++) {
			Messenger<string, int>.Broadcast("PopMsg", "Game over", 2);
		}
		Assert.True(Player.bGameOver);
		Assert.Equal(7, PlayerPrefs.GetInt("gunBullets1", 0));
		Assert.Equal((4, 4), (GameData.rateCount, PlayerPrefs.GetInt("rateCount", 0)));
		string screen = Program.Step("");
		Assert.Contains(" Msg.msgObjs[0] |", screen);
		Assert.EndsWith(" Msg.msgLabel=Game over", screen);
		// The four rating prompts are logged one frame after the message shows, the five ad calls
		// a frame after that.
		Program.Step("");
		string prompts = string.Join(" ", Enumerable.Repeat("U3dCallAndroid.showRateGame", 4));
		Assert.Equal(prompts, Logged());
		Program.Step("");
		Assert.Equal(prompts + string.Concat(Enumerable.Repeat(" Ads.showAllAds", 5)), Logged());
	}

	[Theory]
	[InlineData(1, "GAMEMENU")]
	[InlineData(2, "GAMEMENU")]
	[InlineData(0, "GAMEPLAY")]
	public void OkClosesTheBoxAndIndexOneOrTwoGoesBack(int index, string next) {
		Playing();
		Open(GameState.GAMEPLAY);
		Messenger<string, int>.Broadcast("PopMsg", "m", index);
		// Splitting at " Play.gunClip" drops the HUD labels, leaving the state and page list: the
		// message page is gone after OK.
		Assert.Equal("GAMEPLAY | Play.playObjs[0] |", Program.Step("Msg.okTexture").Split(" Play.gunClip")[0]);
		Assert.StartsWith(next, Program.Step(""));
	}

	[Fact]
	public void UpdatePlayDataFillsTheHud() {
		Playing();
		Open(GameState.GAMEPLAY);
		GameData.curSelectedGun = 1;
		GameData.gunBullets[1] = 7;
		GameData.gunsBulletsClip[1] = 10;
		GameData.medicalCount = 2;
		GameData.coinCount = 30;
		GameData.level_DefaultMode = 5;
		Player.lifeValue = 90;
		// Play.level is hidden first, so seeing it listed shows updatePlayData turns it back on;
		// life 90 of 100 gives the slider 0.9.
		Program.widgets["Play.level"].gameObject.active = false;
		Messenger.Broadcast("updatePlayData");
		Assert.EndsWith("| Play.gunClip=7/10 Play.medicalCount=2 Play.coinsCount=30 Play.level=5 Play.bloodV=90/100", Program.Step(""));
		Assert.Equal(0.9f, ((UISlider)Program.widgets["Play.bloodValue"]).sliderValue, 3);
	}

	[Fact]
	public void EnteringPlayShowsTheSelectedGun() {
		Playing();
		GameData.curSelectedGun = 3;
		GameData.medicalCount = 6;
		Assert.Contains("Play.medicalCount=6 ", Open(GameState.GAMEPLAY));
		Assert.Equal(new[] { 3 }, Guns("Play"));
	}

	[Fact]
	public void ScopeShowsZoomAndSliderSetsFov() {
		Playing();
		Open(GameState.GAMEPLAY);
		Assert.Equal((false, true, true), (Shown("Play.cameraFovS"), Shown("Play.backTexture"), Shown("Play.switchTexture")));
		Player.bSight = true;
		Program.Step("");
		Assert.Equal((true, false, false), (Shown("Play.cameraFovS"), Shown("Play.backTexture"), Shown("Play.switchTexture")));
		UISlider slider = (UISlider)Program.widgets["Play.cameraFovS"];
		Play play = GameObject.Find("Play").GetComponent<Play>();
		slider.sliderValue = 0.5f;
		play.DoCameraFovS();
		Assert.Equal(40f, Camera.mainCamera.fov);
		slider.sliderValue = 0.54f;
		play.DoCameraFovS();
		Assert.Equal(40f, Camera.mainCamera.fov);
	}

	[Theory]
	[InlineData("Play.backTexture", false)]
	[InlineData("Escape", false)]
	[InlineData("Escape", true)]
	public void BackReturnsToTheMenu(string input, bool menuUpdatesLast) {
		Playing();
		GameData.gunBullets[2] = 3;
		Open(GameState.GAMEPLAY);
		if (menuUpdatesLast) {
			// Engine.Frame runs scripts in Engine.objects order, so moving MenuSniper last makes
			// its Update run after Play's in the Escape frame.
			GameObject menu = GameObject.Find("MenuSniper");
			Engine.objects.Remove(menu);
			Engine.objects.Add(menu);
		}
		// These enemies are made after Open and must be gone after the back frame.
		new GameObject("alive") { tag = "Gangsters" };
		new GameObject("dead") { tag = "GangstersDeath" };
		Assert.StartsWith("GAMEMENU | MenuSniper.menuObj[0] |", Program.Step(input));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Gangsters").Concat(GameObject.FindGameObjectsWithTag("GangstersDeath")));
		Assert.Equal(3, PlayerPrefs.GetInt("gunBullets2", 0));
		Assert.Equal("Ads.showAllAds Ads.displayAdmob", Logged());
	}

	[Fact]
	public void AfterGameOverTapsAreIgnoredUntilTheBoxAsks() {
		Playing();
		Open(GameState.GAMEPLAY);
		Player.bGameOver = true;
		Assert.StartsWith("GAMEPLAY", Program.Step("Play.backTexture"));
		Play.bBack = true;
		Assert.StartsWith("GAMEMENU", Program.Step(""));
	}

	[Theory]
	[InlineData(90, 2, 100, 1)]
	[InlineData(50, 2, 70, 1)]
	[InlineData(100, 2, 100, 2)]
	[InlineData(50, 0, 50, 0)]
	public void MedkitHealsTwentyUpToFull(int life, int medkits, int lifeAfter, int medkitsAfter) {
		Playing();
		Player.lifeValue = life;
		GameData.medicalCount = medkits;
		PlayerPrefs.SetInt("medicalCount", medkits);
		Open(GameState.GAMEPLAY);
		// A medkit adds 20 capped at 100: 90 goes to 100, 50 to 70, full life uses none, and with
		// no medkits life stays 50.
		Assert.Contains("Play.bloodV=" + lifeAfter + "/100", Program.Step("Play.medicalTexture"));
		Assert.Equal((lifeAfter, medkitsAfter), (Player.lifeValue, PlayerPrefs.GetInt("medicalCount", -1)));
	}

	[Fact]
	public void HideLowersThePlayerAndNoHideRaisesIt() {
		Playing();
		Open(GameState.GAMEPLAY);
		Transform player = GameObject.Find("_Player").transform;
		// noHideTexture shares its pixelInset with hideTexture, so either name taps the same
		// point; hideHeight is 1, so hiding moves the player to y -1 and back to 0.
		Program.Step("Play.noHideTexture");
		Assert.True(Player.bHide);
		Assert.Equal(-1f, player.position.y);
		Program.Step("");
		Assert.True(Shown("Play.hideTexture") && !Shown("Play.noHideTexture"));
		Program.Step("Play.hideTexture");
		Assert.False(Player.bHide);
		Assert.Equal(0f, player.position.y);
	}

	[Theory]
	[InlineData(6, 7)]
	[InlineData(7, 2)]
	[InlineData(4, 6)]
	public void SwitchWeaponCyclesGuns(int gun, int next) {
		Playing();
		GameData.curSelectedGun = gun;
		GameData.curSelectedAwp = 2;
		Open(GameState.GAMEPLAY);
		// Gun 6 goes to 7, gun 7 back to the sniper rifle in curSelectedAwp (2), and sniper rifle
		// 4 to 6; the next frame shows only that icon.
		Program.Step("Play.switchTexture");
		Assert.Equal(next, GameData.curSelectedGun);
		Program.Step("");
		Assert.Equal(new[] { next }, Guns("Play"));
	}
}
