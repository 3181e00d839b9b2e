/*
 * Owns the animation tree of one character and turns a selection in it into Unity Animation calls
 * and character movement. Nodes are created by name into a lower-cased hashtable plus a release
 * sequence, then linked under parents. ActiveChildIndex changes one node's selection and rewalks
 * the tree from the root, cross-fading the clip it reaches and building the list of blend nodes
 * that Update ticks each frame. For a root-motion clip, Update measures the root node's
 * displacement, moves the CharacterController by it plus gravity, and pins the root node back.
 * Create must run before the other calls.
 */
using UnityEngine;
using System.Collections;

public class GAnimTreeSystem
{
    protected   bool                            m_IsCreate;

    private     GameObject                      m_kPlayObject;      //  나의 게임 오브젝트.
    private     CharacterController             m_kCharCtrller;     //  캐릭을 이동 시킬 Character Controller

    private     GameObject                      m_kSkeletone;       //  스켈레톤 본들.

    private     Animation                       m_kAnimation;       //  애니메이션 시스템.
    
    private     GameObject                      m_kRootMotionNode;  //  루트 모션 노드.
    private     bool                            m_IsProcessRootMotion;//  루트 모션 처리.
    private     bool                            m_IsImportRootPos;  //  루트 포지션 기존 위치 잡기.

    private     GAnimNodeRoot                   m_kRootAnimNode;    //  현재 루트 애니메이션 노드.

    private     Hashtable                       m_kNodeList;        //  애니메이션 노드 해쉬.
    private     ArrayList                       m_kNodeListSeq;     //  애니메이션 노드 시퀸스.
    private     ArrayList                       m_kUpdateList;      //  업데이트 단계.    

    /// <summary>
    /// The last clip or directional node reached by the most recent tree walk; Update and
    /// ProcessRootMotion act on it.
    /// </summary>
    private     GAnimNodeBlendByBase            m_kActiveChildNode; //  현재 액티브된 최종의 Child Node.
    /// <summary>
    /// Set to the reached clip's length in seconds; a walk that ends at a directional node leaves
    /// it unchanged.
    /// </summary>
    public      float                           m_fActiveNodeAniTime;//   현재 액티브된 자식 노드의 재생 시간.
    private     GAnimNodeClip                   m_kwAnClip;

    /// <summary>
    /// Root positions are in the play object's local space; the first position is the clip's
    /// starting root position, kept so that a looping restart measures its delta from it.
    /// </summary>
    private     Vector3                         m_kRootFirstPosition=   Vector3.zero;
    private     Vector3                         m_kRootPrePosition  =   Vector3.zero;
    private     Vector3                         m_kRootCurPosition  =   Vector3.zero;
    private     Vector3                         m_kRootDeltaPos     =   Vector3.zero;
    /// <summary>
    /// Offset added to the play object's position when the root node is pinned back each frame.
    /// </summary>
    private     Vector3                         m_kRootCorrectPos   =   Vector3.zero;
    private     Vector3                         m_kMoveDir          =   Vector3.zero;
    /// <summary>
    /// Gravity vector already multiplied by its strength; see SetGrivity.
    /// </summary>
    private     Vector3                         m_kGrivityDir       =   Vector3.zero;

    public      GameObject                      kPlayObject
    {
        get
        {
            return  m_kPlayObject;
        }
    }

    public      GameObject                      kSkeletone
    {
        get
        {
            return  m_kSkeletone;
        }
    }

    public      Animation                       kAnimation
    {
        get
        {
            return  m_kAnimation;
        }
    }

    public      GameObject                      kRootMotionNode
    {
        get
        {
            return  m_kRootMotionNode;
        }
    }

    public      bool                            IsProcessRootMotion
    {
        get
        {
            return  m_IsProcessRootMotion;
        }
    }

    public      Vector3                         RootCorrectPos
    {
        set
        {
            m_kRootCorrectPos   =   value;
        }
    }

    public      Vector3                         kMoveDir
    {
        get
        {
            return  m_kMoveDir;
        }
        set
        {
            m_kMoveDir  =   value;
        }
    }


    private     GAnimNodeBlendByBase            kActiveChildNode
    {
        get
        {
            return  m_kActiveChildNode;
        }
    }

