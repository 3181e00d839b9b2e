/*
 * Shows the end-of-game result screen: after an optional record message, the score and then the
 * stage count are revealed, while the back button, level and experience bar, coin total and the
 * login, ranking and achievement buttons are drawn on every GUI pass. vInitialization must succeed
 * first, because it creates the three string boxes and then gives them styles in SetGUIDataInfo.
 * The reveal is driven by m_iRecordSeq in vOnGUI together with completion callbacks handed to the
 * string boxes. Each callback (NextCheckStage, SetScoreBox, SetStageBox) starts the next step, so
 * the steps run strictly one after another.
 */
using UnityEngine;

public class GUIResultFrame : GBaseGUIFrame
{
	private GGame_App			m_kApp;
	private	GResultFrame		m_kCurFrame;
	private	GLogoSceneResComp	m_kSceneResComp;
	private	GUIStyle			m_kMainMenuButStyle;
	private	GUIStyle			m_kRebackButStyle;
	private	GUIStyle			m_kGameCoinShadowStyle;
	private	GUIStyle			m_kGameCoinStyle;
	private	GUIStyle			m_kLevelBoxStyle;
	private	GUIStyle			m_kLevelBoxShadowStyle;
	private	GUIStyle			m_kGoogleLoginButStyle;
	private	GInfoStringBox		m_kResultStrBox1;
	private	GInfoStringBox		m_kResultStrBox2;
	private	GInfoStringBox		m_kCheckRecordStrBox;
	/// <summary>
	/// Step of the result reveal: 0 checks for a score record, 1 checks for a stage record, and 100
	/// means waiting or finished. No case handles 100, so in that state vOnGUI only draws.
	/// </summary>
	private	int					m_iRecordSeq;

	/////////////////////////////////////////////////////////////////////////
	///////////////////////////	base functions	/////////////////////////
	/////////////////////////////////////////////////////////////////////////
	public GUIResultFrame() : base()
	{
	}

	public override void vInitialization(GBaseFrame kFrame)
	{
		m_bCreate = true;

		///////////////////
		//	save value
		m_kParentFrame = kFrame;
		m_kCurFrame = (GResultFrame)kFrame;
		m_kApp = GGame_App.ms_Inst;
		// If this node is absent, initialization stops with m_bCreate false, before the string
		// boxes and styles exist.
		GameObject kResNode = GameObject.Find("-ResultRes");
		if (null == kResNode)
		{
			m_bCreate = false;
			return ;
		}
		m_kSceneResComp = kResNode.GetComponent("GLogoSceneResComp") as GLogoSceneResComp;

		m_kResultStrBox1 = new GInfoStringBox();
		m_kResultStrBox2 = new GInfoStringBox();
		m_kResultStrBox1.m_bInfinitePrint = true;
		m_kResultStrBox2.m_bInfinitePrint = true;
		m_kCheckRecordStrBox = new GInfoStringBox();

		// Starting at 0 makes the first vOnGUI pass begin with the score-record check.
		m_iRecordSeq = 0;

		// This must come after the boxes are created, since it assigns their styles.
		SetGUIDataInfo();

	}

	public override void vRelease()
	{
		base.vRelease();
		m_kApp = null;
		m_kSceneResComp = null;

		m_kResultStrBox1.Release();
		m_kResultStrBox1 = null;
		m_kResultStrBox2.Release();
		m_kResultStrBox2 = null;
		m_kCheckRecordStrBox.Release();
		m_kCheckRecordStrBox = null;
	}

