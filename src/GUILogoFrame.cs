/*
 * Shows the logo image full screen through a GInfoStringBox and moves on to the Login frame when
 * the box's two-second time runs out. vInitialization looks for the "-LogoRes" scene object; if it
 * is missing, it clears m_bCreate and stops before the box is made. vOnGUI only passes each GUI
 * call on to the box.
 */
using UnityEngine;

public class GUILogoFrame : GBaseGUIFrame
{
    GGame_App           m_kApp = null;
    GLogoSceneResComp   m_kSceneResComp = null;     //本Frame使用到的資源元件
    GInfoStringBox      m_kLogoBox = null;

    //-------------
    public override void vInitialization(GBaseFrame kFrame)
    {
        m_bCreate = true;
        m_kParentFrame = kFrame;

        m_kApp = GGame_App.ms_Inst;
        GameObject kResObj = GameObject.Find("-LogoRes");
        if (kResObj == null)
        {//找不到資源物件    
            m_bCreate = false;
            return;
        }

        m_kSceneResComp = kResObj.GetComponent("GLogoSceneResComp") as GLogoSceneResComp;
        // A box owned by this frame, separate from the shared GInfoStringBox.ms_Inst.
        m_kLogoBox = new GInfoStringBox();

        SetGUIDataInfo();
    }

    public override void vRelease()
    {
        base.vRelease();

        m_kApp = null;
        m_kSceneResComp = null;
        m_kLogoBox.Release();
        m_kLogoBox = null;
    }

    public override void vOnGUI()
    {
        m_kLogoBox.OnGUI();
    }

    //---------------------
    private void SetGUIDataInfo()
    {
        // The image shows for 2 seconds, then GoLogin is called; the size uses the screen size
        // read once, at set-up.
        m_kLogoBox.SetImage(m_kSceneResComp.m_kLogoBack,
            new Rect(0, 0, Screen.width, Screen.height), 2.0f, GoLogin);
    }

    /// <summary>
    /// Loads the Login scene.
    /// </summary>
    void GoLogin()
    {
        m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Login, "Login");
    }


}
