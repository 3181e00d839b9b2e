using UnityEngine;


/// <summary>
/// Crowd Model Node의 초기화를 강제 하는 컴포넌트
/// 
/// </summary>
public class GCrowdNodeComp : MonoBehaviour 
{
    public GCrowdSystem.stUseCrowdNode m_kCrowdNode;

    // 생성시 노드의 인덱스 부여
    public void Awake()
    {
        // Runs before CreateCrowd writes the sequence and number, so on instantiate the node
        // starts at -1 and is filled in afterwards.
        GCrowdSystem.ms_Inst.InitCrowdNode(ref m_kCrowdNode,false);
    }

    // 크로우드 모델 반환
    public void ReturnCrowd()
    {
        // Hides the model, shows its ragdoll copy and returns the key to the pool, keeping the
        // node's indices.
        GCrowdSystem.ms_Inst.UnActiveCrowd(ref m_kCrowdNode, true, false);
    }
}
