/*
 * Tracks whether keys and mouse buttons are held across frames, and offers static helpers for
 * raycast picking, 2D point picking, and turning joystick vectors into angles or world directions.
 * A single instance is made by sCreateInstance and reached through ms_Inst. sPicking2D writes its
 * result into that instance, so the instance must exist first. The statics ms_bValue, ms_fwVal,
 * ms_akwHit and m_kwVec2 are scratch values that the helpers reuse.
 */
using UnityEngine;

//========================================================
public class GInput
{
	//Input 리스트.
	private enum eKey : int
	{
		eMaxKey = 450,
	};
	/// <summary>
	/// There is one held flag for each KeyCode value, indexed by the enum's integer, so every
	/// KeyCode passed in must be below eMaxKey. Mouse buttons use the Mouse0 to Mouse2 slots.
	/// </summary>
	private bool[]	m_abPress;		//최적화때문에
	public static float ms_fJoysticRot_Y = -90.0f;	//Joystic회전 값.

	public ePickTarget	m_ePickTarget;
	public GameObject	m_kPickGo;	//조이스틱에 대한 피킹이 아닌 것.
	public Collider2D	m_kPickCollider2D;
	public static Quaternion	ms_kRotateJoystic;

	private static GInput ms_Instance = null;
	public static GInput ms_Inst	{	get {	return	ms_Instance;	}	}

	public static bool	ms_bValue	= false;
	public static float ms_fwVal	= 0.0f;
	public static RaycastHit[] ms_akwHit = null;
	public static Vector2 m_kwVec2	= Vector2.zero;

	private KeyCode[]	m_aeConvertMouseButtonToKeyCode;

	//---------------------------------------------------------
	public static void sCreateInstance()
	{
		if( ms_Instance != null )	return;

		ms_Instance	= new GInput();
		ms_Instance.Create();
	}

	//---------------------------------------------------------
	public static void sRelease()
	{
		if( ms_Instance == null )	return;

		ms_Instance.Release();
		ms_Instance = null;
	}

	//---------------------------------------------------------
	public void Create()
	{
		ms_Instance.m_abPress	= new bool[(int)eKey.eMaxKey];

		m_aeConvertMouseButtonToKeyCode = new KeyCode[3];
		m_aeConvertMouseButtonToKeyCode[0] = KeyCode.Mouse0;
		m_aeConvertMouseButtonToKeyCode[1] = KeyCode.Mouse1;
		m_aeConvertMouseButtonToKeyCode[2] = KeyCode.Mouse2;

		Initialization();
	}

	//---------------------------------------------------------
	public void Release()
	{
		ms_Instance.m_abPress	= null;
	}

	//---------------------------------------------------------
	public void Initialization()
	{
		for( int i = 0; i < m_abPress.Length; i++)
		{
			m_abPress[ i ]	= false;
		}
	}

	//키도 마찬가지.
	//---------------------------------------------------------
	//무조건 매프레임 호출해줘야 에러가 없다!
	public bool IsPressKey(KeyCode eKey)	
	{	
		// The flag turns on at the key-down frame and stays on until a call sees a key-up frame.
		// If a call misses the up frame, the key stays reported as held.
		if(Input.GetKeyDown(eKey) || m_abPress[(int)eKey])	{	m_abPress[(int)eKey] = true;	}
		if(Input.GetKeyUp(eKey) && m_abPress[(int)eKey])		{	m_abPress[(int)eKey] = false;	}
		return m_abPress[(int)eKey];
	}

	//---------------------------------------------------------
	public bool IsPressMouseButton(int iButton)
	{
		// Mouse buttons are mapped onto KeyCode slots so they share the held array with keys. Only
		// buttons 0 to 2 are valid indices.
		KeyCode	eKey = m_aeConvertMouseButtonToKeyCode[ iButton ];

		if(Input.GetMouseButtonDown(iButton) || m_abPress[(int)eKey])	{	m_abPress[(int)eKey] = true;	}
		if(Input.GetMouseButtonUp(iButton) && m_abPress[(int)eKey])		{	m_abPress[(int)eKey] = false;	}
		return m_abPress[(int)eKey];
	}

	//---------------------------------------------------------
	public void SetPressStatus( KeyCode eKey, bool bPress )	{	m_abPress[(int)eKey] = bPress;	}
	
