/*
 * Draws the login screen's single Start button; a press plays a sound, shows the scene's
 * connecting sprite and starts loading the MainMenu frame. vInitialization must run first, to load
 * the button style.
 */
using UnityEngine;

public class GUILoginFrame : GBaseGUIFrame
{
    GGame_App   m_kApp = null;

    GUIStyle    m_kLoginButStyle = null;

    /// <summary>
    /// No step here can fail, so m_bCreate stays true.
    /// </summary>
    public override void vInitialization(GBaseFrame kFrame)
    {
        m_bCreate = true;
        m_kParentFrame = kFrame;

        m_kApp = GGame_App.ms_Inst;
        SetGUIDataInfo();
    }

    public override void vRelease()
    {
        base.vRelease();
        m_kApp = null;
        m_kLoginButStyle = null;
    }

    public override void vOnGUI()
    {
        if (GUI.Button(new Rect(90.0f, 600.0f, 315.0f, 144.0f), "Start", m_kLoginButStyle))
        {//開始遊戲
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);

            GLoginSceneResComp.ms_Inst.m_kConnectinSpr.SetActive(true);
            GGame_App.ms_Inst.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu");
        }
    }

    private void SetGUIDataInfo()
    {
        m_kLoginButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("LoginButton");
    }

}
