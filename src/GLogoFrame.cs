/*
 * Logo screen that only owns a GUI frame. Entry creates the GUI frame with this frame as its
 * parent, and each GUI call is forwarded to it.
 */
using UnityEngine;

public class GLogoFrame : GBaseFrame 
{
	public	GUILogoFrame		m_kGuiFrame;
	
	public GLogoFrame()
	{
		
	}
	
	public override void vInitialization()
	{
		m_eFrameType = GCommonDefine.eGAME_FRAME.eFrm_Logo;
		
		m_kGuiFrame = new GUILogoFrame();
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
