using UnityEngine;
using System.Collections;

/// <summary>
/// Crowd Model Node
/// 
/// 같은 프리팹을 갖는 Model을
/// 묶으며 Crowd 모델만 사용 할 수 있도록한다.
/// 
/// 개체마다 생성시 넘버를 부여하여
/// 라이센스 카드를 여러 개 만들어 그때그때
/// 현재 사용할 수 있는 카드로 인스턴스를 사용하도록한다.
/// </summary>
public class GCrowdNode 
{
    /// <summary>
    /// m_IsCreate guards CreateCrowd and DeleteCrowd against running twice for the same sequence.
    /// </summary>
    public bool m_IsCreate;                                                     // 생성 여부
    public int m_iCrsModelCount;                                                // 생성시킬 Model 갯수
    /// <summary>
    /// Hands out free indices 0..m_iCrsModelCount-1; a model is in use while its key is taken.
    /// </summary>
    public GLicenseKeyINT m_kActorActiveKey = null;	                            // 사용할 Actor 키값
    public System.Collections.Hashtable m_kActorList = null;	                // 생성 객체 저장
    /// <summary>
    /// Index i holds the ragdoll copy of actor i; entries are absent when no ragdoll prefab was
    /// given.
    /// </summary>
    public System.Collections.Hashtable m_kRegdollActorList = null;	            // 생성 regdoll 객체 저장
}
