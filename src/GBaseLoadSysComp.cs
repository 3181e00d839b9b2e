/*
 * Runs a screen fade around a map change. StartLoadding hides the GUI and plays the fade-out
 * animation on a plane. LateUpdate switches to the black state when that animation ends and calls
 * the vSetChangeCurrentFrame hook. A later SetFade(eFadeSeq_In) plays the fade-in, after which the
 * plane is hidden, the GUI is shown again and m_CallBackFadeInEnd is invoked. OnGUI loads an
 * optional full-screen texture during the fade-out and draws it while the screen is black.
 */
using System;
using UnityEngine;

public class GBaseLoadSysComp : MonoBehaviour {    

    public delegate void CallBackFadeOutStart();
    public CallBackFadeOutStart m_CallBackFadeOutStart = () => { return; };

    public delegate void CallBackFadeInEnd();
    public CallBackFadeInEnd m_CallBackFadeInEnd = () => { return; };

    //  페이드 상태 Enum.
    public  enum    eFadeSeq
    {
        eFadeSeq_None  =   0,   //  페이드 없음.
        eFadeSeq_In        ,   //  화면 들어오기.
        eFadeSeq_Black     ,   //  검정 화면.
        eFadeSeq_Out       ,   //  화면 나가기.
    }

    //  변환 프레임 번호.
    public      int                     m_iChaingCurFrame   =   -1;

    //  넘어갈 맵 이름.
    public      string                   m_kMapName          =   string.Empty;

    //  페이드 애니메이션 이름.
    public      string[]                 m_strFadeAnimName   =   new string[3];

    //  문자열 Texture 이름.
    private     string                   m_strLoadTexture    =   string.Empty;

    //  그릴 페이드 판.
    public      GameObject               m_kFadePlane;

    //  현재 페이드 상태.
    protected   eFadeSeq                m_eCurFade;
    /// <summary>
    /// Full-screen rectangle for the loading texture, filled in when the texture is loaded.
    /// </summary>
    private     Rect                    kTexRC;
    private     Texture                 m_kLoadTexture;

    //  페이드 컬러.
    public      Color                   m_kFadeColor;

    //  자식 계산하는 가상 함수.
    protected    virtual    void         vSetChangeCurrentFrame(int iCurFrame,string strMapName)
    {
    }

    void LateUpdate()
    {
        switch(m_eCurFade)
        {           
            case    eFadeSeq.eFadeSeq_Out:
                // Polled each frame; the step ends once the plane's fade-out clip is no longer
                // playing. The black state has no case here, so it lasts until
                // SetFade(eFadeSeq_In) is called.
                if(!m_kFadePlane.transform.animation.IsPlaying(m_strFadeAnimName[0]))
                {
                    SetFade(eFadeSeq.eFadeSeq_Black);
                    // Subclasses switch to the new frame here, while the screen is black.
                    vSetChangeCurrentFrame(m_iChaingCurFrame,m_kMapName);
                    CalFadeColor();
                }
                break;

            case    eFadeSeq.eFadeSeq_In:
                if(!m_kFadePlane.transform.animation.IsPlaying(m_strFadeAnimName[2]))
                {
                    // Dropping the texture makes the next fade-out load it again from
                    // m_strLoadTexture.
                    m_kLoadTexture      =   null;
                    m_iChaingCurFrame   =   -1;

                    m_eCurFade          =   eFadeSeq.eFadeSeq_None;
                    m_kFadePlane.SetActive(false);

                    if(GGUIManager.ms_Inst  !=  null)
                    {
                        GGUIManager.ms_Inst.SetGUICtrlParam(GGUIManager.eGUICtrlParam.eParam_RenderGUI,true);
                    }       
                    CalFadeColor();
                    // Invoked last, after the plane is hidden and GUI rendering is back on.
                    m_CallBackFadeInEnd();
                }
                break;
        }
    }
    void OnGUI()
    {
        switch(m_eCurFade)
        {
            case    eFadeSeq.eFadeSeq_Out:
                // Loaded at most once per fade and only when m_strLoadTexture is non-empty; the
                // rectangle takes the screen size at that moment.
                if(m_kLoadTexture        ==  null    &&  m_strLoadTexture.Length  >   0)
                {
                    m_kLoadTexture  =   Resources.Load(m_strLoadTexture,typeof(Texture)) as Texture;
                    kTexRC.x        =   kTexRC.y        =   0.0f;
                    kTexRC.width    =   Screen.width;
                    kTexRC.height   =   Screen.height;
                }
                break;   

            case    eFadeSeq.eFadeSeq_Black:
                if(m_kLoadTexture    !=  null)
                {
                    // An opaque white tint, so the texture is drawn with its own colours.
                    GUI.color       =   new Color(1.0f,1.0f,1.0f,1.0f);
                    Graphics.DrawTexture(kTexRC,m_kLoadTexture);
                }
                break;
        }
    }
    

    //  로딩 시작.
    public void StartLoadding(int iFrame,string kMapName,string strTexturePath = "")
    {
        // A request for the frame that is already loading is ignored, so repeated calls do not
        // start the fade again; once the fade-in ends, the same frame can be loaded again.
        if(m_iChaingCurFrame  ==  iFrame)
            return;

        // GUI rendering stays off for the whole fade and is turned back on only when the fade-in
        // ends.
        if(GGUIManager.ms_Inst  !=  null)
        {
            GGUIManager.ms_Inst.SetGUICtrlParam(GGUIManager.eGUICtrlParam.eParam_RenderGUI,false);
        }       

        m_iChaingCurFrame   =    iFrame;
        m_kMapName          =    kMapName;
        m_strLoadTexture    =    strTexturePath;

        SetFade(eFadeSeq.eFadeSeq_Out);
    }

    //  현재 스테이지 세팅.
    public void SetFade(eFadeSeq eFade)
    {
        m_eCurFade  =   eFade;
        // Every step shows the plane; it is hidden only at the end of the fade-in.
        m_kFadePlane.SetActive(true);

        switch(eFade)
        {
            case    eFadeSeq.eFadeSeq_In:
                m_kFadePlane.transform.animation.Play(m_strFadeAnimName[2]);
                break;

            case    eFadeSeq.eFadeSeq_Black:
                m_kFadePlane.transform.animation.Play(m_strFadeAnimName[1]);
                break;

            case    eFadeSeq.eFadeSeq_Out:
                m_kFadePlane.transform.animation.Play(m_strFadeAnimName[0]);
                break;
        }
    }

    public void CalFadeColor()
    {
        Material    kFadeMaterial   =    m_kFadePlane.transform.renderer.material;

        m_kFadeColor.r  =   1.0f;
        m_kFadeColor.g  =   1.0f;
        m_kFadeColor.b  =   1.0f;
        // The alpha is the inverse of the material's _CtrlAlpha; for example, 0.25 gives 0.75.
        m_kFadeColor.a  =   1.0f - kFadeMaterial.GetFloat("_CtrlAlpha");
    }


}
