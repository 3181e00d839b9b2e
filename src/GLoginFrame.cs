/*
 * Login screen that only owns a GUI frame. Entry creates the GUI frame with this frame as its
 * parent, and each GUI call is forwarded to it.
 */
using UnityEngine;

public class GLoginFrame : GBaseFrame 
{
	public	GUILoginFrame		m_kGuiFrame;
	
	public GLoginFrame()
	{
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_Login;
		
		m_kGuiFrame = new GUILoginFrame();
		m_kGuiFrame.vInitialization(this);
	}
	
	public override void vRelease()
	{
		m_kGuiFrame.vRelease();
		m_kGuiFrame = null;
	}
	
	public override void vUpdate()
	{
		
	}
	
	public override void vOnGUI()
	{
		m_kGuiFrame.vOnGUI();
	}
}
