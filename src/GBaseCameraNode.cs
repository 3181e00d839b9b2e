using UnityEngine;

/// <summary>
/// Base camera data shared by camera modes; subclasses set the type and override create, release
/// and per-frame movement.
/// </summary>
public class GBaseCameraNode
{
	public enum eCameraType
	{
		eType_None = 0,
		eType_QuarterView,
		eType_Max
	}

    public float m_fMinCamDis;      // 카메라 최소 거리
    public float m_fCurCamDis;      // 현재 카메라 거리
    public float m_fMaxCamDis;      // 카메라 최대 거리
    public Vector3 m_vCamAngle = Vector3.zero;         // 카메라 앵글(Rot값)
    public Vector3 m_vCamTrsOffset = Vector3.zero;     // 카메라 트랜스폼 오프셋
    public float m_fAttachHeight = 0.5f;						// 타겟머리위로 이만큼 이동
    public Transform m_kCamTransform = null;					// 카메라 모델 트랜스폼
    public GameObject m_kConnectTarget = null;					// 카메라와 연결된 대상

    public float m_fSmoothSpeed =  8.6f;						// 카메라 이동속도 SpringV3
    public Vector3 m_vTraceDelta = Vector3.zero;				// 카메라 포지션이 쫓아갈 이동 벡터값
    public Quaternion m_kCamRotQut = Quaternion.identity;
    protected eCameraType m_eCamType = eCameraType.eType_None;

    protected Vector3 m_kwTargetPos = Vector3.zero;

	public eCameraType GetCamType()
	{
		return this.m_eCamType;
	}

    public virtual bool vCreate() { return true; }
    /// <summary>
    /// Only drops the references; the camera and target objects are not destroyed here.
    /// </summary>
    public virtual void vRelease() 
    {
        this.m_kCamTransform = null;
        this.m_kConnectTarget = null;
    }

    public virtual void vMoveCamera(Transform kCCtrl) { return; }

    /// <summary>
    /// Sets the distances directly with no clamping, so the caller must keep min &lt;= cur &lt;=
    /// max.
    /// </summary>
    public void CameraDistanceValue(float fMin, float fCur, float fMax)
    {
        this.m_fMinCamDis = fMin;
        this.m_fCurCamDis = fCur;
        this.m_fMaxCamDis = fMax;
    }
}
