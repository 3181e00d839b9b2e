/*
 * Draws the records screen. It shows the player level, an experience bar and the record coin
 * total, plus login, ranking and achievement buttons that call out through
 * GGame_App.ms_kJavaObject. vInitialization needs the "-RecordRes" scene object. It creates three
 * GInfoStringBox objects before SetGUIDataInfo, because that method styles them and loads the
 * record score and stage into them. Ranking and achievements check the network first, then the
 * login flag. If the player is logged out, they show a two-second message instead of opening the
 * external view.
 */
using UnityEngine;

public class GUIRecordFrame : GBaseGUIFrame
{
	private GGame_App			m_kApp = null;
	private GLogoSceneResComp   m_kSceneResComp = null;

	GUIStyle			m_kMainMenuButStyle = null;
	GUIStyle			m_kRebackButStyle = null;


	GUIStyle            m_kGameCoinStyle = null;
	GUIStyle            m_kGameCoinShadowStyle = null;
	
	GUIStyle			m_kLevelBoxStyle = null;
	GUIStyle            m_kLevelBoxShadowStyle = null;

	GUIStyle			m_kGoogleLoginButStyle = null;


	GInfoStringBox          m_kResultStrBox1 = null;
	GInfoStringBox          m_kResultStrBox2 = null;
	
	GInfoStringBox          m_kCheckRecordStrBox = null;
	
	/// <summary>
	/// Set to 0 on initialization and to 1 by NextCheckStage.
	/// </summary>
	int						m_iRecordSeq = 0; 


	public					GUIRecordFrame()
	{
		
	}
	
	public override void vInitialization(GBaseFrame kFrame)
	{
		m_bCreate = true;
		m_kParentFrame = kFrame;
		
		m_kApp = GGame_App.ms_Inst;
		
		GameObject kObject = GameObject.Find("-RecordRes");
		if(kObject == null)
		{			
			m_bCreate = false;
			return ;
		}
		
		m_kSceneResComp = kObject.GetComponent("GLogoSceneResComp") as GLogoSceneResComp;


		// The boxes must exist before SetGUIDataInfo below, which calls into them.
		m_kResultStrBox1 = new GInfoStringBox();
		m_kResultStrBox2 = new GInfoStringBox();
		// Only the two result boxes get m_bInfinitePrint; the check box keeps its default.
		m_kResultStrBox1.m_bInfinitePrint = true;
		m_kResultStrBox2.m_bInfinitePrint = true;
		
		
		m_kCheckRecordStrBox = new GInfoStringBox();
		
		m_iRecordSeq = 0;


		SetGUIDataInfo();
		
		return ;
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

		return ;
	}
	
	
	public override void vOnGUI()
	{
		if(GUI.Button(new Rect(360,103,80,60), string.Empty, m_kRebackButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu");
		}


		GCommonValues.swsValue = string.Format("{0}", GPlayerLevelMgr.ms_Inst.m_iCurrentLevel);
		GUI.Box(new Rect(37,236,76,40), GCommonValues.swsValue, m_kLevelBoxShadowStyle);
		GUI.Box(new Rect(37,236,76,40), GCommonValues.swsValue, m_kLevelBoxStyle);


		// Bar width is 68 pixels times m_fExpRate, e.g. a rate of 0.25 gives 17 pixels, placed
		// under the level box.
		Graphics.DrawTexture(new Rect(
			39,															// x
			269.0f,															// y
			68.0f * GPlayerLevelMgr.ms_Inst.m_fExpRate,						// width
			7.0f),															// height
			GDataLinkSys.ms_Inst.akGuiTexture[2]);


		GCommonValues.swsValue = string.Format("{0:N0}",GGamePlaySystem.ms_Inst.m_lRecordCoin);
		GUI.Label(new Rect(225,242,220,35), GCommonValues.swsValue, m_kGameCoinShadowStyle);
		GUI.Label(new Rect(225,242,220,35), GCommonValues.swsValue, m_kGameCoinStyle);

		GUILayout.BeginArea(new Rect(90, 550, 500, 300));
		GUILayout.BeginVertical();


		// iFunID is 0 for login and 1 for logout. It tells "ProcGMSLogin" which action to take,
		// matching the button label.
		int iFunID = 0;
		string strRealMsg = "Login";
		if(GSaveGameData.ms_Inst.m_bSysLogin == true)
		{
			iFunID = 1;
			strRealMsg = "Logout";
		}
		if( GUILayout.Button(strRealMsg, m_kGoogleLoginButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			// 네트워크 연결 됬는지 봐야 한다.
			GGame_App.ms_Inst.CheckActiveNetwork();
			// The early return ends the layout groups first; the string boxes skip this pass.
			if(GGame_App.ms_Inst.IsActiveNetwork() == false)
			{
				GUILayout.EndVertical();
				GUILayout.EndArea();
				return ;
			}
			
			GGame_App.ms_kJavaObject.Call("ProcGMSLogin" ,  iFunID);
		}
	
		GUILayout.Space(20);
		
		
		
		if( GUILayout.Button("Ranking", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			
			// 네트워크 연결 됬는지 봐야 한다.
			GGame_App.ms_Inst.CheckActiveNetwork();
			if(GGame_App.ms_Inst.IsActiveNetwork() == false)
			{
				GUILayout.EndVertical();
				GUILayout.EndArea();
				return ;
			}
			
			if(GSaveGameData.ms_Inst.m_bSysLogin == false)
			{
				// Game string 15 is shown for 2 seconds through the shared GInfoStringBox
				// instance, not through this frame's boxes.
				GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(15));
				GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2.0f, true); 
			}
			else
			{
				
				// The rank is sent to the server before the leaderboard view opens.
				GGamePlaySystem.ms_Inst.UpdateRankToServer();
				
				GGame_App.ms_kJavaObject.Call("OpenAllReaderboard");
			}
		}
		GUILayout.Space(20);
		
		if( GUILayout.Button("Achievements", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			
			// 네트워크 연결 됬는지 봐야 한다.
			GGame_App.ms_Inst.CheckActiveNetwork();
			if(GGame_App.ms_Inst.IsActiveNetwork() == false)
			{
				GUILayout.EndVertical();
				GUILayout.EndArea();
				return ;
			}
			
			if(GSaveGameData.ms_Inst.m_bSysLogin == false)
			{
				GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(15));
				GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2.0f, true); 
			}
			else
			{
				// Accumulated challenge data is sent before the achievements view opens.
				GGamePlaySystem.ms_Inst.UpdateChallengeToServer_Accumulate();
				
				GGame_App.ms_kJavaObject.Call("OpenAchievements");
			}
		}
        
		GUILayout.EndVertical();
		GUILayout.EndArea(); 
        
    
		
		// The boxes are drawn after EndArea, so their rects are screen coordinates, not offsets
		// inside the button area.
		m_kResultStrBox1.OnGUI();
		m_kResultStrBox2.OnGUI();

		m_kCheckRecordStrBox.OnGUI();
	}
	
