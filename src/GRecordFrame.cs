/*
 * Record screen. On entry it creates its GUI frame and calls SetAdmobVisible with 1. Release frees
 * the GUI and calls SetAdmobVisible with 0. Each GUI call is forwarded to the GUI frame.
 */
using UnityEngine;

public class GRecordFrame : GBaseFrame 
{
	public	GUIRecordFrame		m_kGuiFrame;	
	
	public GRecordFrame()
	{
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_Record;

		m_kGuiFrame = new GUIRecordFrame();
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
