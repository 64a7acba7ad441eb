/*
 * Drives the game from launch to the Title scene and on through a test host, which clicks UI
 * objects by path, waits, steps frames and restarts. It then checks saved define values, scene
 * names and panel visibility. Several facts set defines or server failure settings before
 * StartToTitle, so the startup path reads them. Restart between starts shows what a later launch
 * keeps, such as the chosen language, the missions and guest progress uploaded once back online.
 */
using System;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// GameObject.Find only returns active objects, but Transform.FindChild also reaches inactive
	/// children, so hidden panels can still be looked up. A path that matches nothing gives null,
	/// and the .gameObject access then throws.
	/// </summary>
	static GameObject Title(string path)
	{
		return GameObject.Find("UI Root/Camera/Anchor").transform.FindChild(path).gameObject;
	}

	void StartToTitle()
	{
		Host.Start();
		// Eight seconds cover startup and sign-in, so a launch that has not reached Title by then
		// fails here, before any test-specific check.
		Host.Wait(8);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void FirstStartRegistersReadsTheRecordBackAndShowsTheLanguagePanel()
	{
		StartToTitle();
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(Social.localUser.id, GIS.GetUserID());
		// Define returns values with their stored type, so GuestMode is the string "false" while
		// DungeonOpen below is compared as the int 0.
		Assert.Equal("false", Define(DefineType.GuestMode));
		Assert.Equal("0", Define(DefineType.AlreadyRegisterUserData));
		// GetUserInfo rewrites the saved lists in its own number format.
		Assert.Equal("001, 000, 000, 000, 000, 000, 000, 000, 000, 000, 0", Define(DefineType.Angel));
		Assert.Equal("1", Define(DefineType.Dungeon_Easy));
		Assert.Equal(0, Define(DefineType.DungeonOpen));
		Assert.True(Title("LanguagePanel").activeSelf);
		Assert.False(Title("Panel/Button (next_scene)").activeSelf);
		AssertNoException();
	}

	[Fact]
	public void EachLanguageButtonMovesTheFlagReloadsTextsAndIsKeptForTheNextStart()
	{
		StartToTitle();
		string[] names = { "chn", "eng", "jpn", "kor", "rus", "bra", "esp", "tpe" };
		Constants.Language[] languages = { Constants.Language.Chinese, Constants.Language.English, Constants.Language.Japanese,
			Constants.Language.Korean, Constants.Language.Russia, Constants.Language.Brazil, Constants.Language.Spain, Constants.Language.Taiwan };
		// Each button gets its own position so the flag move can be checked; for example, jpn at i
		// = 2 sits at (200, 50, 0), where the flag must land after its click.
		for (int i = 0; i < names.Length; ++i)
			Title("LanguagePanel/Button (" + names[i] + ")").transform.localPosition = new Vector3(100 * i, 50, 0);
		for (int i = 0; i < names.Length; ++i)
		{
			// Click returns null when the click went through and a message otherwise, as the
			// achievement check further down shows.
			Assert.Null(Host.Click("LanguagePanel/Button (" + names[i] + ")"));
			Assert.Equal(languages[i], Constants.SystemLanguage);
			Assert.Equal(names[i], Define(DefineType.Language));
			Assert.Equal(new Vector3(100 * i, 50, 0), Title("LanguagePanel/Sprite (Flag Select)").transform.localPosition);
			// The tap label's text must be reloaded after each switch to equal label 0 in the
			// newly chosen language.
			Assert.Equal(ScriptManager.Instance.GetLabel(0), Title("Panel/Button (next_scene)/Label_TouchPlease").GetComponent<UILabel>().text);
		}

		Assert.Null(Host.Click("LanguagePanel/Button (close)"));
		Assert.False(Title("LanguagePanel").activeSelf);
		Assert.True(Title("Panel/Button (next_scene)").activeSelf);
		UILabel tap = Title("Panel/Button (next_scene)/Label_TouchPlease").GetComponent<UILabel>();
		// Low starts at 1 and high at 0, so the first frame sets both. Over 300 frames the alpha
		// must pass above 0.9 and below 0.1, which shows the label fades in and out.
		float low = 1, high = 0;
		for (int frame = 0; frame < 300; ++frame)
		{
			Engine.Step();
			low = Math.Min(low, tap.alpha);
			high = Math.Max(high, tap.alpha);
		}
		Assert.True(high > 0.9f && low < 0.1f);

		Restart();
		// The in-memory language is set to English before the start, so reading Taiwan (the last
		// click) proves the saved choice is restored.
		Constants.SystemLanguage = Constants.Language.English;
		StartToTitle();
		Assert.Equal(Constants.Language.Taiwan, Constants.SystemLanguage);
		AssertNoException();
	}

	[Fact]
	public void StartLeadsThroughLoadingAndThePrologueToTheMenu()
	{
		StartToTitle();
		Assert.Null(Host.Click("LanguagePanel/Button (close)"));
		Assert.Null(Host.Click("Button (next_scene)"));
		// The scene is still Title at 2.3 seconds and Loading by 2.8, so the switch falls in that
		// window.
		Host.Wait(2.3f);
		Assert.Equal("Title", Application.loadedLevelName);
		Host.Wait(0.5f);
		Assert.Equal("Loading", Application.loadedLevelName);
		string tip = Title("Panel/Label (Tip)").GetComponent<UILabel>().text;
		Assert.NotEmpty(tip);
		// The shown tip must be one of the quoted entries in the English tip script.
		Assert.Contains("\"" + tip + "\"", ((TextAsset)Resources.Load("Data/Tip/TipScript_eng")).text);

		Host.Wait(4);
		Assert.Equal("Prologue", Application.loadedLevelName);
		Assert.NotEqual("clear", Define(DefineType.Prologue));
		// A click anywhere on the prologue marks it clear and moves to Loading at once.
		Assert.Null(Host.Click("UI Root/Camera/Anchor"));
		Assert.Equal("clear", Define(DefineType.Prologue));
		Assert.Equal("Loading", Application.loadedLevelName);
		AssertNoException();
		Host.Wait(4);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LaterStartIsKnownToTheServerAndGoesThroughLoadingToTheMenu()
	{
		// With the prologue already clear, startup goes straight from Loading to the menu.
		SetDefine(DefineType.Prologue, "clear");
		StartToTitle();
		string missions = (string)Define(DefineType.MissionData);
		string[] fields = missions.Split(',');
		// The second mission field is changed to "4" to prove that a same-day start on a known
		// user keeps progress and does not reroll it.
		fields[1] = "4";
		SetDefine(DefineType.MissionData, string.Join(",", fields));

		Restart();
		StartToTitle();
		// Known user, same day: Authorized keeps today's missions and their progress.
		Assert.Equal(string.Join(",", fields), Define(DefineType.MissionData));
		Assert.Equal(0, Define(DefineType.DailyReward));
		Assert.Equal("false", Define(DefineType.GuestMode));
		Assert.False(Title("LanguagePanel").activeSelf);
		Assert.Null(Host.Click("Button (next_scene)"));
		Host.Wait(3);
		Assert.Equal("Loading", Application.loadedLevelName);
		AssertNoException();
		Host.Wait(4);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SignInRefusedStillRegistersAndTheMenuGoesOnSignedOut()
	{
		// The variable makes sign-in refuse. The finally block clears it so later tests sign in
		// again.
		Environment.SetEnvironmentVariable("GAME_SIGN_IN_REFUSED", "1");
		try
		{
			SetDefine(DefineType.Prologue, "clear");
			StartToTitle();
			Assert.Equal(string.Empty, GIS.GetUserID());
			Assert.Equal("false", Define(DefineType.GuestMode));
			Assert.Null(Host.Click("Button (next_scene)"));
			Host.Wait(7);
			Assert.Equal("Menu", Application.loadedLevelName);
			// When signed out, the achievement button is inactive and the click reports it.
			Assert.Equal("inactive: Button (achievement)", Host.Click("Button (achievement)"));
			Assert.Null(Host.Click("Button (option)"));
			Assert.Equal("Guest", GameObject.Find("UI Root/Camera/Anchor/PanelOption_Global/Label (User_Id)").GetComponent<UILabel>().text);
			AssertNoException();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SIGN_IN_REFUSED", null);
		}
	}

	[Fact]
	public void ServerErrorFallsBackToGuestAndGoesOn()
	{
		// A forced error code on every server call sends startup into guest mode, yet the language
		// panel still opens.
		GameServer.GameServerStandIn.ForceErrorCode = 99;
		StartToTitle();
		Assert.Equal("true", Define(DefineType.GuestMode));
		Assert.True(Title("LanguagePanel").activeSelf);
		AssertNoException();
	}

	[Fact]
	public void GetUserInfoFailingFourTimesShowsFailedConnectWhoseOkRetries()
	{
		GameServer.GameServerStandIn.FailGetUserInfo = 4;
		StartToTitle();
		// The counter reaching 0 shows all four failures were used up before the popup.
		Assert.Equal(0, GameServer.GameServerStandIn.FailGetUserInfo);
		Assert.True(Title("Panel (Popup)").activeSelf);
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.FailedToConnect), Title("Panel (Popup)/LabelMessage").GetComponent<UILabel>().text);
		Assert.False(Title("Panel (Popup)/ButtonCancel").activeSelf);
		Assert.False(Title("LanguagePanel").activeSelf);

		Assert.Null(Host.Click("Panel (Popup)/ButtonOk"));
		// The short wait lets the retry after OK finish and open the language panel.
		Host.Wait(0.1f);
		Assert.False(Title("Panel (Popup)").activeSelf);
		Assert.True(Title("LanguagePanel").activeSelf);
		AssertNoException();
	}

	[Fact]
	public void NewDayAsGuestGivesTheNextRewardDayAndRerollsTheMissions()
	{
		// Dates are stored with DateTime.ToString in the current culture, and the checks below
		// compare against the same format.
		string yesterday = DateTime.Today.AddDays(-1).ToString();
		SetDefine(DefineType.DailyRewardDate, yesterday);
		SetDefine(DefineType.MissionDay, yesterday);
		SetDefine(DefineType.DailyReward, 3);
		// Mission data comes in groups of three, each led by a mission index. After a new day the
		// other two fields of each group are reset to 0; easy and normal get new indices in their
		// ranges, and hard stays 3000.
		SetDefine(DefineType.MissionData, "1000,7,1,2000,2,1,3000,1,1");
		GameServer.GameServerStandIn.ForceErrorCode = 99;
		StartToTitle();
		// The reward day moves one step per new day, here from 3 to 4.
		Assert.Equal(4, Define(DefineType.DailyReward));
		Assert.Equal("true", Define(DefineType.IsDailyReward));
		Assert.Equal(DateTime.Today.ToString(), Define(DefineType.DailyRewardDate));
		Assert.Equal(DateTime.Today.ToString(), Define(DefineType.MissionDay));
		string[] fields = ((string)Define(DefineType.MissionData)).Split(',');
		Assert.Equal(new[] { "0", "0", "0", "0", "0", "0" }, new[] { fields[1], fields[2], fields[4], fields[5], fields[7], fields[8] });
		MissionData mission = MissionManager.Instance().GetMissionData();
		Assert.Equal(int.Parse(fields[0]), mission.EasyIndex);
		Assert.Equal(int.Parse(fields[3]), mission.NormalIndex);
		Assert.InRange(mission.EasyIndex, 1000, 1041);
		Assert.InRange(mission.NormalIndex, 2000, 2029);
		Assert.Equal(3000, mission.HardIndex);
		Assert.False(mission.EasyAlreadyReward);

		// The same day again: no reward, missions kept; after day 10 the count starts over.
		Restart();
		// Day 10 with today's date gives no reward; with yesterday's date (below) the count starts
		// over at 1.
		SetDefine(DefineType.DailyReward, 10);
		string missions = (string)Define(DefineType.MissionData);
		GameServer.GameServerStandIn.ForceErrorCode = 99;
		StartToTitle();
		Assert.Equal("false", Define(DefineType.IsDailyReward));
		Assert.Equal(10, Define(DefineType.DailyReward));
		Assert.Equal(missions, Define(DefineType.MissionData));

		Restart();
		SetDefine(DefineType.DailyRewardDate, yesterday);
		GameServer.GameServerStandIn.ForceErrorCode = 99;
		StartToTitle();
		Assert.Equal(1, Define(DefineType.DailyReward));
		AssertNoException();
	}

	[Fact]
	public void GuestProgressIsUploadedWhenBackOnlineAndReadBackUnchanged()
	{
		StartToTitle();
		Restart();
		// The first start registered the user; this offline start runs as guest while progress is
		// changed locally.
		GameServer.GameServerStandIn.ForceErrorCode = 99;
		StartToTitle();
		Assert.Equal("true", Define(DefineType.GuestMode));
		SetDefine(DefineType.Dungeon_Easy, "12");
		SetDefine(DefineType.Dungeon_Normal, "3");
		SetDefine(DefineType.DungeonOpen, 1);
		SetDefine(DefineType.SkinsAmosCharacter, 640);
		SetDefine(DefineType.SkillAndra, "2, 0, 5");

		Restart();
		// Back online, the guest progress is uploaded and guest mode ends; the next start reads it
		// back from the server.
		StartToTitle();
		Assert.Equal("false", Define(DefineType.GuestMode));

		Restart();
		StartToTitle();
		Assert.Equal("12", Define(DefineType.Dungeon_Easy));
		Assert.Equal("3", Define(DefineType.Dungeon_Normal));
		Assert.Equal("0", Define(DefineType.Dungeon_Hard));
		Assert.Equal(1, Define(DefineType.DungeonOpen));
		Assert.Equal(640, Define(DefineType.SkinsAmosCharacter));
		// The skill list comes back in the server's padded format, and Dungeon_Hard keeps its
		// untouched "0".
		Assert.Equal("0002, 0000, 0005", Define(DefineType.SkillAndra));
		AssertNoException();
	}

	[Fact]
	public void EscapeOpensTheExitPopupCancelClosesItAndQuitEnds()
	{
		StartToTitle();
		GameObject popup = Title("PanelAddPopup");
		Assert.False(popup.activeSelf);
		Run("key Escape");
		Assert.True(popup.activeSelf);
		Assert.Equal("QUIT", Title("PanelAddPopup/Button (quit)/Label").GetComponent<UILabel>().text);
		Assert.Null(Host.Click("Button (cancel)"));
		Assert.False(popup.activeSelf);

		Run("key Escape");
		Assert.True(popup.activeSelf);
		// A second Escape closes the popup again, so the key toggles it.
		Run("key Escape");
		Assert.False(popup.activeSelf);
		Run("key Escape");
		Assert.True(popup.activeSelf);
		// The quit click makes Execute return false and sets Application.isQuitting.
		Assert.False(Host.Execute("click Button (quit)", Output));
		Assert.True(Application.isQuitting);
		AssertNoException();
	}
}
