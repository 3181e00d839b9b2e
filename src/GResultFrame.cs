/*
 * Result screen. On entry it builds the GUI, stores the results of CheckMaxStage and CheckMaxScore
 * in public flags, updates the rank on the server and saves to the cloud. On release it frees the
 * GUI and, after an all-clear ending, resets for a new game.
 */
using UnityEngine;

public class GResultFrame : GBaseFrame 
{
	public	bool					m_IsCheckMaxScore = false;
	public	bool					m_IsCheckMaxStage = false;

	public	GUIResultFrame			m_kGuiFrame;
	
	public GResultFrame()
	{
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_Result;
		
		m_kGuiFrame = new GUIResultFrame();
		m_kGuiFrame.vInitialization(this);

		SaveGameData();

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 1);
	}
	
	public override void vRelease()
	{
		m_kGuiFrame.vRelease();
		m_kGuiFrame = null;

		// Other end types leave the game data unchanged, skip the SetAdmobVisible call and do not
		// save again.
		if(GGamePlaySystem.ms_Inst.CheckGameEndType(GGamePlaySystem.GameEndType.eGameEnd_AllClear))
		{
			GGamePlaySystem.ms_Inst.SetNewGame();

			GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 0);
			GSaveGameData.ms_Inst.SaveDateToCloud();
		}
	}
	
	public override void vUpdate()
	{
		
	}
	
	public override void vOnGUI()
	{
		m_kGuiFrame.vOnGUI();
	}

	public void SaveGameData()
	{
		m_IsCheckMaxStage = GGamePlaySystem.ms_Inst.CheckMaxStage();
		m_IsCheckMaxScore = GGamePlaySystem.ms_Inst.CheckMaxScore();
		
		GGamePlaySystem.ms_Inst.UpdateRankToServer();
		GSaveGameData.ms_Inst.SaveDateToCloud();
	}
}
