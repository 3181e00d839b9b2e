using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GCrowdSystem
/// 
/// 한 하이라키에서 같은 프리팹을
/// 대거 생성할 때(군중) 효율적으로 데이터의 갱신
/// </summary>
public class GCrowdSystem
{
    // Crowd system struct
    public struct stUseCrowdNode
    {
        /// <summary>
        /// All three are -1 when the node holds no model; m_iUseCrowdNumber == -1 is the tested
        /// "unused" flag.
        /// </summary>
        public int m_iCrowdSeq;                                             // 사용할 모델 시퀀스
        public int m_iUseCrowdNumber;                                       // 사용할 모델 넘버
        public int m_iUseRegdollNumber;                                     // 사용할 regdoll 모델 넘버
    }

    private static GCrowdSystem ms_Instance = null;                      // Singleton
    public static GCrowdSystem ms_Inst {get{ return ms_Instance; }}

    protected bool IsSceneLoadDeleteModel;      
    protected GCrowdNode[] m_kCrowdList;                                // Crowd List

    private GCrowdNode  m_kwCrowdNode;
    private GameObject m_kwGO =null;

    //////////////////////////////////////////////////////////////////////////
    // Common
    /// <summary>
    ///  Instance의 생성
    /// </summary>
    /// <param name="iCrowdTypeCnt">종류별 크로우드의 갯수</param>
    /// <returns>성공 여부</returns>
    public static bool sCreateInstance(int iCrowdTypeCnt)
    {
        // Only the first call creates; later calls return false and keep the existing size.
        if (ms_Instance != null)
        {
            return false;
        }
        ms_Instance = new GCrowdSystem();
        ms_Instance.Create(iCrowdTypeCnt);
        return true;
    }

    // Release Instance
    public static void sRelease()
    {
        if (ms_Instance == null) return;

        ms_Instance.Release();
        ms_Instance = null;
    }

    // Scene이 변경 될 때 Crowd Model의 삭제 여부 설정
    public void SetSceneLoadDestroy(bool IsDestroy)
    {
        this.IsSceneLoadDeleteModel = IsDestroy;
    }

    // 객체의 시퀀스 초기화
    public void InitCrowdNode(ref stUseCrowdNode kNode,bool IsReturn)
    {
        // With IsReturn, a held model is returned to the pool first so its key is not leaked.
        if (IsReturn && kNode.m_iUseCrowdNumber != -1)
        {
            UnActiveCrowd(ref kNode, true, true);
        }

        kNode.m_iCrowdSeq =-1;
        kNode.m_iUseCrowdNumber =-1;
        kNode.m_iUseRegdollNumber = -1;
    }

    // CrowdSeq와 UseCrowdNumber값을 이용해서 Crowd Model를 이끌어 냄
    public GameObject GetCrowdModel(ref stUseCrowdNode kNode,bool IsRegdoll)
    {
        // A node without a sequence or number yields null; callers must handle it.
        if (kNode.m_iCrowdSeq == -1 ||
            kNode.m_iUseCrowdNumber == -1)
        {
            GCommonValues.strDebugMsg = "Error::GetCrowdModel";
            return null;
        }

        GameObject kWGameObject = null;
        if (!IsRegdoll)
        {
            kWGameObject = (GameObject)m_kCrowdList[kNode.m_iCrowdSeq].m_kActorList[kNode.m_iUseCrowdNumber];
        }
        else
        {
            // The ragdoll lookup returns null when no ragdoll was created for this index.
            kWGameObject = (GameObject)m_kCrowdList[kNode.m_iCrowdSeq].m_kRegdollActorList[kNode.m_iUseRegdollNumber];
        }

        return kWGameObject;
    }

    /// <summary>
    ///  Instance 생성 초기(내부 멤버 변수 생성)
    /// </summary>
    /// <param name="iCrowdTypeCnt">종류별 크로우드의 갯수</param>
    protected void Create(int iCrowdTypeCnt)
    {
        // Slots start with m_IsCreate false; each must be filled by CreateCrowd before use.
        m_kCrowdList = new GCrowdNode[iCrowdTypeCnt];
        for (int i = 0; i < this.m_kCrowdList.Length; ++i)
        {
            this.m_kCrowdList[i] = new GCrowdNode();
        }
    }

    // System의 Release.
    protected void Release()
    {
        // 저장되 있던 모든 크로우드 모델 제거
        for (int i = 0; i<m_kCrowdList.Length; ++i)
        {
            // DeleteCrowd skips slots never created, so partially filled lists release cleanly.
            this.DeleteCrowd(i);
        }

        this.m_kCrowdList = null;
    }

