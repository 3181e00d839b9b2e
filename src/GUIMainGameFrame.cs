/*
 * Draws the in-game HUD each OnGUI pass and handles the in-game inventory and pause menu.
 * vInitialization needs the "-MainGameRes" scene object; it then loads every GUIStyle once by name
 * from the shared skin and starts the game music. vOnGUI reads live values from singletons such as
 * GGamePlaySystem, GBlockManager, GBlockPocket and GPlayerLevelMgr. It formats each value into the
 * shared GCommonValues.swsValue buffer, then draws it right away, before the next value overwrites
 * the buffer. The inventory and pause button appear only while the game has not ended.
 * ExcutePauseFunc is handed to the modal box system as the pause window's content.
 */
using UnityEngine;


public class GUIMainGameFrame : GBaseGUIFrame 
{
	private GGame_App			m_kApp = null;
	
	private GGameSceneResComp   m_kSceneResComp = null;
	
	
	GUIStyle			m_kScoreStyle = null;
	GUIStyle			m_kScoreShadowStyle = null;
	GUIStyle			m_kRecordScore = null;
	
	GUIStyle			m_kPlayTimeStyle = null;
	GUIStyle			m_kPlayTimeShadowStyle = null;
	
	GUIStyle			m_kDangerLvLStyle = null;
	
	
	GUIStyle			m_kStageInfoStyle = null;
	GUIStyle			m_kStageInfoStyleShadow = null;
	
	
	
	GUIStyle			m_kPauseButtonStyle = null;
	GUIStyle			m_kMainMenuButStyle = null;
	
	
	GUIStyle			m_kGameInventorySlot = null;
	GUIStyle            m_kGameCoinStyle = null;
	GUIStyle            m_kGameCoinShadowStyle = null;
	
	GUIStyle			m_kPocketBlockCountStyle = null;
	GUIStyle            m_kPocketBlockCountshadowStyle = null;
	
	
	
	GUIStyle			m_kLevelBoxStyle = null;
	GUIStyle            m_kLevelBoxShadowStyle = null;
	
	
	
	/// <summary>
	/// Screen area for the inventory row, set in SetGUIDataInfo to x 20, y 745, 320 by 70.
	/// </summary>
	Rect				m_rcInventory = new Rect();
	
	
	
	/// <summary>
	/// Scratch fields reused for each inventory slot during ProcessDrawInventoryWnd; they hold only
	/// the last slot drawn.
	/// </summary>
	GSaveGameData.GBuyItemNode          m_kwBuyItemNode;
	Texture                             m_kwIConIMG;
	
	Rect                                m_wkRC = new Rect();


	public				GUIMainGameFrame()
	{
	}
	
	/// <summary>
	/// If "-MainGameRes" is missing, m_bCreate stays false and styles and music are never set up,
	/// so the frame must not be drawn in that state.
	/// </summary>
	public override void vInitialization(GBaseFrame kFrame)
	{
		m_bCreate = true;
		m_kParentFrame = kFrame;
		
		m_kApp = GGame_App.ms_Inst;
		
		GameObject kObject = GameObject.Find("-MainGameRes");
		if(kObject == null)
		{			
			m_bCreate = false;
			return ;
		}
		
		m_kSceneResComp = kObject.GetComponent("GGameSceneResComp") as GGameSceneResComp;
		
		
		SetGUIDataInfo();
		
		m_kApp.m_kGameMusic.PlayMusic();
		
		return ;
	}
	
