/*
 * Main menu screen. On entry it creates its GUI frame and calls SetAdmobVisible with 1. Release
 * frees the GUI and calls SetAdmobVisible with 0. Each GUI call is forwarded to the GUI frame.
 */
using UnityEngine;

public class GMainMenuFrame : GBaseFrame 
{

	public	GUIMainMenuFrame		m_kGuiFrame;	
	
	public GMainMenuFrame()
	{	
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_MainMenu;

		m_kGuiFrame = new GUIMainMenuFrame();
		m_kGuiFrame.vInitialization(this);

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 1);
	}
	
	public override void vRelease()
	{
		m_kGuiFrame.vRelease();
		m_kGuiFrame = null;

		GGame_App.ms_kJavaObject.Call("SetAdmobVisible", 0);
	}
	
	public override void vUpdate()
	{
		
	}
	
	public override void vOnGUI()
	{
		m_kGuiFrame.vOnGUI();
	}
}