    // 크라운드 시스템의 데이터 초기화
    // IsCreate 을 제외한 데이터의 초기화
    public void ResetData()
    {
        GameObject kWGameObject = null;
        for (int i = 0; i < this.m_kCrowdList.Length; ++i)
        {
            this.m_kwCrowdNode = this.m_kCrowdList[i];
            // A slot not created (or deleted) holds no models and is passed over.
            if (!this.m_kwCrowdNode.m_IsCreate)
            {
                continue;
            }
            // Makes all indices available again before hiding every model.
            this.m_kwCrowdNode.m_kActorActiveKey.ResetLicenseKey();

            for (int k = 0; k < this.m_kwCrowdNode.m_iCrsModelCount; ++k)
            {
                kWGameObject = (GameObject)m_kwCrowdNode.m_kActorList[k];
                kWGameObject.SetActive(false);

                kWGameObject = (GameObject)m_kwCrowdNode.m_kRegdollActorList[k];
                if (kWGameObject != null)
                {
                    kWGameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    ///  Crowd 모델의 생성
    /// </summary>
    /// <param name="kModel">Crowd 모델</param>
    /// <param name="kRegdollModel">regdoll(래그돌) 모델</param>
    /// <param name="iCreateCnt">생성할 modelObject의 갯수</param>
    /// <returns>성공 여부</returns>
    public bool CreateCrowd(int iCrowdSeq,GameObject kModel, GameObject kRegdollModel, int iCreateCnt)
    {
        if (kModel == null)
        {
            return false;
        }

        // A slot is created once; delete it before creating it again with another count.
        if (true == m_kCrowdList[iCrowdSeq].m_IsCreate)
        {
            return false;
        }

        #region 멤버 변수 초기화
        m_kwCrowdNode= m_kCrowdList[iCrowdSeq]; //레퍼런스
        this.m_kwCrowdNode.m_kActorActiveKey = new GLicenseKeyINT();	// 라이센스 생성
        this.m_kwCrowdNode.m_kActorActiveKey.Create();				// 라이센스 초기화	
        this.m_kwCrowdNode.m_kActorActiveKey.CreateLicenseKey(iCreateCnt);
        this.m_kwCrowdNode.m_iCrsModelCount = iCreateCnt;
        this.m_kwCrowdNode.m_kActorList = new Hashtable();
        this.m_kwCrowdNode.m_kRegdollActorList = new Hashtable();
        #endregion

        GameObject kWGameObject = null;
        GCrowdNodeComp kWCrowdNodeComp = null;
        for (int i = 0; i < iCreateCnt; i++)
        {
            #region 객체 생성
            kWGameObject = Object.Instantiate(kModel) as GameObject;
            kWGameObject.SetActive(false);
            // The prefab must carry GCrowdNodeComp; its Awake reset to -1 runs on Instantiate, so
            // these indices are written after it.
            kWCrowdNodeComp = kWGameObject.GetComponent(typeof(GCrowdNodeComp)) as GCrowdNodeComp;
            kWCrowdNodeComp.m_kCrowdNode.m_iCrowdSeq = iCrowdSeq;
            kWCrowdNodeComp.m_kCrowdNode.m_iUseCrowdNumber = i;
            // Set SetSceneLoadDestroy before creating; it is read only at creation time.
            if (!this.IsSceneLoadDeleteModel)
            {
                GameObject.DontDestroyOnLoad(kWGameObject);
            }
            this.m_kwCrowdNode.m_kActorList[i] = kWGameObject; // 객체 해쉬 저장
            #endregion

            // reggdoll 모델 생성
            if (kRegdollModel != null)
            {
                // 같은 시퀀스에 넘버를 부여하여 크로우드 모델 아이템을 유일하게 만듭니다.
                kWCrowdNodeComp.m_kCrowdNode.m_iUseRegdollNumber = i;
                // Each ragdoll shares index i with its actor so a single key addresses both.
                kWGameObject = Object.Instantiate(kRegdollModel) as GameObject;
                kWGameObject.SetActive(false);
                if (!this.IsSceneLoadDeleteModel)
                {
                    GameObject.DontDestroyOnLoad(kWGameObject);
                }
                this.m_kwCrowdNode.m_kRegdollActorList[i] = kWGameObject; // 래그돌 객체 해쉬 저장
            }
        }

        this.m_kwCrowdNode.m_IsCreate = true; //생성 완료
        this.m_kwCrowdNode = null; // 레퍼런스 제거

        return true; // 성공
    }

    /// <summary>
    ///  Crowd 모델의 제거
    /// </summary>
    /// <param name="iCrowdSeq">KModel의 시퀀스</param>
    /// <returns>성공 여부</returns>
    public bool DeleteCrowd(int iCrowdSeq)
    {
        // 생성이 되어있는지 확인
        if (false == m_kCrowdList[iCrowdSeq].m_IsCreate)
        {
            return false;
        }
        m_kwCrowdNode = m_kCrowdList[iCrowdSeq]; //레퍼런스

        // The key is released before the objects; any node still holding an index becomes stale.
        this.m_kwCrowdNode.m_kActorActiveKey.Release();                 // 라이센스 제거
        GameObject kRetGameObject = null;

        // 생성된 객체 제거
        for (int i = 0; i < m_kwCrowdNode.m_iCrsModelCount; i++)
        {
            kRetGameObject = (GameObject)m_kwCrowdNode.m_kActorList[i];
            // Object.Destroy is deferred to the end of the frame.
            Object.Destroy(kRetGameObject);

            kRetGameObject = (GameObject)m_kwCrowdNode.m_kRegdollActorList[i];
            if (kRetGameObject != null)
            {
                Object.Destroy(kRetGameObject);
            }
        }

        this.m_kwCrowdNode.m_kActorList.Clear();
        this.m_kwCrowdNode.m_kActorList = null;
        this.m_kwCrowdNode.m_kRegdollActorList.Clear();
        this.m_kwCrowdNode.m_kRegdollActorList = null;
        this.m_kwCrowdNode.m_IsCreate = false;              // 생성 여부
        this.m_kwCrowdNode = null; // 레퍼런스 제거
        return true;
    }

    // Model을 사용 할 수 있는지 판단
    public bool IsUseCrowdModel(int iCrowdSeq)
    {
        return this.m_kCrowdList[iCrowdSeq].m_kActorActiveKey.IsUseLicenseKey();
    }

    //crowd 모델을 활성화
    public virtual bool ActiveCrowd(int iCrowdSeq, ref stUseCrowdNode kUseCrowNode)
    {
        // 라이센스 확인
        if (!IsUseCrowdModel(iCrowdSeq))
        {
            return false;
        }

        // NODE 확인
        if (kUseCrowNode.m_iUseCrowdNumber != -1)
        {
            // 이미 시퀀스를 받아 왔습니다.
            return false;
        }

        // 레퍼런스
        m_kwCrowdNode = m_kCrowdList[iCrowdSeq];
        // A negative key means no free model even after the availability check.
        int iKey = this.m_kwCrowdNode.m_kActorActiveKey.GetUseLicenseKey();
        if (iKey < 0)
        {
            return false;
        }

        kUseCrowNode.m_iCrowdSeq = iCrowdSeq;
        kUseCrowNode.m_iUseCrowdNumber = iKey;
        // Ragdoll number equals the actor number, matching how CreateCrowd pairs them.
        kUseCrowNode.m_iUseRegdollNumber = iKey;

        return true;
    }

    //crowd 모델을 비활성화
    public virtual void UnActiveCrowd(ref stUseCrowdNode kUseCrowNode, bool IsCrsRegdoll, bool IsInitNode)
    {
        // 비활성 할 수 있는 상태인지 체크한다.
        if (kUseCrowNode.m_iUseCrowdNumber == -1)
        {
            // An already-returned node is ignored, so the same key is never added back twice.
            return;
        }

        // 레퍼런스
        m_kwCrowdNode = m_kCrowdList[kUseCrowNode.m_iCrowdSeq];
        GameObject kWGameObject = GetCrowdModel(ref kUseCrowNode, false);
        GameObject kWGameObjectRegDoll = GetCrowdModel(ref kUseCrowNode, true);

        kWGameObject.SetActive(false);
        if (IsCrsRegdoll && kWGameObjectRegDoll)
        {
          kWGameObjectRegDoll.SetActive(true);
          kWGameObjectRegDoll.transform.localScale = kWGameObject.transform.localScale;
          // Copies the pose onto the ragdoll so it starts from where the actor stood.
          CopyTransformsRecurse(kWGameObject.transform, kWGameObjectRegDoll.transform);
        }

        // The key is returned even while the ragdoll is still shown; the ragdoll is hidden on the
        // next ResetData.
        this.m_kwCrowdNode.m_kActorActiveKey.AddUseLicenseKey(kUseCrowNode.m_iUseCrowdNumber);       //라이센스 릴리스

        // 노드 초기화
        if (IsInitNode)
        {
            this.InitCrowdNode(ref kUseCrowNode, false);
        }
    }

    // Transform Copy
    public void CopyTransformsRecurse(Transform kSrcTrs, Transform kDestTrs)
    {
        #region transform 정보 복사
        kDestTrs.position = kSrcTrs.position;
        kDestTrs.rotation = kSrcTrs.rotation;
        #endregion
        // recursive call for children
        foreach (Transform child in kDestTrs)
        {
            Transform childSrc = kSrcTrs.Find(child.name);
            if (childSrc)
                CopyTransformsRecurse(childSrc, child);
        }
    }
}