	public override void vOnGUI()
	{
		switch(m_iRecordSeq)
		{
		case 0:
			if(true == m_kCurFrame.m_IsCheckMaxScore)
			{
				GDataLinkSys.ms_Inst.PlayGuiSound(19);
				string strResult = string.Format(GLocalLangMgr.ms_Inst.GetGameString(8));
				m_kCheckRecordStrBox.SetMixRender(strResult, new Rect(5f, 320f, 460f, 240f), GDataLinkSys.ms_Inst.akGuiTexture[0], new Rect(-40f, 320f, 560f, 240f), 2.5f, false, NextCheckStage);
				// Parking at 100 keeps later passes from re-triggering the message. The
				// NextCheckStage callback given to SetMixRender sets the step back to 1 to run the
				// stage-record check.
				m_iRecordSeq = 100;
			}
			else
			{
				m_iRecordSeq = 1;
			}
			break;
		case 1:
			if(true == m_kCurFrame.m_IsCheckMaxStage)
			{
				GDataLinkSys.ms_Inst.PlayGuiSound(19);
				string strResult = string.Format(GLocalLangMgr.ms_Inst.GetGameString(9));
				// Here the callback is SetScoreBox, so the score reveal starts only after the
				// stage-record message.
				m_kCheckRecordStrBox.SetMixRender(strResult, new Rect(5f, 320f, 460f, 240f), GDataLinkSys.ms_Inst.akGuiTexture[0], new Rect(-40f, 320f, 560f, 240f), 2.5f, false, SetScoreBox);
				m_iRecordSeq = 100;
			}
			else
			{
				// With no stage record, the score reveal starts on this same pass.
				SetScoreBox();
				m_iRecordSeq = 100;
			}
			break;
		}

		// re back
		if(GUI.Button(new Rect(360f, 103f, 80f, 60f), string.Empty, m_kRebackButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu", string.Empty);
		}
		// GCommonValues.swsValue is a shared scratch string; it is overwritten again below for the
		// coin total.
		GCommonValues.swsValue = string.Format("{0}", GPlayerLevelMgr.ms_Inst.m_iCurrentLevel);
		// The shadow style is drawn first in the same rect, so the main style lands on top of it.
		GUI.Box(new Rect(37f, 236f, 76f, 40f), GCommonValues.swsValue, m_kLevelBoxShadowStyle);
		GUI.Box(new Rect(37f, 236f, 76f, 40f), GCommonValues.swsValue, m_kLevelBoxStyle);
		// The bar width scales with the experience rate: for example, 0.25 gives 17 of the 68
		// pixels.
		Graphics.DrawTexture(new Rect(39f, 269f, 68f * GPlayerLevelMgr.ms_Inst.m_fExpRate, 7f), GDataLinkSys.ms_Inst.akGuiTexture[2]);

		// N0 groups thousands with no decimals, so 1234567 becomes "1,234,567" under an English
		// culture.
		GCommonValues.swsValue = string.Format("{0:N0}", GGamePlaySystem.ms_Inst.m_lRecordCoin);
		GUI.Label(new Rect(225f, 242f, 220f, 35f), GCommonValues.swsValue, m_kGameCoinShadowStyle);
		GUI.Label(new Rect(225f, 242f, 220f, 35f), GCommonValues.swsValue, m_kGameCoinStyle);

		GUILayout.BeginArea(new Rect(90f, 550f, 500f, 300f));
		GUILayout.BeginVertical();
		{
			// 0 requests a login and 1 a logout; the value is passed to ProcGMSLogin.
			int iLogType = 0;
			string strLoginName = "Login";
			if (true == GSaveGameData.ms_Inst.m_bSysLogin)
			{
				iLogType = 1;
				strLoginName = "Logout";
			}

			if (GUILayout.Button(strLoginName, m_kGoogleLoginButStyle))
			{
				GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
				GGame_App.ms_Inst.CheckActiveNetwork();
				// Returning here ends the GUILayout groups first, as the other early returns in
				// this block do; the string boxes below skip this pass.
				if(false == GGame_App.ms_Inst.IsActiveNetwork()) { GUILayout.EndVertical(); GUILayout.EndArea(); return ; }
				GGame_App.ms_kJavaObject.Call("ProcGMSLogin", new object[] {iLogType});
			}

			GUILayout.Space(20f);
			if (GUILayout.Button("Ranking", m_kMainMenuButStyle))
			{
				GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
				GGame_App.ms_Inst.CheckActiveNetwork();
				if(false == GGame_App.ms_Inst.IsActiveNetwork()) { GUILayout.EndVertical(); GUILayout.EndArea(); return ; }
				// The ranking board needs both a network and a login. Without a login, game string
				// 15 is shown through the shared info box instead.
				if (false == GSaveGameData.ms_Inst.m_bSysLogin)
				{
					GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(15));
					GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2f, true, null);
					GUILayout.EndVertical();
					GUILayout.EndArea();
					return ;
				}

				// The rank is pushed to the server before the leaderboard is opened.
				GGamePlaySystem.ms_Inst.UpdateRankToServer();
				GGame_App.ms_kJavaObject.Call("OpenAllReaderboard", new object[] {});
			}

			GUILayout.Space(20f);
			if (GUILayout.Button("Achievements", m_kMainMenuButStyle))
			{
				GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
				GGame_App.ms_Inst.CheckActiveNetwork();
				if(false == GGame_App.ms_Inst.IsActiveNetwork()) { GUILayout.EndVertical(); GUILayout.EndArea(); return ; }
				if (false == GSaveGameData.ms_Inst.m_bSysLogin)
				{
					GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(15));
					GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2f, true, null);
					GUILayout.EndVertical();
					GUILayout.EndArea();
					return ;
				}

