using UnityEngine;

// 카메라의 앵귤러 조정 및 서브카메라 설정
[AddComponentMenu("BlackBox/PlugIn/SetupCameraPosition")]
public class SetupCamPos : MonoBehaviour 
{
	public bool		m_RealTimeUpdateFov = false;
	public bool		m_RealTimeUpdatePos = false;
	public GameObject	m_kCamEye;
	public GameObject	m_kLookat;

	// 능동 업데이트 여부
	private bool	m_bUpdate = true;

	// FOV 연산방식 변경
	public bool		m_MaxToUnity = true;
	public float	m_CamFov = 45.0f;


	// Use this for initialization
	void Start ()
	{
		// Without both markers the component stays idle for its whole life.
		if(m_kCamEye == null || m_kLookat == null)
		{
			m_bUpdate = false;
			return;
		}

		// Init FOV
		UpdateCameraTransform(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bUpdate == false)
		{
			return;
		}

		UpdateCameraTransform(false);
	}

	// 카메라 갱신
	void UpdateCameraTransform(bool bForce)
	{
		// Update CameraFoV
		if(bForce == true || m_RealTimeUpdateFov == true)
		{
			// Field of view in the Y direction, in degrees.
			camera.fieldOfView = m_CamFov;
		}	

		// Update CameraPosition
		if(bForce == true || m_RealTimeUpdatePos == true)
		{
			// 셋업된 카메라 오브젝트로 부터 포지션을 갱신
			transform.position = m_kCamEye.transform.position;
			transform.LookAt(m_kLookat.transform.position);
		}

	}
}