	private void SetGUIDataInfo()
	{
		m_kMainMenuButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("MainMenButton");

		m_kRebackButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("RebackBut");


		m_kGameCoinShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameCoinCharShadow");
		m_kGameCoinStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameCoinChar");
		
		m_kLevelBoxStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LevelBox");
		m_kLevelBoxShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LevelBoxShadow");

		m_kGoogleLoginButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GoogleLoginBut");


		// The third argument is null for all three boxes.
		m_kResultStrBox1.SetGUIStyleAndBeep( GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStr") , 
		                                     GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStrShadow"),
		                                     null);

		m_kResultStrBox2.SetGUIStyleAndBeep( GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStr") , 
		                                     GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameResultStrShadow"),
		                                     null);

		m_kCheckRecordStrBox.SetGUIStyleAndBeep( GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InfoMsgboxString"), 
		                                         GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InfoMsgboxStringShadow"),
		                                         null);

		// These calls must come after the boxes' styles are set, and they read the record values
		// only once, at initialization.
		SetScoreBox();
		SetStageBox();
	}
	
	private void NextCheckStage()
	{
		m_iRecordSeq = 1;
	}
	
	
	/// <summary>
	/// Places the record score box at x 25, y 361 and gives it the score with group separators,
	/// e.g. "1,234,567", with arguments 1.0 and false.
	/// </summary>
	private void SetScoreBox()
	{
		string strResult = string.Format("{0:N0}", GGamePlaySystem.ms_Inst.m_lRecordScore);															
		m_kResultStrBox1.m_strInfoRC.Set(25,361,430,55);
		m_kResultStrBox1.SetString( strResult, 1.0f, false);
	}
	
	private void SetStageBox()
	{
		// The d format writes each value as a plain integer, e.g. a record stage of 7 gives "7 / "
		// followed by eMaxStage.
		string strResult = string.Format("{0:d} / {1:d}", GGamePlaySystem.ms_Inst.m_iRecordStage, GBlockManager.eMaxStage);
		m_kResultStrBox2.m_strInfoRC.Set(25,471,430,55);
		m_kResultStrBox2.SetString( strResult, 1.0f, false);
	}
	
}