				// Accumulated challenge progress is sent before the achievements view opens.
				GGamePlaySystem.ms_Inst.UpdateChallengeToServer_Accumulate();
				GGame_App.ms_kJavaObject.Call("OpenAchievements", new object[] {});
			}
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();

		// These draw after the layout area, so their text is layered over the buttons.
		m_kResultStrBox1.OnGUI();
		m_kResultStrBox2.OnGUI();
		m_kCheckRecordStrBox.OnGUI();
	}
	/////////////////////////////////////////////////////////////////////////
	///////////////////////////	base functions	/////////////////////////
	/////////////////////////////////////////////////////////////////////////

	private void SetGUIDataInfo()
	{
		m_kMainMenuButStyle					= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("MainMenButton");
		m_kRebackButStyle					= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("RebackBut");
		m_kGameCoinShadowStyle				= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameCoinCharShadow");
		m_kGameCoinStyle					= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameCoinChar");
		m_kLevelBoxStyle					= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LevelBox");
		m_kLevelBoxShadowStyle				= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LevelBoxShadow");
		m_kGoogleLoginButStyle				= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GoogleLoginBut");

		m_kResultStrBox1.SetGUIStyleAndBeep(GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStr"),GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStrShadow"), null);
		m_kResultStrBox2.SetGUIStyleAndBeep(GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStr"),GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStrShadow"), null);
		m_kCheckRecordStrBox.SetGUIStyleAndBeep(GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InfoMsgboxString"), GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InfoMsgboxStringShadow"), null);
	}

	private void NextCheckStage()
	{
		m_iRecordSeq = 1;
	}

	/// <summary>
	/// Puts the record score in the first result box and passes SetStageBox as its completion
	/// callback, so the stage line follows the score.
	/// </summary>
	private void SetScoreBox()
	{
		string strResult = string.Format("{0:N0}", GGamePlaySystem.ms_Inst.m_lRecordScore);
		// The box is placed before SetString so the text appears at this rect; box 2 sits 110
		// pixels lower.
		m_kResultStrBox1.m_strInfoRC.Set(25f, 361f, 430f, 55f);
		m_kResultStrBox1.SetString(strResult, 1f, false, SetStageBox);

		GDataLinkSys.ms_Inst.PlayGuiSound(4);
	}

	/// <summary>
	/// Ends the reveal chain: it passes a null callback, so nothing follows the stage line.
	/// </summary>
	private void SetStageBox()
	{
		// For example, a record stage of 7 gives "7 / " followed by GBlockManager.eMaxStage.
		string strResult = string.Format("{0:d} / {1:d}", GGamePlaySystem.ms_Inst.m_iRecordStage, GBlockManager.eMaxStage);
		m_kResultStrBox2.m_strInfoRC.Set(25f, 471f, 430f, 55f);
		m_kResultStrBox2.SetString(strResult, 1f, false, null);

		GDataLinkSys.ms_Inst.PlayGuiSound(4);
	}
}
