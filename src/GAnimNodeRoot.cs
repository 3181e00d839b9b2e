/*
 * Top node of an animation tree, holding at most one child; adding a child replaces the previous
 * one and selects it at index 0, which is where ActiveAniTreeNode starts its walk.
 */
using UnityEngine;

public class GAnimNodeRoot : GAnimNodeBlendByBase
{
    private GAnimNodeBlendByBase    m_kChildNode;

    public  GAnimNodeBlendByBase    kChildNode
    {
        get
        {
            return  m_kChildNode;
        }
    }

    public  GAnimNodeRoot()
    {
        m_eCrsType  =   eAniCrsType.eCrs_AnimRoot;
    }

    public  override    bool                vCreate()
    {
        base.vCreate();

        return  true;
    }

    public  override    void                vRelease()
    {
        m_kChildNode    =   null;

        base.vRelease();
    }

    public  override    void                vAddChild(GAnimNodeBlendByBase kChild)
    {
        m_kChildNode                    =   kChild;

        m_iSelecteIndex                 =   0;
        m_kSelecteNode                  =   kChild;
    }
}
