// Issue: Result, Record and Tot screens, the back key and Java's entry points on GGame_App and
// GADMessageBox.
using System.Text;
using BubbleGumHost;
using UnityEngine;
using Xunit;
using Frm = GCommonDefine.eGAME_FRAME;

public static class Trips
{
	/// <summary>From the menu through StartGame and the shop's back button into a game.</summary>
	public static Player ToGame(string d)
	{
		Player p = Game.ToMainMenu(d);
		// StartGame opens the item shop. Its back button then leads into play, which is why this
		// route ends in eFrm_Game and not back at the menu.
		p.Click("StartGame", "wait 3");
		p.Click("RebackBut", "wait 4");
		// A route that stops short fails here, before the caller's own asserts run against the
		// wrong screen.
		Assert.Equal(Frm.eFrm_Game, GGame_App.ms_Inst.m_eCurrentFrame);
		return p;
	}

	/// <summary>Runs frames until the frame is loaded; returns what was printed meanwhile.</summary>
	public static string Until(Player p, Frm eFrame, int iMaxSec = 200)
	{
		StringBuilder b = new StringBuilder();
		// The budget counts 30 frames per second, so the default of 200 allows up to 6000
		// single-frame runs. The loop stops as soon as the frame matches. Each run's printed text
		// is kept so callers can look for calls made during the transition.
		for (int i = 0; i < iMaxSec * 30 && GGame_App.ms_Inst.m_eCurrentFrame != eFrame; ++i) b.Append(p.Run("frames 1"));
		// This fails only when the budget ran out before the frame was reached.
		Assert.Equal(eFrame, GGame_App.ms_Inst.m_eCurrentFrame);
		return b.ToString();
	}

	/// <summary>What the screen showed, a look every half second.</summary>
	public static string Watch(Player p, float fSec)
	{
		StringBuilder b = new StringBuilder();
		// One look per half second, so 8 seconds gives 16 looks (at t = 0, 0.5, … 7.5) and 3
		// seconds gives 6.
		for (float t = 0; t < fSec; t += 0.5f) b.Append(p.Run("wait 0.5", "screen"));
		return b.ToString();
	}

	/// <summary>A game lost to the timer or the rising blocks, then the Result screen.</summary>
	public static Player ToResult(string d)
	{
		Player p = ToGame(d);
		Until(p, Frm.eFrm_Result);
		// The Result screen gets one more second of play before the caller acts on it.
		p.Run("wait 1");
		return p;
	}

	/// <summary>A save string: level 5, exp 100, 5000 coins, stage 7, score 12345, 3 kills, the
	/// bought item BuyItem_0 (a "D Bomb" of id 3, 4 left) in the first slot, 2 free bombs, Kor.</summary>
	public const string Save = "BubbleGumSaveDataHeader#5#100#5000#7#12345#3#BuyItem_0#Does not exist#Does not exist#2#Kor"
		+ "#BuyItem_0&2&3&4&638396640000000000&700000000000000000&0";

	/// <summary>To the menu, with the save string sent by Java on the way.</summary>
	public static Player MenuWithSave(string d, string strSave = Save)
	{
		Player p = Game.Start(d);
		// The save string is sent five seconds in, before the click that goes on to the menu, so
		// the menu opens with that save loaded.
		p.Run("wait 5", "send GameApp LoadCloudSaveData " + strSave, "click 0", "wait 4");
		return p;
	}

	public static void AssertOrder(string s, params string[] texts)
	{
		// at is where the previous text started, not where it ended, so two equal texts may match
		// the same occurrence.
		int at = 0;
		foreach (string t in texts)
		{
			// For s = "abc", the texts "b", "c" pass (found at 1 and then 2), while "c", "b" fail
			// because "b" is searched for from index 2.
			int i = s.IndexOf(t, at);
			Assert.True(i >= 0, t + " not after " + at + " in:\n" + s);
			at = i;
		}
	}
}

