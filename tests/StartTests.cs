// Issue: the host starts the game; boot, Logo, Login and MainMenu.
using BubbleGumHost;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootCreatesTheSaveDataOnceAndLoadsItOnTheNextRun()
	{
		string d = Game.NewData();
		// The first run on fresh data creates the save and quits, so the second Start on the same
		// data reads that save back.
		Game.Start(d).Quit();
		string prefs = Game.Start(d).Run("prefs");
		Assert.Contains("BubbleGumSaveDataHeader = ", prefs);
		Assert.Contains("GoogleCloudSaveString = ", prefs);
		// False on the second run shows the save was loaded rather than treated as a new install.
		Assert.False(GSaveGameData.ms_Inst.m_bNewInstall);
		Assert.False(GSaveGameData.ms_Inst.m_bFalsification);
	}

	[Fact]
	public void LogoShowsItsTextureThenLoadsLogin()
	{
		Player p = Game.Start(Game.NewData());
		Assert.Contains("Texture <LogoBack>", p.Run("wait 1.5", "screen"));
		// This wait adds 3 seconds to the earlier 1.5, and by then the Login frame shows its Start
		// button.
		Assert.Contains("Button \"Start\" [LoginButton]", p.Run("wait 3", "screen"));
	}

	[Fact]
	public void LoginStartPlaysTheClickShowsConnectingAndLoadsTheMenuWithItsMusic()
	{
		Player p = Game.Start(Game.NewData());
		p.Run("wait 5");
		string scene = p.Run("click " + p.Control("Start"), "scene");
		Assert.Contains("sound ClickSnd", scene);
		Assert.Contains("ConnectingSprite", scene);
		// The menu frame is checked only after a further 4 seconds, once the connecting step has
		// passed.
		p.Run("wait 4");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.Contains("sound MainMenuMusic", p.Run("scene"));
	}

	[Fact]
	public void MenuLanguageSwitchSurvivesARestart()
	{
		string d = Game.NewData();
		Player p = Game.ToMainMenu(d);
		// One frame runs after the click so the new language label is on screen when it is read.
		p.Run("click " + p.Control("\"Eng\""), "frames 1");
		Assert.Contains("Button \"Kor\"", p.Run("screen"));
		p.Quit();
		// Restarting on the same data shows that the language choice was saved.
		p = Game.ToMainMenu(d);
		Assert.Contains("Button \"Kor\"", p.Run("screen"));
	}

	[Fact]
	public void MenuShowsTheUpdateStringJavaSets()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		// The send imitates Java calling GameApp with the update text as its argument.
		Assert.Contains("Box \"New stage pack\" [UpdateBox]", p.Run("send GameApp an_SetUpdateString New stage pack", "frames 1", "screen"));
	}

	[Theory]
	[InlineData("StartGame", GCommonDefine.eGAME_FRAME.eFrm_ItemShop)]
	[InlineData("Record", GCommonDefine.eGAME_FRAME.eFrm_Record)]
	[InlineData("\"ItemShop\"", GCommonDefine.eGAME_FRAME.eFrm_ItemShop)]
	[InlineData("HowToPlay", GCommonDefine.eGAME_FRAME.eFrm_Tutorial)]
	public void MenuButtonsLoadTheirLevels(string button, GCommonDefine.eGAME_FRAME eFrame)
	{
		Player p = Game.ToMainMenu(Game.NewData());
		p.Click(button);
		Assert.Equal(eFrame, GGame_App.ms_Inst.m_eCurrentFrame);
	}

	[Fact]
	public void ExitGameAsksJavaAndItsAnswerQuits()
	{
		Player p = Game.ToMainMenu(Game.NewData());
		// ExitGame only asks Java to quit, so QuitRequested stays false until Java's
		// ProcessRebackWork 0 reply arrives.
		Assert.Contains("[java] ProcessReback(0)", p.Click("ExitGame", "frames 1"));
		Assert.False(Host.QuitRequested);
		p.Run("send GameApp ProcessRebackWork 0");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void BackKeyOnLoginAndMenuAsksJavaToQuit()
	{
		Player p = Game.Start(Game.NewData());
		Assert.Contains("[java] ProcessReback(0)", p.Run("wait 5", "key Escape"));
		// The second Escape comes after the wait that reaches the menu.
		Assert.Contains("[java] ProcessReback(0)", p.Run("click 0", "wait 4", "key Escape"));
	}
}