	//---------------------------------------------------------
	public static bool	sCalRayCast( ref Ray kRay, float fChekDis, ref RaycastHit kFindHit )
	{
		ms_akwHit = Physics.RaycastAll(kRay, fChekDis);
		// The nearest-distance search starts at 9999, so only hits closer than that can be chosen.
		ms_fwVal=9999.0f;	//Float Max값.	ms_fwVal < fChekDis
		if(ms_akwHit.Length <= 0)	{	return	false;	}	//자기외에 다른게 없는데 도달하면 작동

		ms_bValue = false;
		foreach(RaycastHit	hit in ms_akwHit)
		{
			 if ( hit.collider.isTrigger )	continue;

			 // Trigger colliders and the NCOL and Weapon tags are skipped, and the closest
			 // remaining hit is kept. For example, hits at 5 (plain), 3 (tag NCOL) and 2 (trigger)
			 // yield the hit at 5. When nothing qualifies, kFindHit is left as it was passed in.
			 if( hit.collider.tag != "NCOL" && hit.collider.tag != "Weapon" && hit.distance < ms_fwVal)
			 {//NCOL은 그냥 플레이어와 NPC간의 트리거이다. Weapon도 마찬가지.
					ms_bValue = true;
					ms_fwVal=hit.distance;
					kFindHit = hit;
			 }	 
		}
		ms_akwHit = null;


		return ms_bValue;
	}

	//---------------------------------------------------------
	public static bool	sPicking2D()
	{
		// The mouse position is converted to world space by the main camera and tested against 2D
		// colliders at that point. Only a hit updates the stored collider, so a miss keeps the
		// previous one.
		m_kwVec2	= Camera.main.ScreenToWorldPoint(Input.mousePosition);			
		Collider2D kCollObj	= Physics2D.OverlapPoint(m_kwVec2);
		if (kCollObj )	
		{
			ms_Inst.m_kPickCollider2D	= kCollObj;
			return	true;

		}
		return	false;
	}

	//---------------------------------------------------------
	public void	SetPickData( ePickTarget eTarget, GameObject kGo )
	{
		m_ePickTarget	= eTarget;
		m_kPickGo	= kGo;
	}
	//---------------------------------------------------------
	public void ReleasePickData()	{	m_ePickTarget	= ePickTarget.ePick_None;	m_kPickGo	= null;	}

	//---------------------------------------------------------
	public enum eRotateAngleDirection : int
	{
		eRot_None,
		eRot_Negative,	//왼쪽	< 0
		eRot_Positive,	//우측
	};
	//---------------------------------------------------------
	public enum ePickTarget	: int
	{
		ePick_None,
		ePick_1,
		ePick_2,
		ePick_3,
		ePick_4,
	};
	//---------------------------------------------------------
	public struct stVectorRotateValue
	{
		public eRotateAngleDirection	eRotDir;
		public float fDot;
		public float fAngle;		
	};
	public static stVectorRotateValue	m_kwRotateValue;
	public static Quaternion	m_kwRotate;
	//---------------------------------------------------------
	public static	void		sCheckRotateDirection( float fX, float fY, out stVectorRotateValue kRotValue )
	{//Z를 Z로 보고 방향을 계산하니 Z를 Y로 보고 계산하는게 맞다.
		Vector2	kTempVal;

		kTempVal.x	= fX;
		kTempVal.y	= fY;
		// The dot with right equals fX and picks the side. The dot with up equals fY, and its
		// arccosine is the angle from up in radians, negated on the left. The input must be unit
		// length, because Acos of a value beyond ±1 gives NaN. For example, (-1, 0) gives -π/2 and
		// (0.707, 0.707) gives about 0.785.
		kRotValue.fDot	= Vector2.Dot( Vector2.right, kTempVal);
		kRotValue.eRotDir	= kRotValue.fDot >= 0.0f ? eRotateAngleDirection.eRot_Positive : eRotateAngleDirection.eRot_Negative;
		kRotValue.fDot	= Vector2.Dot( Vector2.up, kTempVal);
		kRotValue.fAngle	= Mathf.Acos( kRotValue.fDot );
		if (kRotValue.eRotDir == eRotateAngleDirection.eRot_Negative)	kRotValue.fAngle *= -1.0f;
	}
	
	//---------------------------------------------------------
	//꼭 카메라(3인칭 우측 카메라) 기준으로 북->남으로 가는 점이 나와야한다.
	public static void sJoystickDirectToCamera(Camera kCamera, ref Vector2 kJoystickPos, ref Vector3 kOutDir)
	{
		//카메라 좌표계에 맞추기 위한 시작.
		kOutDir.x	= kJoystickPos.x;
		kOutDir.y	= 0;
		kOutDir.z	= kJoystickPos.y;
		// The joystick's x and y become the ground plane's x and z, and that vector is then turned
		// about Y by ms_fJoysticRot_Y. With -90, a push straight up, (0, 0, 1), becomes (-1, 0,
		// 0).
		kOutDir		= Quaternion.Euler(0.0f, ms_fJoysticRot_Y, 0.0f) * kOutDir;
		//카메라 좌표계에 맞추기 위한 부분 끝.
	}
}