[Collection("Player")]
public class ResultRecordTests
{
	[Fact]
	public void ResultShowsTheRecordBannersThenScoreAndStageSavesSubmitsAndGoesBack()
	{
		// d stays the same for the whole test, so the Game.Start(d) further down reopens what this
		// run saved.
		string d = Game.NewData();
		Player p = Trips.ToGame(d);
		// Matches that score 1234 and explode the blocks of stage 1, as the block manager counts them.
		GGamePlaySystem.ms_Inst.AddGameScore(1234);
		GBlockManager.ms_Inst.ProcessNextStage(1000);
		// Until keeps what was printed while play ran into Result. Watch then adds eight seconds
		// of screen looks, which lets the banners and labels that appear over time on Result be
		// caught.
		string s = Trips.Until(p, Frm.eFrm_Result) + Trips.Watch(p, 8);
		// All five leaderboards must be submitted. The score board carries 1234, and the stage
		// board carries 2, the stage after the cleared stage 1.
		foreach (string board in new[] { "RANK", "EXP", "SCORE, 1234", "STAGE, 2", "COIN" })
			Assert.Contains("[java] SubmitScore(LEADERBOARD_ID_" + board, s);
		// The banners must come first, then the score with its thousands separator, then the stage
		// shown against 100.
		Trips.AssertOrder(s, "<RecordBanner>", "\"Record Breaking Score!\"", "\"Record Breaking Stage!\"", "Label \"1,234\"", "Label \"2 / 100\"");
		p.Click("RebackBut");
		Assert.Equal(Frm.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
		// Restarting on the same data proves the new records were written to the save and not only
		// held in memory.
		p.Quit();
		Game.Start(d);
		Assert.Equal(1234, GGamePlaySystem.ms_Inst.m_lRecordScore);
		Assert.Equal(2, GGamePlaySystem.ms_Inst.m_iRecordStage);
	}

	[Fact]
	public void LeavingResultAfterAFullClearStartsAFreshRecordAndSavesIt()
	{
		string d = Game.NewData();
		// "#7#" occurs once in Save, at the stage field, so this starts from stage 100.
		Player p = Trips.MenuWithSave(d, Trips.Save.Replace("#7#", "#100#"));
		p.Click("StartGame", "frames 1");
		// Continue resumes the saved stage rather than beginning a new game.
		p.Click("Continue", "wait 3");
		p.Click("RebackBut", "wait 4");
		GBlockManager.ms_Inst.ProcessNextStage(1000);
		// Clearing stage 100 makes Result show the full count "100 / 100".
		Assert.Contains("Label \"100 / 100\"", Trips.Until(p, Frm.eFrm_Result) + Trips.Watch(p, 3));
		p.Click("RebackBut");
		// After a full clear, leaving Result sets the record stage back to 0. The asserts after
		// the restart show that both this reset and a zero score were saved.
		Assert.Equal(0, GGamePlaySystem.ms_Inst.m_iRecordStage);
		p.Quit();
		Game.Start(d);
		Assert.Equal(0, GGamePlaySystem.ms_Inst.m_iRecordStage);
		Assert.Equal(0, GGamePlaySystem.ms_Inst.m_lRecordScore);
	}

	[Fact]
	public void RecordShowsTheStoredRecordsAtOnceAndGoesBack()
	{
		Player p = Trips.MenuWithSave(Game.NewData());
		p.Click("Record", "frames 1");
		Trips.Until(p, Frm.eFrm_Record);
		// One frame is enough here, because Record shows the stored values at once. Result, by
		// contrast, needs Watch.
		string s = p.Run("frames 1", "screen");
		// Each expected value comes from Save: level 5, 5000 coins, score 12345, stage 7.
		foreach (string t in new[] { "Box \"5\" [LevelBox]", "Label \"5,000\" [GameCoinChar]", "Label \"12,345\"", "Label \"7 / 100\"" })
			Assert.Contains(t, s);
		p.Click("RebackBut");
		Assert.Equal(Frm.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Theory]
	[InlineData("Record")]
	[InlineData("Result")]
	public void SignInAndRankingsAskJavaOnlyWithTheNetworkAndALogin(string screen)
	{
		string d = Game.NewData();
		Player p = screen == "Result" ? Trips.ToResult(d) : Game.ToMainMenu(d);
		if (screen == "Record") p.Click("Record");
		// No network status has been sent yet, so none of the three buttons may call Java or show
		// the login message. "Open" covers both board-opening calls.
		string s = p.Click("\"Login\"") + p.Click("Ranking") + p.Click("Achievements");
		Assert.DoesNotContain("ProcGMSLogin", s);
		Assert.DoesNotContain("Open", s);
		Assert.DoesNotContain("logged in", s);

		// With the network on but no login, Login asks Java with 0, and Ranking shows the login
		// message instead of opening a board.
		p.Run("send GameApp SetNetworkStatus true");
		Assert.Contains("[java] ProcGMSLogin(0)", p.Click("\"Login\""));
		string s2 = p.Click("Ranking", "frames 1") + p.Run("screen");
		Assert.Contains("\"You must be logged in to the Google Play services.\"", s2);
		Assert.DoesNotContain("Open", s2 + p.Click("Achievements"));

		// Once Java reports a login, the button reads Logout and sends 1. Ranking then submits the
		// score before it opens the boards.
		p.Run("send GameApp SetSystemLogin true", "frames 1");
		Assert.Contains("[java] ProcGMSLogin(1)", p.Click("\"Logout\""));
		Trips.AssertOrder(p.Click("Ranking"), "SubmitScore(LEADERBOARD_ID_SCORE", "[java] OpenAllReaderboard()");
		Assert.Contains("[java] OpenAchievements()", p.Click("Achievements"));
	}

	[Fact]
	public void HowToPlayOpensFromTheMenuAndItsBackButtonGoesBack()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		p.Click("HowToPlay");
		Assert.Equal(Frm.eFrm_Tutorial, GGame_App.ms_Inst.m_eCurrentFrame);
		p.Click("RebackBut");
		Assert.Equal(Frm.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Theory]
	[InlineData("Result")]
	[InlineData("Record")]
	[InlineData("HowToPlay")]
	[InlineData("\"ItemShop\"")]
	public void BackKeyOnTheOtherScreensAsksJavaAndItsAnswerGoesToTheMenu(string screen)
	{
		string d = Game.NewData();
		Player p = screen == "Result" ? Trips.ToResult(d) : Game.ToMainMenu(d);
		if (screen != "Result") p.Click(screen);
		// Escape does not change the screen by itself. It only calls Java's ProcessReback(1), and
		// the menu loads once Java answers with ProcessRebackWork.
		Assert.Contains("[java] ProcessReback(1)", p.Run("key Escape"));
		p.Run("send GameApp ProcessRebackWork 1", "wait 2");
		Assert.Equal(Frm.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Fact]
	public void BackKeyInPlayAsksNothingWhileThePauseBoxIsOpen()
	{
		Player p = Trips.ToGame(Game.NewData());
		p.Click("PauseButton", "frames 1");
		Assert.True(GGameModalboxSys.ms_Inst.m_IsOpen);
		// While the pause box is open, the back key makes no call to Java at all.
		Assert.DoesNotContain("ProcessReback", p.Run("key Escape"));
	}

	[Fact]
	public void JavasSettersOnTheAppObject()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		// Two store types are sent one after the other, and the one kept is the first.
		p.Run("send GameApp an_SetStoreType NAVER", "send GameApp an_SetStoreType OneStore");
		Assert.Equal(GGame_App.eStoreType.eStore_Naver, GGame_App.ms_Inst.m_eStoreType);
		p.Run("send GameApp SetGameTime 0.5");
		// SetGameTime writes straight into Time.timeScale.
		Assert.Equal(0.5f, Time.timeScale);
		p.Run("send GameApp SetActivePlaytime true");
		Assert.True(GGamePlaySystem.ms_Inst.m_kPlayDateTime.IsRunning);
		p.Run("send GameApp SetActivePlaytime false");
		Assert.False(GGamePlaySystem.ms_Inst.m_kPlayDateTime.IsRunning);
		// The language button shows the language that was just set.
		Assert.Contains("Button \"Kor\"", p.Run("send GameApp SetLanguage Kor", "frames 1", "screen"));
		Assert.Contains("Button \"Eng\"", p.Run("send GameApp SetLanguage Eng", "frames 1", "screen"));
		p.Run("send GameApp ProcessExitGame");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void StartNewGameFromJavaClosesTheBoxAndTheShopsBackKeyStartsAFreshGame()
	{
		Player p = Trips.MenuWithSave(Game.NewData());
		p.Click("StartGame", "frames 1");
		// NewGame only asks Java; nothing starts until Java answers with StartNewGame on the next
		// line.
		Assert.Contains("[java] ProcessStartNewGame()", p.Click("NewGame", "frames 1"));
		p.Run("send GameApp StartNewGame", "wait 3");
		Assert.False(GGameModalboxSys.ms_Inst.m_IsOpen);
		Assert.Equal(Frm.eFrm_ItemShop, GGame_App.ms_Inst.m_eCurrentFrame);
		// In the shop reached through StartNewGame, Escape asks Java nothing and goes into play,
		// starting from record stage 0.
		Assert.DoesNotContain("ProcessReback", p.Run("key Escape", "wait 4"));
		Assert.Equal(Frm.eFrm_Game, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.Equal(0, GGamePlaySystem.ms_Inst.m_iRecordStage);
	}

	[Fact]
	public void StartNewGameFromJavaInTheShopLoadsTheShopAgain()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		p.Click("\"ItemShop\"", "wait 3");
		p.Click("\"Purchase\"", "frames 1");
		// StartNewGame sent while in the shop reloads the shop and sends Java SetAdmobVisible with
		// 0. After the reload the My Items tab is the one selected.
		Assert.Contains("[java] SetAdmobVisible(0)", p.Run("send GameApp StartNewGame", "wait 3"));
		Assert.Contains("Button \"My Items\" [TabMenuBut_Sel]", p.Run("screen"));
	}

	[Fact]
	public void MessageBoxAsksJavaOnceAndItsAnswersRunOrDropThePurchase()
	{
		Player p = Trips.MenuWithSave(Game.NewData());
		p.Click("\"ItemShop\"");
		p.Click("Purchase", "frames 1");
		p.Run("send GameApp SetGenFlag true");
		// While the gen flag is set, clicking an item opens no message box. Reset clears the flag
		// so the next click asks Java.
		Assert.DoesNotContain("GenMessageBox", p.Click("<ItemIcon_1>", "frames 1"));
		p.Run("send GameApp Reset");
		Assert.Contains("[java] GenMessageBox(", p.Click("<ItemIcon_1>", "frames 1"));
		// While Java's box is still pending, a second click asks nothing.
		Assert.DoesNotContain("GenMessageBox", p.Click("<ItemIcon_1>", "frames 1"));
		p.Run("send GameApp OnResponseNo");
		// No drops the purchase, so the coins stay at 5000.
		Assert.Equal(5000, GGamePlaySystem.ms_Inst.m_lRecordCoin);
		Assert.Contains("[java] GenMessageBox(", p.Click("<ItemIcon_1>", "frames 1"));
		p.Run("send GameApp OnResponseYes");
		// Yes spends 200 coins (5000 to 4800) and adds a second bought item next to the one from
		// the save.
		Assert.Equal(4800, GGamePlaySystem.ms_Inst.m_lRecordCoin);
		Assert.Equal(2, GSaveGameData.ms_Inst.m_kBuyItemList.Count);
	}
}
