/*
 * Draws the main menu and sends each button to another frame through GGame_App.StartLoadding. It
 * needs the "-MainMenuRes" scene object before it loads its styles. Starting a game branches on
 * the saved record stage. With a saved stage, a modal box driven by ExcuteSequenceGameFunc offers
 * Continue or NewGame; without one, a new game starts at once. Both routes that start a game set
 * BIT_01 on the app's bit status and go through the ItemShop frame. The plain ItemShop button does
 * not set that bit.
 */
using UnityEngine;


public class GUIMainMenuFrame : GBaseGUIFrame 
{
	private GGame_App			m_kApp = null;
	
	private GLogoSceneResComp   m_kSceneResComp = null;
	
	
	GUIStyle			m_kStartGameButStyle = null;
	GUIStyle			m_kItemShopButStyle = null;

	GUIStyle			m_kMainMenuButStyle = null;
	
	GUIStyle			m_kUpdateBoxStyle = null;

	GUIStyle			m_kSwitchLangStyle = null;


	public				GUIMainMenuFrame()
	{
	}
	
	public override void vInitialization(GBaseFrame kFrame)
	{
		m_bCreate = true;
		m_kParentFrame = kFrame;
		
		m_kApp = GGame_App.ms_Inst;
		
		GameObject kObject = GameObject.Find("-MainMenuRes");
		if(kObject == null)
		{			
			m_bCreate = false;
			return ;
		}
		
		m_kSceneResComp = kObject.GetComponent("GLogoSceneResComp") as GLogoSceneResComp;
		
		SetGUIDataInfo();

		return ;
	}
	
	public override void vRelease()
	{
		base.vRelease();
		
		m_kApp = null;
		
		m_kStartGameButStyle = null;
		m_kItemShopButStyle = null;
		
		
		return ;
	}
	
	
	public override void vOnGUI()
	{
		// The button's label is the current language's ToString. The new choice is saved right
		// after switching so it survives a restart.
		if(GUI.Button(new Rect(360,105.5f,60,60), GLocalLangMgr.ms_Inst.ToString(), m_kSwitchLangStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			GLocalLangMgr.ms_Inst.SwitchLanguage();
			GSaveGameData.ms_Inst.SaveLocalLanguage();
		}

		// Shows the app's m_strUpdate text.
		GUI.Box(new Rect(50,212,380,75), GGame_App.ms_Inst.m_strUpdate, m_kUpdateBoxStyle);

		GUILayout.BeginArea(new Rect(90, 330, 300, 380));
		GUILayout.BeginVertical();
		
		
		if( GUILayout.Button("StartGame", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);

			// A record stage above zero means there is a run to resume, so the player is asked
			// first.
			if(GGamePlaySystem.ms_Inst.m_iRecordStage > 0)
			{
				GGameModalboxSys.ms_Inst.OpenModalBox(GGameModalboxSys.eModalWndID.eSequenceGameID, this.ExcuteSequenceGameFunc);
			}
			else
			{
				GGamePlaySystem.ms_Inst.SetGameStartType(GGamePlaySystem.GameStartType.eNewGame);
				m_kApp.m_kBitStatus.SetBit(GBitOperator.eBitOP.BIT_01);
				m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_ItemShop, "ItemShop");
			}

		}
		
		GUILayout.Space(20);
		
		if( GUILayout.Button("Record", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Record, "Record");
		}
		GUILayout.Space(20);

		if( GUILayout.Button("ItemShop", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_ItemShop, "ItemShop");
		}
		GUILayout.Space(20);

		if( GUILayout.Button("HowToPlay", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Tutorial, "Tot");
		}
		GUILayout.Space(20);
		
		if( GUILayout.Button("ExitGame", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			// Hands control to the external "ProcessReback" call with argument 0, rather than
			// quitting from here.
			GGame_App.ms_kJavaObject.Call("ProcessReback", 0);
		}

		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	
	
	private void SetGUIDataInfo()
	{
		m_kStartGameButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("StartGameButton");
		m_kItemShopButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ItemShopButton");
		m_kMainMenuButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("MainMenButton");
		
		m_kUpdateBoxStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("UpdateBox");

		m_kSwitchLangStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("SwitchLangBut");
	}






	
	/// <summary>
	/// Runs as the content of the eSequenceGameID modal box. It shows game string 10 above the
	/// Continue and NewGame buttons.
	/// </summary>
	public void ExcuteSequenceGameFunc()
	{
		GUILayout.BeginArea(new Rect(80, 150, 300, 300));

		GUILayout.BeginVertical();
		
		GUILayout.Box(GLocalLangMgr.ms_Inst.GetGameString(10));

		GUILayout.Space(40);
		
		if( GUILayout.Button("Continue", m_kMainMenuButStyle))
		{
			GGamePlaySystem.ms_Inst.SetGameStartType(GGamePlaySystem.GameStartType.Continue);
			// The modal box is closed before loading starts, the same as in the new-game path.
			GGameModalboxSys.ms_Inst.CloseModalBox();
			m_kApp.m_kBitStatus.SetBit(GBitOperator.eBitOP.BIT_01);
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_ItemShop, "ItemShop");
		}
		
		GUILayout.Space(50);
		
		if( GUILayout.Button("NewGame", m_kMainMenuButStyle))
		{
			// NewGame only makes the external "ProcessStartNewGame" call; this method does not
			// close the box or load a frame for it.
			GGame_App.ms_kJavaObject.Call("ProcessStartNewGame");
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
	}
}
