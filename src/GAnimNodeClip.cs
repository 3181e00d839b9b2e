using UnityEngine;

public  class   GAnimNodeClip   : GAnimNodeBlendByBase
{
    //  클립 액션 타입.
    public  enum    ePlayType
    {
        eForcePlay          =   0, //  무조건 플레이.
        eNoPlaying_Play        ,   //  플레이 작동 중이면 다시 재생하지 않음.
    }

    public  ePlayType           m_ePlayeType;   //  플레이 타입.

    public  WrapMode            m_eWrapMode;    //  WrapMode

    public  string              m_kAniClipName; //  애니메이션 클립 이름

    public  int                 m_iLayer;       //  레이어

    public  float               m_fAniSpeed =   1.0f;   //  재생 속도.
    
    public                      GAnimNodeClip()
    {
        m_eCrsType  =   eAniCrsType.eCrs_AnimClip;
    }

    //  플레이 타입이 옴?.
    public  bool                CheckPlayType(ePlayType eType)
    {
        return  (m_ePlayeType   ==  eType)?true:false;
    }

    //  생성 함수.
    public  override    bool                vCreate()
    {
        base.vCreate();

        return  true;
    }

    //  소멸 함수.
    public  override    void                vRelease()
    {
        base.vRelease();
    }

    /// <summary>
    /// A leaf node only records the index and blend time; the blend time is used later when the
    /// tree cross-fades this clip.
    /// </summary>
    public  override    void                vActiveChildIndex(int iSel,float fBlendTime)
    {
        m_iSelecteIndex =   iSel;
        m_fBlendTime    =   fBlendTime;        
    }

}