	public override void vRelease()
	{
		base.vRelease();
		
		m_kApp = null;
		
		return ;
	}
	
	
	public override void vOnGUI()
	{		
		
		// Each text is drawn twice in the same rect, shadow style first and main style second, so
		// the main text paints over its shadow.
		GCommonValues.swsValue = string.Format("{0}", GPlayerLevelMgr.ms_Inst.m_iCurrentLevel);
		GUI.Box(new Rect(22,92,76,40), GCommonValues.swsValue, m_kLevelBoxShadowStyle);
		GUI.Box(new Rect(22,92,76,40), GCommonValues.swsValue, m_kLevelBoxStyle);
		
		
		
		// The experience bar's width scales with m_fExpRate over a full width of 68 pixels, e.g. a
		// rate of 0.5 gives 34 pixels, drawn just under the level number.
		Graphics.DrawTexture(new Rect(
		                             24.0f,
		                             126,
		                             68.0f * GPlayerLevelMgr.ms_Inst.m_fExpRate,
		                             7.0f),
		                     GDataLinkSys.ms_Inst.akGuiTexture[2]);
		
		
		
		
		// 점수를 찍자.
		GCommonValues.swsValue = string.Format("{0:N0}",GGamePlaySystem.ms_Inst.m_lTotalScore);

		// N0 adds group separators and drops decimals, e.g. 1234567 becomes "1,234,567" under a
		// culture that groups with commas.
		GUI.Box(new Rect(110,90,260,40), GCommonValues.swsValue, m_kScoreShadowStyle);
		GUI.Box(new Rect(110,90,260,40), GCommonValues.swsValue, m_kScoreStyle);
		
		GCommonValues.swsValue = string.Format("{0:N0}", GGamePlaySystem.ms_Inst.m_lRecordScore);						
		GUI.Box(new Rect(140,120,200,24), GCommonValues.swsValue, m_kRecordScore);

		
		// 플레이 시간을 찍자.	
		GGamePlaySystem.ms_Inst.GenCanPlaytimeToString(ref GCommonValues.swsValue);
		GUI.Box(new Rect(210, 722, 60, 20), 
		               GCommonValues.swsValue,
		               m_kPlayTimeShadowStyle);
		
		GUI.Box(new Rect(210, 722, 60, 20), 
		               GCommonValues.swsValue,
		               m_kPlayTimeStyle);
		
		GGamePlaySystem.ms_Inst.GenExpBlockCountToString(ref GCommonValues.swsValue);
		GUI.Box(new Rect(210, 703, 60, 20), 
		               GCommonValues.swsValue,
		               m_kPlayTimeShadowStyle);
		
		GUI.Box(new Rect(210, 703, 60, 20), 
		               GCommonValues.swsValue,
		               m_kPlayTimeStyle);

		// The countdown shows the whole seconds left, since the cast truncates, e.g. a keep time
		// of 3.8 shows "3".
		if(GBlockManager.ms_Inst.m_iDangerLevel >= 1)
		{
			int iCount = (int)GBlockManager.ms_Inst.m_fDangerKeepTime;
			GUI.Box(new Rect(190,400,100,125), iCount.ToString(), m_kDangerLvLStyle);		
		}
	
		
		// Game Coin 정보 찍자.
		GCommonValues.swsValue = string.Format("{0:N0}",GGamePlaySystem.ms_Inst.m_lCoin);

		GUI.Label(new Rect(45,151,100,20), GCommonValues.swsValue, m_kGameCoinShadowStyle);
		GUI.Label(new Rect(45,151,100,20), GCommonValues.swsValue, m_kGameCoinStyle);
		
		
		// 스테이지 정보 찍자.
		GCommonValues.swsValue = string.Format("{0} / {1}", GBlockManager.ms_Inst.m_kGameLevelInfo.m_iCurStage, GBlockManager.eMaxStage);
		GUI.Box(new Rect(390,95,80,20), GCommonValues.swsValue, m_kStageInfoStyleShadow);
		GUI.Box(new Rect(390,95,80,20), GCommonValues.swsValue, m_kStageInfoStyle);
		
		// The pocket count follows the selected column horizontally, offset 10 pixels to its
		// right, and is hidden when the pocket is empty.
		if(GBlockPocket.ms_Inst.m_iBlockCount > 0)
		{
			int iCount = GBlockPocket.ms_Inst.m_iBlockCount;
			
			GUI.Box(new Rect(GBlockManager.ms_Inst.m_fSelectRenderColumn + 10, 130,40,40), iCount.ToString(), m_kPocketBlockCountshadowStyle);
			GUI.Box(new Rect(GBlockManager.ms_Inst.m_fSelectRenderColumn + 10, 130,40,40), iCount.ToString(), m_kPocketBlockCountStyle);
			
		}


		
		
		// The inventory and pause button are drawn, and so can be clicked, only while
		// CheckGameEndType reports eGameEnd_None.
		if(GGamePlaySystem.ms_Inst.CheckGameEndType(GGamePlaySystem.GameEndType.eGameEnd_None))
		{
			// 인벤토리 그려주자.
			ProcessDrawInventoryWnd();

			if(GUI.Button(new Rect(410,746,50,50), string.Empty, m_kPauseButtonStyle))
			{
				GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
				// ExcutePauseFunc lays out GUILayout controls, so it has to be run inside an OnGUI
				// pass.
				GGameModalboxSys.ms_Inst.OpenModalBox(GGameModalboxSys.eModalWndID.eGamePauseID, this.ExcutePauseFunc);	
			}
		}


		// These boxes are drawn last, whatever the end state, so they sit on top of the HUD.
		GGamePlaySystem.ms_Inst.m_kGameStageBox.OnGUI();
		GGamePlaySystem.ms_Inst.m_kClearGameStringBox.OnGUI();

		return ;
	}
	
