using UnityEngine;

[AddComponentMenu("BlackBox/PlugIn/MoveCharacterTest")]
public class MoveCharacterTest : MonoBehaviour
{
	// Observer 캐릭터
	public	GameObject							m_kTarget;
	public	CharacterController					m_kCharCtrller;

	// Observer 카메라
	public	float								m_fAngleX = 45.0f; 
	public	float								m_fAngleY = -125.0f;
	public	float								m_fDis = 13.0f;
	private	Quaternion							m_kCamRot = Quaternion.identity;

	// Observer 허용 작용	,입력시 출력 가해지는 크기
	public	float								m_fCharMoveSpeed = 5.0f;
	public	float								m_fGravity = 7.0f;
	private	Vector3								m_vMoveDir = Vector3.zero;
	private	Vector3								m_vVelocity = Vector3.zero;
	
	// 0:W, 1:S, 2:D, 3:A
	private bool[] m_bPress = new bool[5];


	/*****************************************************************************************
	함수명		: Start()
	함수요약	: 
	반환			: void
	******************************************************************************************/
	void Start () 
	{
		// 캐릭터의 조정 카메라 회전 값
		m_kCamRot = Quaternion.AngleAxis(m_fAngleY, Vector3.up);
		// Yaw first, then pitch about the yawed right axis; with the defaults the camera looks 45
		// degrees down from a yaw of -125 degrees.
		m_kCamRot *= Quaternion.AngleAxis(m_fAngleX, Vector3.right);
		transform.localRotation = m_kCamRot;
		camera.fov = 45.0f;

		// 캐릭터의  Controller
		m_kCharCtrller = m_kTarget.GetComponent<CharacterController>();
		if(!m_kCharCtrller)
		{
			Debug.Log("GMinePlayerMover::Error::캐릭터 컨트롤러가 없습니다.!!");
		}
	}

	/*****************************************************************************************
	함수명		: Update()
	함수요약	: 
	반환			: void
	******************************************************************************************/
	void Update()
	{
		m_vVelocity = Vector3.zero;
		m_vMoveDir = Vector3.zero;

		if (Input.GetKeyDown(KeyCode.W) || m_bPress[0])
		{
			// Directions are diagonal in world space to suit the fixed camera yaw; a later key
			// overrides an earlier one, so A wins over W, S and D.
			m_vMoveDir = new Vector3(-1.0f, 0.0f, -1.0f);
			m_bPress[0] = true;
		}
		if (Input.GetKeyUp(KeyCode.W) && m_bPress[0])
		{
			m_bPress[0] = false;
		}

		// S key Down
		if (Input.GetKeyDown(KeyCode.S) || m_bPress[1])
		{
			m_vMoveDir = new Vector3(1.0f, 0.0f, 1.0f);
			m_bPress[1] = true;
		}
		if (Input.GetKeyUp(KeyCode.S) && m_bPress[1])
		{
			m_bPress[1] = false;
		}

		// D key Down
		if (Input.GetKeyDown(KeyCode.D) || m_bPress[2])
		{
			m_vMoveDir = new Vector3(-1.0f, 0.0f, 1.0f);
			m_bPress[2] = true;
		}
		if (Input.GetKeyUp(KeyCode.D) && m_bPress[2])
		{
			m_bPress[2] = false;
		}

		// A key Down
		if (Input.GetKeyDown(KeyCode.A) || m_bPress[3])
		{
			m_vMoveDir = new Vector3(1.0f, 0.0f, -1.0f);
			m_bPress[3] = true;
		}
		if (Input.GetKeyUp(KeyCode.A) && m_bPress[3])
		{
			m_bPress[3] = false;
		}

		// 카메라 줌 인/아웃
		if (Input.GetAxis("Mouse ScrollWheel") < 0)
		{
			// back
			m_fDis += 0.2f;
		}
		else if (Input.GetAxis("Mouse ScrollWheel") > 0)
		{
			// forward, no nearer than 1 so the camera stays behind the character
			if (m_fDis - 0.2f >= 1.0f)
				m_fDis -= 0.2f;
		}

		// 캐릭터 움직임
		m_vVelocity = m_vMoveDir * m_fCharMoveSpeed * Time.deltaTime;
		// Gravity is a constant fall each frame, not an acceleration; at 60 fps the default of 7
		// moves the character down about 0.117 units.
		m_vVelocity.y -= m_fGravity * Time.deltaTime;

		if (m_kCharCtrller)
		{
			m_kCharCtrller.Move(m_vVelocity);
		}
	}

	/*****************************************************************************************
	함수명		: LateUpdate()
	함수요약	: 
	반환		: void
	******************************************************************************************/
	void LateUpdate()
	{
		if (m_kTarget == null) return;

		// 카메라 세팅:카메라 시점 조정
		transform.position = m_kTarget.transform.position + -transform.forward * m_fDis;
	}
}