    //-------------------------[ Create / Release / Delete ]--------------------------
                 //  생성 함수.
    public      void                        Create(GameObject kPlayObject,Animation kPlayAnim,GameObject kSkeletone,GameObject kRootMotionNode)
    {
        m_IsCreate                  =   true;

        m_kNodeList                 =   new Hashtable();
        m_kNodeListSeq              =   new ArrayList();
        m_kUpdateList               =   new ArrayList();

        CreateRootNode();

        m_kPlayObject               =   kPlayObject;
        m_kCharCtrller              =   kPlayObject.GetComponent(typeof(CharacterController)) as CharacterController;

        m_kSkeletone                =   kSkeletone;
        m_kAnimation                =   kPlayAnim;
        m_kRootMotionNode           =   kRootMotionNode;

        // The default gravity is straight down with strength 10, so m_kGrivityDir becomes (0, -10,
        // 0).
        SetGrivity(Vector3.up   *   -1.0f,10.0f);
    }

    //  소멸 함수.
    public      void                        Release()
    {
        m_IsCreate              =   false;

        DeleteAllListData();

        m_kRootAnimNode.vRelease();
        m_kRootAnimNode         =   null;

        m_kPlayObject           =   null;
        m_kAnimation            =   null;
        m_kRootAnimNode         =   null;
    }

    /// <summary>
    /// Releases every node still in the sequence; nodes attached under a GAnimNodeBlendList were
    /// taken out of it when linked, and clip nodes are never added to it.
    /// </summary>
    public      void                        DeleteAllListData()
    {
        foreach(GAnimNodeBlendByBase _Node in m_kNodeListSeq)
        {
            _Node.vRelease();
        }

        m_kNodeListSeq.Clear();
        m_kNodeList.Clear();
    }

    //-------------------------[ Node Action ]----------------------------------------
    public      void                        CreateRootNode()
    {
        // Registered under the name "root", so other nodes are attached to it by that name.
        m_kRootAnimNode =   CreateAnimNodeNode("root",GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimRoot) as GAnimNodeRoot;        
    }

    //  노드 생성 노드 해쉬에 저장.
    public      GAnimNodeBlendByBase        CreateAnimNodeNode(string kName,GAnimNodeBlendByBase.eAniCrsType eType)
    {
        GAnimNodeBlendByBase    pkNode  =   null;

        switch(eType)
        {
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimRoot:             pkNode  =   new GAnimNodeRoot();            break;
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimList:             pkNode  =   new GAnimNodeBlendList();       break;
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimDirectional:      pkNode  =   new GAnimNodeBlendDirectional();break;
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimPerBone:          pkNode  =   new GAnimNodeBlendPerBone();    break;
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimWeaponStatus :    pkNode  =   new GAnimWeaponStatus();        break;
        }

        // The tree system is assigned before vCreate because GAnimNodeBlendPerBone.vCreate reads
        // kSkeletone and kPlayObject from it; per-bone nodes therefore need Create to have stored
        // those first.
        pkNode.m_kName      =   kName;
        pkNode.m_kTreeSystem=   this;
        pkNode.vCreate();

        // Keys are lower-cased, so names that differ only in case share one key, and Hashtable.Add
        // throws on such a duplicate.
        m_kNodeList.Add(kName.ToLower(),pkNode);
        m_kNodeListSeq.Add(pkNode);

        return  pkNode;
    }
    
    //  Anim Tree Node에 Anim Node를 Blend Type으로 추가.
    public      bool                        AddAnimCilpToParentAnimNode(string kParentName ,string kChildName,string kAniName,int iCliplayer,WrapMode eWarpMode)  
    {
        if(!m_kNodeList.Contains(kParentName.ToLower()))
            return  false;

        // The clip node is linked only to its parent and is not put into m_kNodeList or
        // m_kNodeListSeq, so it cannot be named as a parent later.
        GAnimNodeClip   pkNode  =   new GAnimNodeClip();

        pkNode.m_kName          =   kChildName;        
        pkNode.m_eWrapMode      =   eWarpMode;
        pkNode.m_kAniClipName   =   kAniName;
        pkNode.m_iLayer         =   iCliplayer;

        GAnimNodeBlendByBase        pkParentNode    =   m_kNodeList[kParentName.ToLower()] as GAnimNodeBlendByBase;

        if(pkParentNode         !=  null)
        {
            pkParentNode.vAddChild(pkNode);
        }

        pkNode.m_kParent        =   pkParentNode;

        // A negative selected index marks a parent with no selection yet, so its first attached
        // child becomes the selection and later children leave it alone.
        if(pkParentNode.m_iSelecteIndex     <   0)
        {
            pkParentNode.m_iSelecteIndex    =   0;
            pkParentNode.m_kSelecteNode     =   pkNode;
        }
        
        return  true;
    }

