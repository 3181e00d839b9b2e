/*
 * Drives part of a skeleton from a second animation. vCreate clones the tree system's skeleton
 * under the play object. AcceptDivisionBone collects bones of that clone under a named bone and
 * pairs each with the bone sFindTransform returns for its name under the play object. For the
 * eDiviBoneChild selection, vNextActiveWork plays the divided child subtree on the clone's
 * Animation. Each vUpdate then writes the clone's rotations onto the paired play-object bones,
 * either directly or eased against a pose captured in vActiveChildIndex. The three ArrayLists are
 * read with the same index, so AcceptDivisionBone has to run after vCreate and before activation.
 */
using UnityEngine;
using System.Collections;

public class GAnimNodeBlendPerBone : GAnimNodeBlendByBase
{
    /// <summary>
    /// Clone of m_kTreeSystem.kSkeletone owned by this node; it is created in vCreate and destroyed
    /// in vRelease, and its Animation component plays the divided subtree.
    /// </summary>
    private GameObject m_kSeletone;
    /// <summary>
    /// Child used for eOneBaseChild; it becomes m_kSelecteNode, so the tree walk descends into it
    /// on the main Animation.
    /// </summary>
    private GAnimNodeBlendByBase m_kOneBaseNode;
    /// <summary>
    /// Child used for eDiviBoneChild; it is not made m_kSelecteNode here and is walked only from
    /// vNextActiveWork, against the clone's Animation.
    /// </summary>
    private GAnimNodeBlendByBase m_kDiveBoneNode;
    private string m_kDiviBoneName;

    /// <summary>
    /// Bones of the clone gathered by AcceptDivisionBone; entry i here, in m_kDestBoneList and in
    /// m_kTargetBlendPoseList are read together as one bone.
    /// </summary>
    private ArrayList m_kSrcBoneList;
    private ArrayList m_kDestBoneList;

    /// <summary>
    /// World rotations of the play-object bones, taken at the moment of each vActiveChildIndex
    /// call; both fades interpolate between these and the clone's rotations.
    /// </summary>
    private ArrayList m_kTargetBlendPoseList;

    public enum eChildNode
    {
        eOneBaseChild   = 0,
        eDiviBoneChild  = 1,
    }

    private eChildNode m_eSelChildStatus;

    private enum eFadeMotion
    {
        eFade_None  =   0,
        eFade_In        ,
        eFade_Loop      ,
        eFade_Out       ,
    }

    private eFadeMotion           m_eFadeMtSeq;
    /// <summary>
    /// Blend weight from 0 to 1, advanced at 7 per second, so a fade lasts about 1/7 s (about 0.14
    /// s).
    /// </summary>
    private float               m_fMotionBlendTime;
    
    public                      GAnimNodeBlendPerBone()
    {
        m_eCrsType  =   eAniCrsType.eCrs_AnimPerBone;
    }

    public  string  kDiviBoneName
    {
        set
        {
            m_kDiviBoneName     =   value;
        }
    }

