/*
 * Selects one of five clip nodes by weapon state, from aim through reload, kept in an array
 * indexed by the enum value; the tree walk then descends into whichever clip is selected.
 */
using UnityEngine;

public class GAnimWeaponStatus : GAnimNodeBlendByBase
{
    //  애님 블랜딩 리스트
    public  enum    eStatusType
    {
        eStatus_Aim             =   0,
        eStatus_PreShot            ,
        eStatus_Shot               ,
        eStatus_PostShot           ,
        eStatus_Reload             ,
    }

    private GAnimNodeClip[]         m_kChildNode;

    public  GAnimWeaponStatus()
    {
        m_eCrsType  =   eAniCrsType.eCrs_AnimWeaponStatus;
    }

    public  override    bool                vCreate()
    {
        base.vCreate();

        // The bound follows eStatus_Reload, the last member, so its value 4 gives five slots.
        m_kChildNode    =   new GAnimNodeClip[(int)eStatusType.eStatus_Reload + 1];
        
        return  true;
    }

    public  override    void                vRelease()
    {
        foreach(GAnimNodeBlendByBase    kNode in m_kChildNode)
        {
            if(kNode    !=  null)
                kNode.vRelease();
        }

        m_kChildNode    =   null;

        base.vRelease();
    }

    public  override    void                vActiveChildIndex(int iSel,float fBlendTime)
    {
        // Selecting an empty slot keeps the previous selection; an index outside 0..4 throws
        // IndexOutOfRangeException.
        if(m_kChildNode[iSel]   ==  null)
            return;

        m_iSelecteIndex     =   iSel;
        m_kSelecteNode      =   m_kChildNode[m_iSelecteIndex];
        // The blend time is stored on the clip, where ActiveAniTreeNode reads it for CrossFade.
        m_kSelecteNode.m_fBlendTime =   fBlendTime;
    }

    public  void                        AddChild(eStatusType eStatus,string kAniName,int iCliplayer,WrapMode eWarpMode)
    {
        GAnimNodeClip       pkNode  =   new GAnimNodeClip();

        pkNode.m_eWrapMode      =   eWarpMode;
        pkNode.m_kAniClipName   =   kAniName;
        pkNode.m_iLayer         =   iCliplayer;

        // Adding to a slot that is already filled replaces its clip.
        m_kChildNode[(int)eStatus]  =   pkNode;

        if(m_iSelecteIndex    <   0)
        {
            m_iSelecteIndex =   (int)eStatus;
            m_kSelecteNode  =   pkNode;
        }
    }
}
