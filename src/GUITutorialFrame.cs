/*
 * Runs the tutorial screen: once the "-TutorialRes" node is found and the back-button style
 * loaded, each GUI pass draws a back button that plays a sound and starts loading the main menu.
 */
using UnityEngine;

public class GUITutorialFrame : GBaseGUIFrame
{
	private GGame_App			m_kApp;
	private	GLogoSceneResComp	m_kSceneResComp;
	private	GUIStyle			m_kRebackButStyle;

	/////////////////////////////////////////////////////////////////////////
	///////////////////////////	base functions	/////////////////////////
	/////////////////////////////////////////////////////////////////////////
	public GUITutorialFrame() : base()
	{
	}

	public override void vInitialization(GBaseFrame kFrame)
	{
		m_bCreate = true;

		///////////////////
		//	save value
		m_kParentFrame = kFrame;
		m_kApp = GGame_App.ms_Inst;
		// If the node is absent, m_bCreate is false and no style is loaded.
		GameObject kResNode = GameObject.Find("-TutorialRes");
		if (null == kResNode)
		{
			m_bCreate = false;
			return ;
		}
		m_kSceneResComp = kResNode.GetComponent("GLogoSceneResComp") as GLogoSceneResComp;

		SetGUIDataInfo();

	}

	public override void vRelease()
	{
		base.vRelease();
		m_kApp = null;
		m_kSceneResComp = null;
		// The style is cleared along with the other references.
		m_kRebackButStyle = null;
	}

	public override void vOnGUI()
	{
		// re back
		if(GUI.Button(new Rect(390f, 5f, 80f, 60f), string.Empty, m_kRebackButStyle))
		{
			GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
			GoMainMenu();
		}
	}
	/////////////////////////////////////////////////////////////////////////
	///////////////////////////	base functions	/////////////////////////
	/////////////////////////////////////////////////////////////////////////

	private void SetGUIDataInfo()
	{
		m_kRebackButStyle					= GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("RebackBut");
	}

	/// <summary>
	/// Starts loading the main menu frame with an empty extra argument, as the result screen does.
	/// </summary>
	private void GoMainMenu()
	{
		m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu", string.Empty);
	}
}
