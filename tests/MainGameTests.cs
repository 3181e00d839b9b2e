// Issue 5: MainGame play from the host - the board and HUD, touch play, stages, items, time and
// danger, pause, the back key, continue, and games in a row. The stand-in's Random starts from seed
// 0, so each board below is the one every run of these commands gets.
using System.Collections;
using System.Reflection;
using BubbleGumHost;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class MainGameTests
{
	/// <summary>A save string as GSaveGameData.SaveDateToCloud writes it: level 1, 500 coins, the
	/// stage on record (score stage x 1000), the free bombs, and bought items "weapon:count",
	/// equipped in slot order.</summary>
	static string Save(int iStage, int iFreeBomb, params string[] akItem)
	{
		string[] akSlot = { "Does not exist", "Does not exist", "Does not exist" };
		string strItems = "";
		for (int i = 0; i < akItem.Length; ++i)
		{
			string[] w = akItem[i].Split(':');
			akSlot[i] = "BuyItem_" + i;
			strItems += "#BuyItem_" + i + "&2&" + w[0] + "&" + w[1] + "&0&3155378975999999999&" + i;
		}
		return "BubbleGumSaveDataHeader#1#72#500#" + iStage + "#" + iStage * 1000 + "#0#" + string.Join("#", akSlot) + "#" + iFreeBomb + "#Eng" + strItems;
	}

	/// <summary>From launch into play: Java's save string, StartGame, back from the shop.</summary>
	static Player Play(string strSave = null, string strData = null)
	{
		Player p = Game.ToMainMenu(strData ?? Game.NewData());
		if (strSave != null) p.Run("send GameApp LoadCloudSaveData " + strSave);
		p.Click("StartGame");
		p.Click("RebackBut");
		return p;
	}

	/// <summary>A swipe over a column (x = column x 60 + 10): up catches, down throws.</summary>
	static string Swipe(Player p, int iCol, bool bUp, string strAfter = "frames 10")
	{
		int x = iCol * 60 + 10;
		return p.Run("touch down " + x + (bUp ? " 300" : " 500"), "touch up " + x + (bUp ? " 500" : " 300"), strAfter);
	}

	/// <summary>A row of the board as letters (A-F colours, 1/3/5/X point blocks, ? unknown, . empty).</summary>
	static string Row(int iRow)
	{
		string s = "";
		for (int iCol = 0; iCol < 8; ++iCol)
			for (int t = 0; t < 12; ++t)
				if (GBlockManager.ms_Inst.CheckBlockType(iCol, iRow, (GBlockManager.eBlockType)t)) { s += "ABCDEF135X?."[t]; break; }
		return s;
	}

	static string Board() { string s = ""; for (int r = 0; r < 8; ++r) s += Row(r) + "\n"; return s; }

	[Fact]
	public void ANewGameShowsTheBannerAndTheHudAndRowsRiseAtTheStagePace()
	{
		Player p = Play();
		string screen = p.Run("screen");
		foreach (string s in new[] { "Label \"1 Stage\" [GameStageStr]", "Box \"1\" [LevelBox]", "Texture <ExpGauge> (24,126 0x7)",
			"Box \"0\" [Score]", "Box \"0\" [RecordScore]", "Box \"88\" [PrintGameTime]", "Box \"0/35\" [PrintGameTime]",
			"Label \"0\" [InGameCoinChar]", "Box \"1 / 100\" [StageinfoStr]", "Button \"0 / 3\" [GameInventorySlot] <ItemIcon_0>", "[PauseButton]" })
			Assert.Contains(s, screen);
		Assert.Equal("........\nFABAD3FA\n?AACAAFD\nADFAA1AB\n", Board().Substring(36));
		// Row r, column c is drawn at (c x 60, -220 - r x 60).
		string scene = p.Run("scene");
		Assert.Contains("Block_eType_PlayF(Clone) (0, -520, 0)", scene);
		Assert.Contains("Block_eType_P3000(Clone) (300, -520, 0)", scene);
		Assert.Contains("Block_eType_PlayB(Clone) (420, -640, 0)", scene);
		// Stage 1 spawns a row every 2.8 + 2.8 x (1 - 0.01^3) s, about 5.6 s from the start.
		p.Run("wait 3");
		Assert.Equal("........", Row(4));
		p.Run("wait 1.5");
		Assert.Equal("FABAD3FA", Row(4));
		Assert.Equal("?FFAAFFF", Row(7));
		// At stage 80 a row comes every 4.2 s; a round restarted in place is at stage 1's pace.
		for (int i = 1; i < 80; ++i) GBlockManager.ms_Inst.ProcessNextStage(1000);
		GBlockManager.ms_Inst.ResetStart();
		p.Run("wait 5");
		Assert.Equal("........", Row(7));
	}

	[Fact]
	public void ATouchMovesTheCatcherAndTheRopeToItsColumn()
	{
		Player p = Play();
		// Before any touch column 2 is the selected one, and its rope hangs there.
		Assert.Contains("LopeHead(Clone) (120, -460, 0)", p.Run("scene"));
		string scene = p.Run("touch down 250 400", "scene");
		Assert.Contains("KiKi (240, 0, 0)", scene);
		Assert.Contains("ActiveColumn (240, 0, 0)", scene);
		// The rope hangs from the top row down to the first empty cell above the column's blocks.
		Assert.Contains("LopeHead(Clone) (240, -460, 0)", scene);
		Assert.Contains("LopeLine(Clone) (240, -220, 0)", scene);
	}

	[Fact]
	public void SwipingUpTakesTheTopRunOfOneColourAndAColumnThatCannotBeTakenSoundsTheError()
	{
		Player p = Play();
		Swipe(p, 6, true);
		Assert.Equal("FABAD3.A\n?AACAA.D\nADFAA1AB\n", Board().Substring(45));
		Assert.Contains("Pocket_eType_PlayF", p.Run("scene"));
		Assert.Contains("Box \"2\" [InGamePocketCount] (370,130 40x40)", p.Run("screen"));
		// Column 1 starts with A while the pocket holds F.
		Swipe(p, 1, true, "frames 3");
		Assert.Contains("sound CatchErrorSnd", p.Run("scene"));
		Assert.Equal("FABAD3.A", Row(5));
		Assert.Equal(2, GBlockPocket.ms_Inst.m_iBlockCount);
	}

	[Fact]
	public void ThrownBlocksExplodeInLinesAndTheirFallChainsWithACriticalAndCoins()
	{
		Player p = Play();
		p.Run("wait 12");
		// F F thrown onto column 3 make no line and stay on top of it.
		Swipe(p, 6, true, "frames 40");
		Swipe(p, 3, false, "frames 40");
		Assert.Equal(0, GGamePlaySystem.ms_Inst.m_lTotalScore);
		Assert.Equal("...F....", Row(1));
		// A A onto column 6's A: the line joins the As around it; what falls makes new lines.
		Swipe(p, 1, true, "frames 40");
		string scene = Swipe(p, 6, false, "frames 12") + p.Run("scene", "frames 8", "scene", "frames 30", "scene");
		Assert.Contains("AddScoreCriticalEffect", scene);
		Assert.Contains("ComboEffect", scene);
		Assert.Contains("AddCoinCriticalEffect", scene);
		string screen = p.Run("screen");
		Assert.Contains("Box \"2,235\" [Score]", screen);   // blocks, and 2000 for ten at once
		Assert.Contains("Box \"22/35\" [PrintGameTime]", screen);
		Assert.Contains("Label \"6\" [InGameCoinChar]", screen);
		Assert.Contains("Texture <ExpGauge> (24,126 13.008696x7)", screen);  // 22 of level 1's 115
	}

	[Fact]
	public void ReachingTheStageTargetClearsTheBoardAddsTimeShowsTheNextStageAndSaves()
	{
		string d = Game.NewData();
		Player p = Play(Save(0, 3), d);
		p.Run("click " + p.Control("<ItemIcon_0>"), "wait 40");  // a free bomb: 24 of 35
		Assert.Contains("Box \"24/35\" [PrintGameTime]", p.Run("screen"));
		Assert.Contains("Box \"50\" [PrintGameTime]", p.Run("screen"));
		string screen = p.Run("click " + p.Control("<ItemIcon_0>"), "frames 1", "screen");
		Assert.Contains("Label \"2 Stage\" [GameStageStr]", screen);
		Assert.Contains("Box \"2 / 100\" [StageinfoStr]", screen);
		Assert.Contains("Box \"0/38\" [PrintGameTime]", screen);
		Assert.Contains("Box \"89\" [PrintGameTime]", screen);  // 9.7 s for the blocks, 30 for the stage
		long lScore = GGamePlaySystem.ms_Inst.m_lTotalScore;
		p.Run("wait 1");
		Assert.Equal("........\n........\n........\n........\n........\n", Board().Substring(0, 45));
		p.Quit();
		Game.Start(d);
		Assert.Equal(2, GGamePlaySystem.ms_Inst.m_iRecordStage);
		Assert.Equal(lScore, GGamePlaySystem.ms_Inst.m_lRecordScore);
	}

	[Fact]
	public void ClearingStageOneHundredClearsTheGameAndResultFollows()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		p.Run("send GameApp LoadCloudSaveData " + Save(100, 3, "0:20"));
		p.Click("StartGame", "frames 1");
		p.Click("Continue");
		p.Click("RebackBut");
		Assert.Contains("Box \"100 / 100\" [StageinfoStr]", p.Run("screen"));
		string s = "";
		for (int i = 0; i < 20 && !s.Contains("<GameClear>"); ++i)
			s = p.Run("wait 11.2", "click " + p.Control("<ItemIcon_0>"), "frames 1", "screen");
		Assert.Contains("[java] UnlockAchievements(ACHIEVEMENT_ID_STAGE_100)", s);
		Assert.Equal(GGamePlaySystem.GameEndType.eGameEnd_AllClear, GGamePlaySystem.ms_Inst.eGameEndType);
		p.Run("wait 7");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_Game, GGame_App.ms_Inst.m_eCurrentFrame);
		p.Run("wait 2");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_Result, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Fact]
	public void ItemsActCountDownGoAtZeroAndTheirNewCountIsSaved()
	{
		string d = Game.NewData();
		Player p = Play(Save(0, 0, "6:1", "7:2", "1:2"), d);
		// D Bomb: the two bottom rows burst and the row above falls into them.
		p.Run("click " + p.Control("<ItemIcon_1>"), "wait 1");
		Assert.Equal("........\n........\nFABAD3FA\n", Board().Substring(45));
		Assert.Contains("Button \"1 / 2\" [GameInventorySlot] <ItemIcon_1>", p.Run("screen"));
		// Time+60, its last use, after 20 s: the timer goes back up to its 90 s cap and the slot empties.
		p.Run("wait 20");
		Assert.Contains("Box \"69\" [PrintGameTime]", p.Run("screen"));
		string screen = p.Run("click " + p.Control("<ItemIcon_6>"), "wait 0.5", "screen");
		Assert.Contains("Box \"89\" [PrintGameTime]", screen);
		Assert.DoesNotContain("<ItemIcon_6>", screen);
		// Freeze: no row rises for 20 s.
		string strBoard = Board();
		p.Run("click " + p.Control("<ItemIcon_7>"), "frames 1");
		Assert.Contains("IcePlane", p.Run("scene"));
		p.Run("wait 19");
		Assert.Equal(strBoard, Board());
		p.Run("wait 6");
		Assert.NotEqual(strBoard, Board());
		p.Quit();
		Game.Start(d);
		Hashtable kItems = GSaveGameData.ms_Inst.m_kBuyItemList;
		Assert.False(kItems.ContainsKey("BuyItem_0"));
		Assert.Equal(1, ((GSaveGameData.GBuyItemNode)kItems["BuyItem_1"]).m_iItemCount);
		Assert.Equal(1, ((GSaveGameData.GBuyItemNode)kItems["BuyItem_2"]).m_iItemCount);
	}

	[Fact]
	public void ABlockInTheTopRowStartsTheDangerCountdownWhoseEndLeadsToResult()
	{
		Player p = Play();
		p.Run("wait 28");
		Assert.Equal("FABAD3FA", Row(0));
		Assert.Contains("Box \"13\" [DangerLvLStr]", p.Run("screen"));
		Assert.Contains("TopDangerPlane", p.Run("scene"));
		p.Run("wait 14");
		Assert.Contains("GameOverEffect", p.Run("scene"));
		Assert.Equal(GGamePlaySystem.GameEndType.eGameEnd_PlayerDie, GGamePlaySystem.ms_Inst.eGameEndType);
		p.Run("wait 3");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_Result, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Fact]
	public void TheTimerRunsOutIntoGameOverAndResult()
	{
		Player p = Play(Save(0, 0, "7:10"));
		// Freezing keeps the rows from reaching the top while the 90 s run out.
		for (int i = 0; i < 4; ++i) p.Run("click " + p.Control("<ItemIcon_7>"), "wait 20");
		p.Run("click " + p.Control("<ItemIcon_7>"), "wait 9");
		string screen = p.Run("screen");
		Assert.Contains("Box \"0\" [PrintGameTime]", screen);
		Assert.DoesNotContain("DangerLvLStr", screen);
		Assert.Contains("GameOverEffect", p.Run("scene"));
		p.Run("wait 3");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_Result, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Fact]
	public void PauseStopsTimeItsExitGameAsksJavaAndItsMainMenuGoesBackToTheMenu()
	{
		Player p = Play();
		p.Run("click " + p.Control("PauseButton"), "frames 1");
		Assert.Equal(0f, Time.timeScale);
		string screen = p.Run("wait 3", "screen");
		Assert.Contains("Box \"88\" [PrintGameTime]", screen);
		Assert.Contains("Button \"ExitGame\" [MainMenButton]", screen);
		Assert.Contains("[java] ProcessExitGame()", p.Click("\"ExitGame\"", "frames 1"));
		p.Click("\"MainMenu\"");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BackKeyInPlayStopsTimeAndJavasAnswerGoesBackToTheMenu()
	{
		Player p = Play();
		Assert.Contains("[java] ProcessReback(1)", p.Run("key Escape"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(GGamePlaySystem.ms_Inst.m_kPlayDateTime.IsRunning);
		p.Run("send GameApp ProcessRebackWork 1", "wait 2");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AStageOnRecordOffersContinueOrANewGameThroughJava()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		p.Run("send GameApp LoadCloudSaveData " + Save(3, 0));
		p.Click("StartGame", "frames 1");
		p.Click("Continue");
		p.Click("RebackBut");
		string screen = p.Run("screen");
		Assert.Contains("Box \"3 / 100\" [StageinfoStr]", screen);
		Assert.Contains("Label \"3 Stage\" [GameStageStr]", screen);
		Assert.Contains("Box \"3,000\" [Score]", screen);
		p.Run("key Escape", "send GameApp ProcessRebackWork 1", "wait 2");
		p.Click("StartGame", "frames 1");
		Assert.Contains("[java] ProcessStartNewGame()", p.Click("NewGame", "frames 1"));
		p.Run("send GameApp StartNewGame", "wait 2");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_ItemShop, GGame_App.ms_Inst.m_eCurrentFrame);
		p.Click("RebackBut");
		screen = p.Run("screen");
		Assert.Contains("Box \"1 / 100\" [StageinfoStr]", screen);
		Assert.Contains("Box \"0\" [Score]", screen);
		Assert.Equal(0, GGamePlaySystem.ms_Inst.m_iRecordStage);
	}

	/// <summary>Block models taken from the pools (65 of each of the 11 types).</summary>
	static int ModelsInUse()
	{
		int n = 65 * 11;
		foreach (GCrowdNode kNode in (GCrowdNode[])typeof(GCrowdSystem).GetField("m_kCrowdList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GCrowdSystem.ms_Inst))
			n -= kNode.m_kActorActiveKey.GetCount();
		return n;
	}

	[Fact]
	public void GamesInARowEachStartClean()
	{
		Player p = Play();
		// In danger, a catch from column 0 (F) thrown onto full column 6 (F F on top) bursts there.
		p.Run("wait 30");
		Swipe(p, 0, true);
		Swipe(p, 6, false, "wait 8");
		Assert.Equal('.', Row(0)[6]);
		Assert.Equal('.', Row(1)[6]);
		// Left 8 s into the danger countdown: every model is back in its pool.
		p.Run("key Escape", "send GameApp ProcessRebackWork 1", "wait 2");
		Assert.Equal(0, ModelsInUse());
		// The next game spawns its three rows and its danger countdown starts from 15 s.
		p.Click("StartGame");
		p.Click("RebackBut");
		Assert.Equal(24, ModelsInUse());
		p.Run("wait 27");
		Assert.Contains("Box \"14\" [DangerLvLStr]", p.Run("screen"));
	}

	[Fact]
	public void BlocksStillFallingWhenAGameIsLeftAreNotHandedToTheNext()
	{
		Player p = Play();
		// A from column 3 onto column 1's A A: they burst with column 2's A, and column 2's B falls.
		Swipe(p, 3, true, "frames 20");
		Swipe(p, 1, false, "frames 3");
		// Paused, then MainMenu: the level loads after the 0.5 s fade, as B lands.
		p.Run("click " + p.Control("PauseButton"), "frames 1");
		p.Click("\"MainMenu\"");
		ArrayList akDown = (ArrayList)typeof(GBlockManager).GetField("m_akFinallyDownBlock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GBlockManager.ms_Inst);
		Assert.Empty(akDown);
	}
}
