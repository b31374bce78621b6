/*
 * Drives the full menu scene from Scenes.Register through Host by tapping paths and running
 * frames. It asserts on PlayerPrefs keys and on the text Host.Describe gives, where buttons read
 * [path], with " (off)" when disabled, and texts read path: text. Each test starts with Open,
 * which resets, loads "game" and runs two frames. Most tests end by checking that Host.errors is
 * empty, so an exception caught from any script message fails the test.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Static, so it outlives each test; Open clears it and points Host.output at it every time.
	/// </summary>
	static readonly List<string> printed = new List<string>();

	static void Open(bool firstStart = false)
	{
		Host.Reset();
		printed.Clear();
		Host.output = printed.Add;
		// Without arena1 the menu treats the run as a first start, giving 800 points and the
		// tutorial. arena1 also holds the arena's medal level, with 0 shown as locked, 1 as
		// nomedal and 3 as silver in the tests below.
		if (!firstStart) PlayerPrefs.SetInt("arena1", 1);
		Scenes.Register();
		Host.Load("game");
		Host.Frames(2);
	}

	static void Tap(string path)
	{
		Host.Tap(path);
		// Runs one frame after the tap, so results that appear during the frame's update or GUI
		// pass are in place before asserting.
		Host.Frame();
	}

	/// <summary>
	/// If Host.Find gives null this throws rather than returning null, so it suits only paths
	/// expected to exist.
	/// </summary>
	static T Get<T>(string path) where T : Component => (T)Host.Find(path).GetComponent(typeof(T));
	/// <summary>
	/// The trailing newline lets a "[path]" plus newline check match the last line too, and such a
	/// check fails when the button carries " (off)".
	/// </summary>
	static string Shown() => Host.Describe() + "\n";
	/// <summary>
	/// Lowercase hex MD5 of the device identifier plus "noad". The tests expect this value in
	/// removeads to drop the adMob object, while "0123" leaves it in place.
	/// </summary>
	static string PurchaseKey() => Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(SystemInfo.deviceUniqueIdentifier + "noad")));

	[Fact]
	public void FirstStartGivesMoneyAndTutorialThenExitQuits()
	{
		Open(true);
		// A first start grants 800 points, and the reload further down must still read 800, so the
		// grant happens once.
		Assert.Equal(800, PlayerPrefs.GetInt("points"));
		Assert.Contains("/menumain/points: $ 800", Shown());
		// The tutorial turns play off, so tapping it opens no level list.
		Assert.Contains("[/menubuttons/play] (off)", Shown());
		Tap("/menubuttons/play");
		Assert.Null(Host.Find("/levels/arena1"));

		Tap("/tutorial/firstpage/tutorial1");
		Assert.Contains("[/tutorial/lastpage/tutoriallast]\n", Shown());
		Assert.Contains("[/menubuttons/play] (off)", Shown());
		// Paging to the last page keeps play off; finishing removes the tutorial and turns every
		// button back on.
		Tap("/tutorial/lastpage/tutoriallast");
		Assert.DoesNotContain("tutorial", Shown());
		Assert.DoesNotContain("(off)", Shown());

		Host.Load("game");
		Host.Frames(2);
		Assert.Equal(800, PlayerPrefs.GetInt("points"));
		Assert.DoesNotContain("tutorial", Shown());
		Tap("/menubuttons/exit");
		Assert.True(Host.quit);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MenuRaisesPointsShowsInfoAddsLikeBonusOnceAndKeepsAdsWithoutKey()
	{
		Open();
		// A negative balance shows as $ 0 after one frame. The info text is shown once and then
		// cleared from PlayerPrefs.
		PlayerPrefs.SetInt("points", -50);
		PlayerPrefs.SetString("info", "Race over");
		Host.Frame();
		Assert.Contains("/menumain/points: $ 0", Shown());
		Assert.Contains("/dialogue/guitext: Race over", Shown());
		Assert.Equal("", PlayerPrefs.GetString("info"));
		Tap("/dialogue/ok");

		// The like flag brings a thank-you dialogue, and after ok and two frames the points end at
		// 2000 with the dialogue gone for good.
		PlayerPrefs.SetInt("fbpageliked", 1);
		Host.Frame();
		Assert.Contains("Thanks for Like!", Shown());
		Tap("/dialogue/ok");
		Host.Frames(2);
		Assert.Equal(2000, PlayerPrefs.GetInt("points"));
		Assert.DoesNotContain("Thanks", Shown());

		// With fbwaitforcheck set, loading the menu creates fblikecheck and clears the flag. A
		// removeads value that is not the key keeps adMob.
		PlayerPrefs.SetInt("fbwaitforcheck", 1);
		PlayerPrefs.SetString("removeads", "0123");
		Host.Load("game");
		Host.Frames(2);
		Assert.NotNull(Host.Find("fblikecheck"));
		Assert.Equal(0, PlayerPrefs.GetInt("fbwaitforcheck"));
		Assert.NotNull(Host.Find("/adMob"));

		// With the right key adMob is gone, and fblikecheck is not made again because the previous
		// load cleared the flag.
		PlayerPrefs.SetString("removeads", PurchaseKey());
		Host.Load("game");
		Host.Frames(2);
		Assert.Null(Host.Find("/adMob"));
		Assert.Null(Host.Find("fblikecheck"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ButtonsShowAndHideGroupsAndGarageMovesCamera()
	{
		Open();
		// Options and back swap the options panel and the main buttons, checked by whether their
		// paths can be found.
		Tap("/menubuttons/options");
		Assert.NotNull(Host.Find("/optionspanel/low"));
		Assert.Null(Host.Find("/menubuttons/play"));
		Tap("/optionspanel/back");
		Assert.Null(Host.Find("/optionspanel/low"));
		Assert.NotNull(Host.Find("/menubuttons/play"));

		Tap("/menubuttons/garrage");
		Assert.Null(Host.Find("/menubuttons/play"));
		Assert.NotNull(Host.Find("caronly"));
		Assert.Contains("/garrage/carname: dongy", Shown());
		// A hundred frames let the main camera settle within 0.5 units of the garage view point.
		Host.Frames(100);
		Assert.True(Vector3.Distance(Host.Find("Main Camera").transform.position, Host.Find("garrageview1").transform.position) < 0.5f);
		Tap("/garrage/next");
		Assert.Contains("/garrage/carname: carol", Shown());
		// The power bar reads 20 wide for carol, which has no upgrades; the upgrade test below
		// reads 40 for dongy after one upgrade.
		Assert.Equal(20f, Get<GUITexture>("/garrage/powerbar").pixelInset.width, 3);

		Tap("/garrage/backfromgarrage");
		Assert.Null(Host.Find("caronly"));
		Assert.NotNull(Host.Find("/menubuttons/play"));
		// Leaving the garage puts the selected car, dongy, back on menucar and drops the carol
		// clone browsed last.
		Assert.NotNull(Host.Find("/menucar/dongy(Clone)"));
		Assert.Null(Host.Find("/menucar/carol(Clone)"));
		Host.Frames(100);
		Assert.True(Vector3.Distance(Host.Find("Main Camera").transform.position, Host.Find("menuview3").transform.position) < 0.5f);
		Transform wheels = Host.Find("/menucar/dongy(Clone)/wheelscolliders").transform;
		float front = wheels.Find("fl").GetComponent<WheelCollider>().forwardFriction.stiffness;
		// The menu car's rear wheels get ten times the front wheel's forward stiffness.
		Assert.Equal(10 * front, wheels.Find("rl").GetComponent<WheelCollider>().forwardFriction.stiffness);
		Assert.Equal(10 * front, wheels.Find("rr").GetComponent<WheelCollider>().forwardFriction.stiffness);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DialogueConfirmAndConfirmBuySetStatusAndReenableButtons()
	{
		Open();
		menudialogue dialogue = Get<menudialogue>("dialogue");
		// confirmbuy shows buy but not ok and turns the main buttons off until a choice is made.
		// The tapped button's name becomes status and is printed as a line ending " - buy".
		dialogue.confirmbuy("Buy it?");
		Host.Frame();
		Assert.Contains("/dialogue/guitext: Buy it?", Shown());
		Assert.Contains("[/dialogue/buy]\n", Shown());
		Assert.DoesNotContain("/dialogue/ok", Shown());
		Assert.Contains("[/menubuttons/play] (off)", Shown());
		Tap("/dialogue/buy");
		Assert.Equal("buy", dialogue.status);
		Assert.DoesNotContain("dialogue", Shown());
		Assert.DoesNotContain("(off)", Shown());

		// confirm shows ok and cancel but not buy, and cancel re-enables the menu as well.
		dialogue.confirm("Sure?");
		Host.Frame();
		Assert.Contains("[/dialogue/ok]\n", Shown());
		Assert.DoesNotContain("/dialogue/buy", Shown());
		Tap("/dialogue/cancel");
		Assert.Equal("cancel", dialogue.status);
		Assert.DoesNotContain("(off)", Shown());
		Assert.Contains(printed, l => l.EndsWith(" - buy"));
		Assert.Contains(printed, l => l.EndsWith(" - cancel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GarageBrowsesPaintsBuysAndSelectsCars()
	{
		Open();
		PlayerPrefs.SetInt("points", 5000);
		Tap("/menubuttons/garrage");
		// previous from dongy gives haizler and next returns to dongy; because carol, which
		// follows dongy, is index 1, browsing wraps round from the first car.
		Tap("/garrage/previous");
		Assert.Contains("/garrage/carname: haizler", Shown());
		Host.Frames(20);
		Tap("/garrage/next");
		Assert.Contains("/garrage/carname: dongy", Shown());
		// select is off for the car already selected.
		Assert.Contains("[/garrage/select] (off)", Shown());
		Host.Frames(20);
		Tap("/garrage/colour3");
		// colour3 stores colour index 2 under the clone name plus "color", retextures the body
		// with dongygreen through its per-renderer materials, and dims its own button to 0.5.
		Assert.Equal(2, PlayerPrefs.GetInt("dongy(Clone)color"));
		Assert.Equal("dongygreen", Host.Find("/menucar/dongy(Clone)/carosery").renderer.materials[0].GetTexture("_MainTex").name);
		Assert.Equal(0.5f, Get<Joystick>("/garrage/colour3").opacity);

		Host.Frames(20);
		Tap("/garrage/next");
		Assert.Contains("[/garrage/buy]\n", Shown());
		Tap("/garrage/buy");
		// carol costs 4000, so 5000 − 4000 leaves 1000. Owning it stores 1 under its clone name,
		// and select stores its index 1 in selectedcar.
		Assert.Contains("Cost: $ 4000", Shown());
		Tap("/dialogue/buy");
		Assert.Equal(1, PlayerPrefs.GetInt("carol(Clone)"));
		Assert.Equal(1000, PlayerPrefs.GetInt("points"));
		Tap("/garrage/select");
		Assert.Equal(1, PlayerPrefs.GetInt("selectedcar"));

		Host.Frames(20);
		Tap("/garrage/next");
		Tap("/garrage/buy");
		// caldera needs 9000, more than the 1000 left, so nothing is bought and points stay at
		// 1000.
		Assert.Contains("/dialogue/guitext: You do not have enough money for this car. \n You need 9000 $.", Shown());
		Tap("/dialogue/ok");
		Assert.Equal(0, PlayerPrefs.GetInt("caldera(Clone)"));
		Assert.Equal(1000, PlayerPrefs.GetInt("points"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GarageUpgradesForPriceAndRefusesMaxUnownedAndPoor()
	{
		Open();
		PlayerPrefs.SetInt("points", 1000);
		// Brake is preset to 3 so that the brake upgrade hits its maximum.
		PlayerPrefs.SetInt("dongy(Clone)brake", 3);
		Tap("/menubuttons/garrage");
		Tap("/garrage/power");
		// The first power upgrade costs 800, so 1000 − 800 leaves 200, motor goes from 0 to 1, and
		// the bar widens to 40.
		Assert.Contains("/dialogue/guitext: Upgrade power to level 2?\nCost: $ 800", Shown());
		Tap("/dialogue/buy");
		Assert.Equal(1, PlayerPrefs.GetInt("dongy(Clone)motor"));
		Assert.Equal(200, PlayerPrefs.GetInt("points"));
		Assert.Equal(40f, Get<GUITexture>("/garrage/powerbar").pixelInset.width, 3);

		Tap("/garrage/speed");
		// Speed also costs 800 here, more than the 200 left, so it is refused.
		Assert.Contains("/dialogue/guitext: You do not have enough money. \n You need 800 $.", Shown());
		Tap("/dialogue/ok");
		Tap("/garrage/brake");
		Assert.Contains("/dialogue/guitext: You have reached the maximum level of brake.", Shown());
		Tap("/dialogue/ok");

		PlayerPrefs.SetInt("points", 5000);
		Tap("/garrage/health");
		// Cancelling a health upgrade stores nothing even with 5000 points. An unowned car refuses
		// any upgrade and charges nothing.
		Tap("/dialogue/cancel");
		Assert.Equal(0, PlayerPrefs.GetInt("dongy(Clone)damage"));
		Tap("/garrage/next");
		Tap("/garrage/power");
		Assert.Contains("/dialogue/guitext: You can't upgrade car untill you buy it.", Shown());
		Tap("/dialogue/ok");
		Assert.Equal(0, PlayerPrefs.GetInt("carol(Clone)motor"));
		Assert.Equal(5000, PlayerPrefs.GetInt("points"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LockedArenaIsBoughtThenOpensDifficultyAndMedalFollowsLevel()
	{
		Open();
		PlayerPrefs.SetInt("arena1", 0);
		PlayerPrefs.SetInt("points", 500);
		Tap("/menubuttons/play");
		// arena1 at 0 shows the locked medal. Buying costs 1000: it is refused at 500, and at 1500
		// it leaves 500 and sets arena1 to 1, shown as nomedal.
		Assert.Equal("locked", Get<GUITexture>("/levels/arena1/medal").texture.name);
		Tap("/levels/arena1");
		Assert.Contains("/dialogue/guitext: You do not have enough money. \n You need 1000 $.", Shown());
		Tap("/dialogue/ok");

		PlayerPrefs.SetInt("points", 1500);
		Tap("/levels/arena1");
		Assert.Contains("/dialogue/guitext: Buy Arena 1?\nCost: $ 1000", Shown());
		Tap("/dialogue/buy");
		Assert.Equal(1, PlayerPrefs.GetInt("arena1"));
		Assert.Equal(500, PlayerPrefs.GetInt("points"));
		Assert.Equal("nomedal", Get<GUITexture>("/levels/arena1/medal").texture.name);

		Tap("/levels/arena1");
		// Opening an owned arena shows the difficulty picker and turns the level buttons off. A
		// later arena1 of 3 shows silver after one frame.
		Assert.Contains("[/difficulty/easy]\n", Shown());
		Assert.Contains("[/levels/arena1] (off)", Shown());
		PlayerPrefs.SetInt("arena1", 3);
		Host.Frame();
		Assert.Equal("silver", Get<GUITexture>("/levels/arena1/medal").texture.name);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EasyStartsTheRace()
	{
		Open();
		Tap("/menubuttons/play");
		Tap("/levels/arena1");
		Tap("/difficulty/easy");
		Assert.Equal("arena1", Application.loadedLevelName);
		// easy stores difficulty 0 and loads arena1 at once.
		Assert.Equal(0, PlayerPrefs.GetInt("actualdifficulty"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LockedDifficultiesExplainAndPickerReturnsAfterOk()
	{
		Open();
		// actualdifficulty 1 alone does not unlock medium: with arena1 at 1, medium is dimmed to
		// 0.1 and asks for bronze, while hard asks for silver.
		PlayerPrefs.SetInt("actualdifficulty", 1);
		Tap("/menubuttons/play");
		Tap("/levels/arena1");
		Assert.Equal(0.1f, Get<Joystick>("/difficulty/medium").opacity);
		Tap("/difficulty/medium");
		// The picker hides while the message shows and returns after ok; backbutton closes it and
		// turns the menu back on.
		Assert.Null(Host.Find("/difficulty/easy"));
		Assert.Contains("/dialogue/guitext: You must win bronze medal to unlock \n medium difficulty.", Shown());
		Tap("/dialogue/ok");
		Assert.Contains("[/difficulty/easy]\n", Shown());
		Tap("/difficulty/hard");
		Assert.Contains("You must win silver medal", Shown());
		Tap("/dialogue/ok");
		Tap("/difficulty/backbutton");
		Assert.Null(Host.Find("/difficulty/easy"));
		Assert.DoesNotContain("(off)", Shown());

		PlayerPrefs.SetInt("arena1", 3);
		Tap("/levels/arena1");
		// With arena1 at 3, hard reads 0.7 opacity and starts the race with actualdifficulty 2.
		Assert.Equal(0.7f, Get<Joystick>("/difficulty/hard").opacity);
		Tap("/difficulty/hard");
		Assert.Equal("arena1", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("actualdifficulty"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WinAtCurrentLeagueUnlocksNextDifficultyOnce()
	{
		Open();
		// A first place in arena1 at level 1 raises arena1 to 2, unlocks medium with a message and
		// resets lastposition to 4. The same win at level 2 changes nothing and shows no dialogue.
		PlayerPrefs.SetString("actuallevel", "arena1");
		PlayerPrefs.SetInt("lastposition", 1);
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("arena1"));
		Assert.Equal(4, PlayerPrefs.GetInt("lastposition"));
		Assert.Contains("/dialogue/guitext: Congratulations! You won in bronze league.\n Medium difficulty was unlocked.", Shown());
		Tap("/dialogue/ok");

		PlayerPrefs.SetInt("lastposition", 1);
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("arena1"));
		Assert.DoesNotContain("dialogue", Shown());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OptionsSetQualityMusicAndEffects()
	{
		Open();
		// Quality starts at Good so both changes show: low gives Fastest and high gives Fantastic,
		// with the chosen button at 0.7 opacity and the others at 0.3.
		QualitySettings.currentLevel = QualityLevel.Good;
		Tap("/menubuttons/options");
		Tap("/optionspanel/low");
		Host.Frame();
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.Equal(0.7f, Get<Joystick>("/optionspanel/low").opacity);
		Assert.Equal(0.3f, Get<Joystick>("/optionspanel/medium").opacity);
		Tap("/optionspanel/high");
		Host.Frame();
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Assert.Equal(0.3f, Get<Joystick>("/optionspanel/low").opacity);

		// Music off sets the music source's pitch to 0 and on restores 1, while the effect buttons
		// store 1 and 0 in effectoff.
		Tap("/optionspanel/musicoff");
		Host.Frame();
		Assert.Equal(0f, Get<AudioSource>("/music").pitch);
		Assert.Equal(0.7f, Get<Joystick>("/optionspanel/musicoff").opacity);
		Host.Frames(20);
		Tap("/optionspanel/musicon");
		Host.Frame();
		Assert.Equal(1f, Get<AudioSource>("/music").pitch);
		Tap("/optionspanel/effectoff");
		Assert.Equal(1, PlayerPrefs.GetInt("effectoff"));
		Host.Frames(20);
		Tap("/optionspanel/effecton");
		Assert.Equal(0, PlayerPrefs.GetInt("effectoff"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StoreAndLinkButtonsSetTheirFlags()
	{
		Open();
		Tap("/store/removeads");
		Tap("/store/addcoins");
		// Both store buttons set their flag to 1. The adMob tap right after them leaves
		// advertlastclick empty, and one after 20 frames stores today's date as MM/dd/yyyy.
		Assert.Equal(1, PlayerPrefs.GetInt("noads"));
		Assert.Equal(1, PlayerPrefs.GetInt("addcoins"));
		Tap("/adMob");
		Assert.Equal("", PlayerPrefs.GetString("advertlastclick"));
		Host.Frames(20);
		Tap("/adMob");
		Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), PlayerPrefs.GetString("advertlastclick"));

		Tap("/menubuttons/about");
		Tap("/aboutpanel/donate");
		// The donate link is checked through the OpenURL line written to the output.
		Assert.Contains("OpenURL: http://games.example/donate.html", printed);
		Tap("/aboutpanel/facebook");
		// facebook sets fbwaitforcheck and creates fblikecheck at once. The about panel's
		// removeads sets noads again and returns to the main buttons.
		Assert.Equal(1, PlayerPrefs.GetInt("fbwaitforcheck"));
		Assert.NotNull(Host.Find("fblikecheck"));
		PlayerPrefs.SetInt("noads", 0);
		Tap("/aboutpanel/removeads");
		Assert.Equal(1, PlayerPrefs.GetInt("noads"));
		Assert.NotNull(Host.Find("/menubuttons/play"));

		PlayerPrefs.SetString("advertlastclick", "");
		Tap("/adMob");
		// Losing focus after an adMob tap records advertlastclick even though it was just cleared.
		Host.Focus(false);
		Assert.NotEqual("", PlayerPrefs.GetString("advertlastclick"));
		PlayerPrefs.SetInt("noads", 0);
		PlayerPrefs.SetString("removeads", PurchaseKey());
		// With the valid key stored, removeads shows a notice instead of setting noads, and adMob
		// is gone after the frame.
		Tap("/store/removeads");
		Host.Frame();
		Assert.Contains("/dialogue/guitext: You have already removed ads.", Shown());
		Assert.Equal(0, PlayerPrefs.GetInt("noads"));
		Assert.Null(Host.Find("/adMob"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LevelButtonsLeaveNetworkGameAndReloadCurrentLevel()
	{
		Open();
		// A server on a free port makes this peer a server, and the multiplayer button disconnects
		// it before loading the multiplayer level.
		Assert.Equal(NetworkConnectionError.NoError, Network.InitializeServer(4, MultiplayerTests.FreePort(), false));
		Assert.Equal(NetworkPeerType.Server, Network.peerType);
		Tap("/menubuttons/multiplayer");
		Assert.Equal("multiplayer", Application.loadedLevelName);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);

		Host.Load("arena1");
		Host.Frames(2);
		Tap("/controls/pause");
		Tap("/pause/restart");
		// restart in the pause panel reloads arena1, and the fresh level has no pause panel open.
		Assert.Equal("arena1", Application.loadedLevelName);
		Assert.Null(Host.Find("/pause/resume"));
		Assert.Empty(Host.errors);
	}
}