    //  Anim Tree Node에 Anim Node를 Blend Type으로 추가.
    public      bool                        AddAnimNodeToParentAnimNode(string kParentName ,GAnimNodeBlendByBase kChildNode)  
    {
        if(!m_kNodeList.Contains(kParentName.ToLower()))
            return  false;
       
        GAnimNodeBlendByBase       pkParentNode    =   m_kNodeList[kParentName.ToLower()] as GAnimNodeBlendByBase;

        if(pkParentNode     !=  null)
        {
            pkParentNode.vAddChild(kChildNode);
        }

        // A list releases its own children, so a node it holds leaves the release sequence.
        if(pkParentNode     is  GAnimNodeBlendList)
            m_kNodeListSeq.Remove(kChildNode);

        if(pkParentNode.m_iSelecteIndex     <   0)
        {
            pkParentNode.m_iSelecteIndex    =   0;
            pkParentNode.m_kSelecteNode     =   kChildNode;
        }
        
        return  true;
    }
  
    //  자식을 선택한다.
    public      void                        ActiveChildIndex(GAnimNodeBlendByBase kNode,int iSel,float fBlendTime)
    {
        // The previous leaf is deactivated first, because the new walk may reach a different one.
        if(m_kActiveChildNode   !=  null)
        {
            m_kActiveChildNode.vUnActiveNode();
            m_kActiveChildNode                  =    null;
        }

        // The order matters: the node changes its selection first, and the walk from the root then
        // follows the new selection. vNextActiveWork runs last, so anything it walks is handled
        // after the main tree.
        kNode.vActiveChildIndex(iSel,fBlendTime);
        kNode.vPreActiveWork();

        m_kUpdateList.Clear();

        // The walk appends nodes top-down, each parent before its descendants.
        ActiveAniTreeNode(m_kRootAnimNode,m_kAnimation);

        // The list is reversed so that children update before parents. For root → per-bone →
        // directional, the list [per-bone, directional] becomes [directional, per-bone], so the
        // per-bone node copies rotations after its child has updated.
        m_kUpdateList.Reverse();

        // Runs after the reversal, so nodes it adds through ActiveAniTreeNode go to the end of the
        // update list.
        kNode.vNextActiveWork();

    }

    
    //  Recursion Function.
    public      void                        ActiveAniTreeNode(GAnimNodeBlendByBase kAnimNode,Animation kAnimSys)
    {
        // The switch looks at the selected child, not at kAnimNode itself, so the node passed in
        // is never processed; a node without a selection ends the walk.
        if(kAnimNode.m_kSelecteNode ==  null)
            return;

        switch(kAnimNode.m_kSelecteNode.eCrsType)
        {
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimRoot:
                //  다음 노드에서 하위 자식 블랜드의 최종 페이즈를 찾아 리턴 한다.
                ActiveAniTreeNode(kAnimNode.m_kSelecteNode,kAnimSys);
                break;

            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimList:
                //  다음 노드에서 하위 자식 블랜드의 최종 페이즈를 찾아 리턴 한다.
                ActiveAniTreeNode(kAnimNode.m_kSelecteNode,kAnimSys);
                break;



            // A directional node ends the branch; the walk does not descend into it, and it is
            // only updated each frame.
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimDirectional:                
                //  최종 액티브 노드이다.
                m_kActiveChildNode  =   kAnimNode.m_kSelecteNode;

                m_kUpdateList.Add(kAnimNode.m_kSelecteNode);

                break;

            // Added before descending, so it comes ahead of its descendants until the list is
            // reversed.
            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimPerBone:
                m_kUpdateList.Add(kAnimNode.m_kSelecteNode);
                ActiveAniTreeNode(kAnimNode.m_kSelecteNode,kAnimSys);
                break;

            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimWeaponStatus:
                ActiveAniTreeNode(kAnimNode.m_kSelecteNode,kAnimSys);
                break;

            case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimClip:
                m_kwAnClip          =   (GAnimNodeClip)kAnimNode.m_kSelecteNode;

                m_kActiveChildNode  =   m_kwAnClip;

                // The clip state is found by name in the Animation passed in. That is the play
                // object's Animation, or the clone's when the walk comes from a per-bone node.
                m_fActiveNodeAniTime=   kAnimSys[m_kwAnClip.m_kAniClipName].length;

                // The state restarts from time 0 and takes the node's wrap mode, layer and speed
                // before the cross-fade over the node's blend time.
                kAnimSys[m_kwAnClip.m_kAniClipName].time                =   0.0f;
                kAnimSys[m_kwAnClip.m_kAniClipName].wrapMode            =   m_kwAnClip.m_eWrapMode;
                kAnimSys[m_kwAnClip.m_kAniClipName].layer               =   m_kwAnClip.m_iLayer;
                kAnimSys[m_kwAnClip.m_kAniClipName].speed               =   m_kwAnClip.m_fAniSpeed;

                kAnimSys.CrossFade(m_kwAnClip.m_kAniClipName,m_kwAnClip.m_fBlendTime);
                m_IsProcessRootMotion                                   =   (m_kwAnClip.IsRootMotion)?true:false;

                if(m_IsProcessRootMotion)
                {
                    // A root-motion clip plays once whatever the node's wrap mode is; Update
                    // restarts it by hand when the node asks for Loop, so the root delta can be
                    // reset at each restart.
                    kAnimSys[m_kwAnClip.m_kAniClipName].wrapMode        =   WrapMode.Once;
                    // Makes ProcessRootMotion take the next measured root position as the start
                    // point, so the first delta is zero.
                    m_IsImportRootPos                                   =   true;
                }

                break;
        }
    }