    public  override    bool                vCreate()
    {
        base.vCreate();

        // The clone spawns at the origin and is then parented and reset so it sits at the play
        // object's local origin.
        m_kSeletone =   UnityEngine.Object.Instantiate(m_kTreeSystem.kSkeletone,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as GameObject;
        m_kSeletone.name                    =   m_kTreeSystem.kSkeletone.name;
        m_kSeletone.transform.parent        =   m_kTreeSystem.kPlayObject.transform;

        GObjectTransform.sReSetLocalTransform(m_kSeletone.transform);

        m_kSrcBoneList  =   new ArrayList();
        m_kDestBoneList =   new ArrayList();

        m_kTargetBlendPoseList  =   new ArrayList();

        return  true;
    }

    public  override    void                vRelease()
    {
        UnityEngine.Object.Destroy(m_kSeletone);
        m_kSeletone         =   null;

        m_kSrcBoneList.Clear();
        m_kDestBoneList.Clear();

        m_kTargetBlendPoseList.Clear();

        m_kSrcBoneList      =   null;
        m_kDestBoneList     =   null;

        m_kTargetBlendPoseList  =   null;

        m_kOneBaseNode      =   null;
        m_kDiveBoneNode     =   null;
        m_kDiviBoneName     =   null;

        
        base.vRelease();
    }

    public  override    void                vActiveChildIndex(int iSel,float fBlendTime)
    {
        // The pose is captured before the selection changes, and the weight restarts at 0 for the
        // coming fade.
        m_kTargetBlendPoseList.Clear();
        m_fMotionBlendTime  =   0.0f;

        for(int i=0;i<m_kSrcBoneList.Count;i++)
        {
            // Lookups that return null are skipped, so this list lines up with the source list
            // only when every bone is found.
            Transform   pkBone  =   GGameUtility.sFindTransform(m_kTreeSystem.kPlayObject.transform,((Transform)m_kSrcBoneList[i]).name,false);

            if(pkBone    !=  null)
            {
                m_kTargetBlendPoseList.Add(pkBone.rotation);
            }
        }

        switch(iSel)
        {
            case    (int)eChildNode.eOneBaseChild:
                // Stopping the clone freezes its bones, so the fade-out starts from that frozen
                // pose.
                m_kSeletone.animation.Stop();

                m_eSelChildStatus   =   eChildNode.eOneBaseChild;
                m_kSelecteNode      =   m_kOneBaseNode;
                m_eFadeMtSeq        =   eFadeMotion.eFade_Out;
                break;
            case    (int)eChildNode.eDiviBoneChild:
                m_eSelChildStatus   =   eChildNode.eDiviBoneChild;
                // Goes straight to Loop, so from the next update the divided bones take the
                // clone's rotations with no eased fade.
                m_eFadeMtSeq        =   eFadeMotion.eFade_Loop;
                break;
        }
    }

    public  override    void                vUpdate()
    {
        // Once a fade-out has finished, the state is None and these bones are no longer written by
        // this node.
        if(m_eFadeMtSeq    ==  eFadeMotion.eFade_None)
            return;

        switch(m_eFadeMtSeq)
        {
            case    eFadeMotion.eFade_In:
                // At 60 fps (deltaTime about 0.0167) the weight gains about 0.117 per frame and
                // reaches 1 on the ninth frame; it is then clamped and the state moves to Loop.
                m_fMotionBlendTime  +=  Time.deltaTime  *   7.0f;

                if(m_fMotionBlendTime   >=  1.0f)
                {
                    m_fMotionBlendTime  =   1.0f;
                    m_eFadeMtSeq        =   eFadeMotion.eFade_Loop;
                }

                // Weight 0 gives the captured pose and weight 1 the clone's live rotation.
                for(int i=0;i<m_kSrcBoneList.Count;i++)
                {
                    ((Transform)m_kDestBoneList[i]).rotation    =    Quaternion.Lerp((Quaternion)m_kTargetBlendPoseList[i],((Transform)m_kSrcBoneList[i]).rotation,m_fMotionBlendTime);
                }

                break;
            case    eFadeMotion.eFade_Loop:
                // World rotations are copied every frame, so the divided bones follow the clone
                // exactly while this state lasts.
                for(int i=0;i<m_kSrcBoneList.Count;i++)
                {
                    ((Transform)m_kDestBoneList[i]).rotation    =   ((Transform)m_kSrcBoneList[i]).rotation;
                }
                break;
            case    eFadeMotion.eFade_Out:
                m_fMotionBlendTime  +=  Time.deltaTime  *   7.0f;

                if(m_fMotionBlendTime   >=  1.0f)
                {
                    m_fMotionBlendTime  =   1.0f;
                    m_eFadeMtSeq        =   eFadeMotion.eFade_None;
                }

                // Weight 0 gives the clone's rotation and weight 1 the captured pose; the clamp
                // makes the last frame land exactly on the captured pose.
                for(int i=0;i<m_kSrcBoneList.Count;i++)
                {
                    ((Transform)m_kDestBoneList[i]).rotation    =    Quaternion.Lerp(((Transform)m_kSrcBoneList[i]).rotation,(Quaternion)m_kTargetBlendPoseList[i],m_fMotionBlendTime);
                }
                break;
        }
    }

    public  override    void                vNextActiveWork()
    {
        // Called by the tree system after it has walked the main tree; only the eDiviBoneChild
        // selection starts the divided subtree, and it does so on the clone's Animation rather
        // than the play object's.
        switch(m_eSelChildStatus)
        {
            case    eChildNode.eDiviBoneChild:
                m_kTreeSystem.ActiveAniTreeNode(m_kDiveBoneNode,m_kSeletone.animation);
                break;
        }
    }
    

    /// <summary>
    /// An eOneBaseChild child also becomes the selected node at once, so the base branch is walked
    /// even before any vActiveChildIndex call.
    /// </summary>
    public  void    AddChildNode(eChildNode eType,GAnimNodeBlendByBase kChild)
    {
        switch(eType)
        {
            case    eChildNode.eOneBaseChild:
                m_kOneBaseNode      =   kChild;
                m_kSelecteNode      =   m_kOneBaseNode;
                break;
            case    eChildNode.eDiviBoneChild:
                m_kDiveBoneNode     =   kChild;
                break;
        }
    }

    public  void    AcceptDivisionBone(string kBoneName)
    {
        // The division bone is searched in the clone, not the play object; a name not found there
        // leaves both bone lists unchanged.
        Transform   pkDiviBone  =   GGameUtility.sFindTransform(m_kSeletone.transform,kBoneName,false);

        if(pkDiviBone   ==  null)
            return;

        GGameUtility.sChildTransformToList(pkDiviBone,ref m_kSrcBoneList);

        for(int i=0;i<m_kSrcBoneList.Count;i++)
        {
            // This uses the same name lookup as vActiveChildIndex; a bone missing from the play
            // object leaves m_kDestBoneList shorter than m_kSrcBoneList, while the update loops
            // index both by the source count.
            Transform   pkBone  =   GGameUtility.sFindTransform(m_kTreeSystem.kPlayObject.transform,((Transform)m_kSrcBoneList[i]).name,false);

            if(pkBone    !=  null)
            {
                m_kDestBoneList.Add(pkBone);
            }
        }

    }

}
