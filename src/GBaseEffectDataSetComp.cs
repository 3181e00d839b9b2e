using UnityEngine;

// 이펙트 마스터의 분류 무브 타잎을 셋팅

public class GBaseEffectDataSetComp : MonoBehaviour
{
    /// <summary>
    /// Numeric values are explicit so serialized settings keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum eBehaviorType 
    {
        eBT_None = 0,               // 타잎없슴
        eBT_CrsFirstPos = 1,        // 클라이언트가 1회만 변경 위치
        eBT_CrsFirstPosRot = 2,     // 클라이언트가 1회만 변경 위치,회전
        eBT_FllowPos = 3,           // 위치 값 클라이언트와 같은 위치
        eBT_FllowPosRot = 4,        // 위치,회전 값 클라이언트와 같은 값
    }

    public enum eBehaviorShot
    {
        eBS_None = 0,               // 샷타잎없슴
        eBS_FanShape = 1,           // 부채꼴 모양
    }

    public eBehaviorType m_eBehaviroType = eBehaviorType.eBT_None;
    public eBehaviorShot m_eBehaviroShot = eBehaviorShot.eBS_None;
    public bool m_IsLoop = false;
    /// <summary>
    /// Default true: the effect uses its parent particle's scale.
    /// </summary>
    public bool m_ParentScale = true; // 부모파비클의 스케일사용 여부

    /// <summary>
    /// Empty means no socket name is set.
    /// </summary>
    public string m_SocketName = string.Empty;
}
