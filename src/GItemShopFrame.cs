/*
 * Item shop screen. On entry it creates its GUI frame and calls SetAdmobVisible with 1. On release
 * it frees the GUI, calls SetAdmobVisible with 0 and saves game data to the cloud.
 */
using UnityEngine;

public class GItemShopFrame : GBaseFrame 
{
	public	bool					m_bUpdateData;
	public	GUIItemShopFrame		m_kGuiFrame;

	public GItemShopFrame()
	{
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_ItemShop;

		m_bUpdateData = false;

		m_kGuiFrame = new GUIItemShopFrame();
		m_kGuiFrame.vInitialization(this);

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 1);
	}
	
	public override void vRelease()
	{
		m_kGuiFrame.vRelease();
		m_kGuiFrame = null;

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 0);

		GSaveGameData.ms_Inst.SaveDateToCloud();
	}

	public override void vUpdate()
	{
		
	}
	
	public override void vOnGUI()
	{
		m_kGuiFrame.vOnGUI();
	}
}