	/// <summary>
	/// Styles are looked up by name in the shared skin; a renamed skin style must be renamed here
	/// too.
	/// </summary>
	private void SetGUIDataInfo()
	{
		m_rcInventory.Set(20, 745, 320, 70);
		
		m_kPlayTimeStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("PrintGameTime");
		m_kPlayTimeShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("PrintGameTimeShadow");
		
		m_kScoreStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("Score");
		m_kScoreShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ScoreShadow");
		m_kRecordScore = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("RecordScore");
		
		m_kDangerLvLStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("DangerLvLStr");
		
		
		m_kStageInfoStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("StageinfoStr");
		m_kStageInfoStyleShadow = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("StageinfoStrShadow");
		
		
		m_kPauseButtonStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("PauseButton");
		
		
		m_kMainMenuButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("MainMenButton");
		
		
		m_kGameInventorySlot = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameInventorySlot");
		
		m_kGameCoinShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InGameCoinCharShadow");
		m_kGameCoinStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InGameCoinChar");
		
		m_kPocketBlockCountStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InGamePocketCount");
		m_kPocketBlockCountshadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InGamePocketCountShadow");
		
		m_kLevelBoxStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LevelBox");
		m_kLevelBoxShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LevelBoxShadow");
		
	}
	
	
	/// <summary>
	/// MainMenu closes the modal box and stops all music before loading the main menu frame.
	/// ExitGame passes control to the external "ProcessExitGame" call.
	/// </summary>
	public void ExcutePauseFunc()
	{
		GUILayout.BeginArea(new Rect(80, 150, 300, 180));
		GUILayout.BeginVertical();
		
		
		if( GUILayout.Button("MainMenu", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			GGameModalboxSys.ms_Inst.CloseModalBox();
			m_kApp.AllStopMusic();
			m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu");
		}
		GUILayout.Space(60);
		
		if( GUILayout.Button("ExitGame", m_kMainMenuButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			GGame_App.ms_kJavaObject.Call("ProcessExitGame");
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	
	// Inventory.
	private void ProcessDrawInventoryWnd()
	{
		GUILayout.BeginArea(m_rcInventory);
		GUILayout.BeginHorizontal();
		
		// There are always three equipment slots. Slot iLoop is filled only when iLoop is below
		// the slot count, e.g. with one equipped item, slots 1 and 2 show the last icon in
		// akItemIcon as an empty button.
		for(int iLoop = 0;iLoop < 3;++iLoop)
		{
			
			if(iLoop <= GInventory.ms_Inst.m_kEquipmentSlot.Count - 1)
			{
				m_kwBuyItemNode = GInventory.ms_Inst.m_kEquipmentSlot[iLoop] as GSaveGameData.GBuyItemNode; 
				
				// The icon is picked by the weapon's m_ID. The one slot style is reused, so its
				// background must be set before every button.
				m_kwIConIMG = GDataLinkSys.ms_Inst.akItemIcon[m_kwBuyItemNode.m_kGameItem.m_kWeapon.m_ID];
				m_kGameInventorySlot.normal.background = m_kwIConIMG as Texture2D;
			
				this.GenPutcharseItemDescString(ref GCommonValues.swsValue, m_kwBuyItemNode);
				if(GUILayout.Button(GCommonValues.swsValue, m_kGameInventorySlot))
				{
					GApplyGameItem.ms_Inst.ApplyItem(m_kwBuyItemNode);
				}	
			}
			else
			{
				m_kGameInventorySlot.normal.background = GDataLinkSys.ms_Inst.akItemIcon[GDataLinkSys.ms_Inst.akItemIcon.Length - 1] as Texture2D;
				// The empty slot's click result is ignored.
				GUILayout.Button( string.Empty, m_kGameInventorySlot);
			}
			
			GUILayout.Space(10);
		}
		
		
		GUILayout.Space(25);
		
		// Bomb 아이템 처리.
		m_kwIConIMG = GDataLinkSys.ms_Inst.akItemIcon[0];
		m_kGameInventorySlot.normal.background = m_kwIConIMG as Texture2D;
		
		GenPutcharseItemDescString(ref GCommonValues.swsValue, GGamePlaySystem.ms_Inst.m_kFreeBombItemNode);

		if(GGamePlaySystem.ms_Inst.m_kFreeBombItemNode.m_iItemCount <= 0)
		{
			GUI.color = GCommonValues.kDisableColor;
		}
		
		if(GUILayout.Button(GCommonValues.swsValue, m_kGameInventorySlot))
		{
			GApplyGameItem.ms_Inst.ApplyItem(GGamePlaySystem.ms_Inst.m_kFreeBombItemNode);
		}
		// Resetting to white keeps the disabled tint from spreading to controls drawn later in
		// this pass.
		GUI.color = Color.white;
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		return ;
	}
	
	/// <summary>
	/// Builds "count / magazine count", e.g. 2 items with a magazine count of 5 give "2 / 5".
	/// </summary>
	private void GenPutcharseItemDescString(ref string strDesc, GSaveGameData.GBuyItemNode kBuyItemNode)
	{
		strDesc = string.Format("{0} / {1}", kBuyItemNode.m_iItemCount,
		                        kBuyItemNode.m_kGameItem.m_kWeapon.m_iMagazineCount);
		
		return ;
	}
	
}