    private     void                        ProcessRootMotion()
    {
        // Only nodes flagged m_bRealRootMotion move the character; for other nodes the clip still
        // plays but the character stays put.
        if(m_kActiveChildNode.m_bRealRootMotion   ==  false)
            return;

        // Measured in the play object's local space so the delta does not depend on where the
        // character stands or faces; it is rotated back to world space for Move.
        m_kRootCurPosition  =   m_kPlayObject.transform.InverseTransformPoint(m_kRootMotionNode.transform.position);

        if(m_IsImportRootPos)
        {
            m_IsImportRootPos   =   false;
            m_kRootFirstPosition=   m_kRootPrePosition  =   m_kRootCurPosition;
        }

        // Example: a root at local z 1.0 last frame and 1.05 now gives a delta of 0.05 forward.
        m_kRootDeltaPos     =   m_kRootCurPosition  -   m_kRootPrePosition;        
        m_kRootPrePosition  =   m_kRootCurPosition;

        // Gravity is added per frame and scaled by deltaTime, not accumulated: with (0, -10, 0)
        // and a deltaTime of 0.02, each frame adds -0.2 on y before the rotation.
        m_kRootDeltaPos+=   m_kGrivityDir   *   Time.deltaTime;

        m_kCharCtrller.Move(m_kPlayObject.transform.rotation    *   m_kRootDeltaPos);
        // Pinning the root node back to the character each frame means the next measurement shows
        // only new animation movement.
        m_kRootMotionNode.transform.position    =   m_kPlayObject.transform.position +   m_kRootCorrectPos;       
    }

    //  업데이트 함수.
    public      void                        Update()
    {
        // Ticks the blend nodes gathered by the last walk, children first.
        foreach(GAnimNodeBlendByBase _Node in m_kUpdateList)
        {
            _Node.vUpdate();
        }

        // The root-motion path runs only while the active leaf is a clip.
        if(m_IsProcessRootMotion    &&  m_kActiveChildNode  !=  null    &&  m_kActiveChildNode.eCrsType ==  GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimClip)
        {
            if(m_kAnimation.IsPlaying(((GAnimNodeClip)m_kActiveChildNode).m_kAniClipName))
            {
                ProcessRootMotion();
            }
            else
            {
                //  모션 처리 해줌.
                ProcessRootMotion();

                // The clip has just stopped; the extra ProcessRootMotion call above takes its last
                // frame of movement first.
                switch(m_kActiveChildNode.eCrsType)
                {
                    case    GAnimNodeBlendByBase.eAniCrsType.eCrs_AnimClip:
                        m_kwAnClip      =   (GAnimNodeClip)m_kActiveChildNode;

                        if(m_kwAnClip.m_eWrapMode   ==  WrapMode.Loop)
                        {
                            // Resetting the previous position to the start keeps the jump from the
                            // end pose back to the start out of the delta. If the root ended at z
                            // 2 and the clip starts at 0, the next delta is measured from 0
                            // instead of being -2.
                            m_kRootPrePosition  =   m_kRootFirstPosition;

                            m_kAnimation[m_kwAnClip.m_kAniClipName].time  =   0.0f;
                            // A zero-time cross-fade restarts the clip at once.
                            m_kAnimation.CrossFade(m_kwAnClip.m_kAniClipName,0.0f);
                        }
                        else
                        {
                            // A non-looping root-motion clip stops root-motion processing until a
                            // walk reaches another root-motion clip.
                            m_IsProcessRootMotion   =   false;
                        }
                        break;

                }
            }
        }
    }

    //  중력을 세팅한다.
    public      void                        SetGrivity(Vector3 kGrivityDir,float fGrivity)
    {
        // The direction is scaled as given, so a direction that is not unit length changes the
        // effective strength.
        m_kGrivityDir   =   kGrivityDir *   fGrivity;
    }

}
