/*
 * Runs the play session. On entry it builds the GUI, resets the gameplay, block and pocket
 * singletons, and wires block-manager callbacks into the gameplay system and the touch-pad
 * controller. Each update ticks the singletons in a fixed order. On release it tears the data down
 * before the GUI.
 */
using UnityEngine;

public class GMainGameFrame : GBaseFrame 
{
	public	GUIMainGameFrame		m_kGuiFrame;	
	
	public GMainGameFrame()
	{
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_Game;
		
		m_kGuiFrame = new GUIMainGameFrame();
		m_kGuiFrame.vInitialization(this);

		SetupGameDate();

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 1);
	}
	
	public override void vRelease()
	{
		// Game data and sounds are cleared before the GUI is released, the reverse of the setup
		// order.
		DeleteGameDate();

		m_kGuiFrame.vRelease();
		m_kGuiFrame = null;

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 0);
	}
	
	public override void vUpdate()
	{
		// Each frame runs effects and timed work first, then blocks, then gameplay, so the
		// game-over check sees this frame's block state.
		GEffectManager.ms_Inst.LastUpdate();
		GProcessTimeWorkSys.ms_Inst.Update();
		GBlockManager.ms_Inst.Update();
		GGamePlaySystem.ms_Inst.Update();

		// Game Over Check
		if (GBlockManager.ms_Inst.m_iDangerLevel >= 1)
		{
			// At danger level 0 the full check is skipped.
			GBlockManager.ms_Inst.CheckGameOverStatus();
		}
	}
	
	public override void vOnGUI()
	{
		m_kGuiFrame.vOnGUI();
	}

	public void SetupGameDate()
	{
/// <summary>
/// //////////// Game Global Data.
/// </summary>

		GGamePlaySystem.ms_Inst.InitGameData();
		GGamePlaySystem.ms_Inst.ResetData();

		// Each number-effect component comes from a fixed slot of the scene's screen-effect array.
		// If that object lacks the component, the as-cast leaves the field null.
		GGamePlaySystem.ms_Inst.m_kBlockHitComp = 
			GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddScore].GetComponent("GGameNumberEffectComp") as GGameNumberEffectComp;

		GGamePlaySystem.ms_Inst.m_kAddCoinComp = 
			GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddCoinCritical].GetComponent("GGameNumberEffectComp") as GGameNumberEffectComp;

		GGamePlaySystem.ms_Inst.m_kAddFreeItemComp = 
			GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddFreeItemCritical].GetComponent("GGameNumberEffectComp") as GGameNumberEffectComp;

		GBlockManager.ms_Inst.ResetData();
		GBlockPocket.ms_Inst.ResetData();

		// Block-manager events are routed to gameplay-system methods: scoring, criticals, game
		// over, point counting, stages, combos, play time, completion and effects.
		GBlockManager.ms_Inst.m_fpCallbackCalScore = GGamePlaySystem.ms_Inst.AddGameScore;
		GBlockManager.ms_Inst.m_fpCallbackProcCritical = GGamePlaySystem.ms_Inst.ProcessCritical;

		// GameObject.Find returns null when no object has this name, and the next line would then
		// throw, so the scene must contain it.
		GameObject		kTouchPad = GameObject.Find("-GameCtrlTouchPad");

		GMinePlayerCtrlComp		kPlayerCtrl = (kTouchPad.GetComponent("GMinePlayerCtrlComp") 
			as GMinePlayerCtrlComp);

		GBlockManager.ms_Inst.m_fpCallbackEachCatchUp = kPlayerCtrl.EachCatchComplete;
		GBlockManager.ms_Inst.m_fpCallbackEachFreeup = kPlayerCtrl.EachFreeupComplete;

		GBlockManager.ms_Inst.m_fpCallbackSetGameOver = GGamePlaySystem.ms_Inst.SetGameOver;
		GBlockManager.ms_Inst.m_fpCallbackCheckGameOver = GGamePlaySystem.ms_Inst.CheckGameOver;

		GBlockManager.ms_Inst.m_fpCallbackStartCalPoint = GGamePlaySystem.ms_Inst.StartCalPoint;
		GBlockManager.ms_Inst.m_fpCallbackEndCalPoint = GGamePlaySystem.ms_Inst.EndCalPoint;

		GBlockManager.ms_Inst.m_fpCallbackNextStage = GGamePlaySystem.ms_Inst.ProcessNextStage;
		GBlockManager.ms_Inst.m_fpCallbackCombo = GGamePlaySystem.ms_Inst.ProcessCombo;

		GBlockManager.ms_Inst.m_fpCallbackAddPlayTime = GGamePlaySystem.ms_Inst.AddPlayTime;

		GBlockManager.ms_Inst.m_fpCallbackCompleteGame = GGamePlaySystem.ms_Inst.CompleteGame;
		GBlockManager.ms_Inst.m_fpCallbackOnlyAllExplosion = GGamePlaySystem.ms_Inst.OnlyAllExplosion;

		GBlockManager.ms_Inst.m_fpCallbackActiveEffect = GGamePlaySystem.ms_Inst.SetActiveEffect;

		// Sound clips are picked from fixed indices of the shared music array.
		GBlockManager.ms_Inst.m_kCatchBlockSnd = GDataLinkSys.ms_Inst.akMusic[7];
		GBlockManager.ms_Inst.m_kFreeupBlockSnd = GDataLinkSys.ms_Inst.akMusic[8];
		GBlockManager.ms_Inst.m_kGenBlockSnd = GDataLinkSys.ms_Inst.akMusic[9];
		GBlockManager.ms_Inst.m_kCatch_ErrorBlockSnd = GDataLinkSys.ms_Inst.akMusic[13];
		GBlockManager.ms_Inst.m_kUseItem_BombSnd = GDataLinkSys.ms_Inst.akMusic[14];
		GBlockManager.ms_Inst.m_kUseItem_TimeSnd = GDataLinkSys.ms_Inst.akMusic[15];
		GBlockManager.ms_Inst.m_kGameOverCountSnd = GDataLinkSys.ms_Inst.akMusic[16];
		GBlockManager.ms_Inst.m_kChangeBlockSnd = GDataLinkSys.ms_Inst.akMusic[21];


		// A continue start calls SetContinueGame. Any other start type calls SetNewGame and then
		// saves to the cloud at once.
		if(GGamePlaySystem.ms_Inst.CheckGameStartType(GGamePlaySystem.GameStartType.Continue))
		{
			GGamePlaySystem.ms_Inst.SetContinueGame();
		}
		else
		{
			GGamePlaySystem.ms_Inst.SetNewGame();

			GSaveGameData.ms_Inst.SaveDateToCloud();
		}

		GBlockManager.ms_Inst.StartGame();
		// The first stage starts after StartGame, from whatever stage count SetContinueGame or
		// SetNewGame left behind.
		GGamePlaySystem.ms_Inst.ProcessNextStage(GGamePlaySystem.ms_Inst.m_iStageCNT, true);
	}

	public void DeleteGameDate()
	{
		// Sounds are stopped here, so none keep playing after the frame is left.
		GGamePlaySystem.ms_Inst.DeleteGameData();
		GBlockManager.ms_Inst.DeleteData();
		GBlockManager.ms_Inst.AllStopGameSound();
		GBlockPocket.ms_Inst.DeleteData();
		GProcessTimeWorkSys.ms_Inst.DeleteData();
	}
}
