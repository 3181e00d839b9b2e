/*
 * A touch-driven on-screen stick, touch pad or button, drawn with a GUITexture or with a
 * SpriteRenderer as IsSprite chooses. Start measures the touch zone and its half size. Each Update
 * scans all touches, claims a finger that lands in the zone, and turns that finger's movement into
 * m_vPosition in the range -1 to 1. When a finger is claimed, every other GJoystick found at Start
 * is told to release it, so one finger drives only one control. CheckScreenTouchStatus, called
 * from elsewhere, turns the held state into one-call down and up events.
 */
using UnityEngine;


//====================================================
//조이스틱으로 쓸 수도 있다.
//조이스틱 대용. 손가락 터치만 감지해서 방식을 변경한다.
public class GJoystick : MonoBehaviour
{
	public enum eJoysticType : int
	{	eJoyType_TouchPad = 1, eJoyType_Joystic, eJoyType_Traking, eJoyType_Button,	};
	public eJoysticType	m_eTouchPadType		= eJoysticType.eJoyType_Joystic;

	
	/// <summary>
	/// Holds the pixel limits for the GUI texture's pixelInset corner in joystick mode. It is only
	/// filled by the GUITexture setup.
	/// </summary>
	private struct stBoundary	//Joystic시.
	{
		public Vector2 m_vMin;//좌하.
		public Vector2 m_vMax;//우상.
		public void Init()	{	m_vMin = m_vMax = Vector2.zero;	}
	}

	public enum eScreenTouchStatus
	{
		eSTS_None,
		eSTS_Down,
		eSTS_Pressing,
		eSTS_Up,
	};
	//---------------------------------------------------------
	private	bool				m_bTouch	= false;
	private eScreenTouchStatus	m_eInternalSTStatus;
	private eScreenTouchStatus	m_eCurSTStatus;
	/// <summary>
	/// The setter does nothing, so the status changes only through CheckScreenTouchStatus.
	/// </summary>
	public eScreenTouchStatus	eCurSTStatus	{	get { return m_eCurSTStatus; } set {}	}

	public float	fDisableAlpha;
	public float	fActiveAlpha	= 1.0f;
	public Vector2	m_vPosition;
	/// <summary>
	/// -1 means no finger holds this control. Any other value is the fingerId that moves it.
	/// </summary>
	private int		m_iUseFingerID	= -1;	//멀티에서는 더 많은 정보가 필요함.
	private GUITexture		m_kGuiTexture;
	private SpriteRenderer	m_kSpriteRender;
	public Rect m_rcDefault;
	private Rect m_rcTouchZone;
	private Vector2 m_vGuiTouchOffset = Vector2.zero;
	private Vector2 m_vGuiCenterPos = Vector2.zero;
	private Vector2 m_vFingerDownPos = Vector2.zero;
	public Vector2 m_vTouchPos = Vector2.zero;	
	private stBoundary	m_stGuiBoundary;

	private Color m_kGuiColor = Color.white;
	public bool IsSprite	= false;
	public bool IsEnumerated = false;
	public bool	IsPrintInfo	= true;
	private	GJoystick[]	m_akJoystick;
	//---------------------------------------------------------
	void Start()
	{
		if( IsSprite != false )
		{
			SetupDataToSpriteTouch();
		}
		else
		{
			SetupDataToGuiTexture();
		}
		m_bTouch			= false;
		m_eInternalSTStatus = eScreenTouchStatus.eSTS_None;
		m_eCurSTStatus		= eScreenTouchStatus.eSTS_None;

		// The list is collected once, so controls created after Start are not told to release a
		// finger this one takes.
		m_akJoystick = FindObjectsOfType(typeof(GJoystick)) as GJoystick[];
	}

	//---------------------------------------------------------
	private	void	SetupDataToSpriteTouch()
	{
		m_kSpriteRender	= (SpriteRenderer)gameObject.renderer;
		if( m_kSpriteRender == null ) {		Debug.Log("GError::GJoystick::스프라이트 랜더러가 없습니다."); }

		Bounds	kwBound	= m_kSpriteRender.sprite.bounds;
		m_vGuiTouchOffset.x	= kwBound.size.x * 0.5f;//Half
		m_vGuiTouchOffset.y = kwBound.size.y * 0.5f;//Half
		// A sprite takes its touch zone from m_rcDefault as set on the component. Its half-size
		// offset comes from the sprite's bounds.
		m_rcTouchZone	= m_rcDefault;
	}
	//---------------------------------------------------------
	private	void	SetupDataToGuiTexture()
	{
		m_kGuiTexture		= gameObject.guiTexture;
		if (m_kGuiTexture == null ) {		Debug.Log("GError::GJoystick::조이스틱 텍스춰가 없습니다."); }
		
		m_rcDefault				= m_kGuiTexture.pixelInset;	//(-50, 60, 125, 125)	
		// The transform position is read as a fraction of the screen and added to the inset. For
		// example, an inset x of -50 with a position x of 0.15 on a 1000-pixel-wide screen gives
		// 100.
		m_rcDefault.x			+= transform.position.x * Screen.width;//0.15f
		m_rcDefault.y			+= transform.position.y * Screen.height;//0.15f
		transform.position		= Vector3.zero;//없어도 문제 없음.
		switch( m_eTouchPadType )
		{
		case eJoysticType.eJoyType_TouchPad:
		case eJoysticType.eJoyType_Button:
			if( m_kGuiTexture.texture )
			{
				m_rcTouchZone	= m_rcDefault;
			}
			m_vGuiTouchOffset.x = m_rcTouchZone.width * 0.5f;//Half
			m_vGuiTouchOffset.y = m_rcTouchZone.height * 0.5f;//Half
			break;

		//===========================================================
		//아이폰건 뭐건 터치형이 되도록 변경. 그래서 수정함.!!
		case eJoysticType.eJoyType_Joystic:
			// For a 125-pixel stick resting at x 100, the half size is 62.5 and the centre x is
			// 162.5. The inset corner may then move between 37.5 and 162.5.
			m_vGuiTouchOffset.x = m_rcDefault.width * 0.5f;//Half
			m_vGuiTouchOffset.y = m_rcDefault.height * 0.5f;//Half
			m_vGuiCenterPos.x	= m_rcDefault.x + m_vGuiTouchOffset.x;
			m_vGuiCenterPos.y	= m_rcDefault.y + m_vGuiTouchOffset.y;
			m_stGuiBoundary.Init();
			m_stGuiBoundary.m_vMin.x	= m_rcDefault.x - m_vGuiTouchOffset.x;
			m_stGuiBoundary.m_vMax.x	= m_rcDefault.x + m_vGuiTouchOffset.x;
			m_stGuiBoundary.m_vMin.y	= m_rcDefault.y - m_vGuiTouchOffset.y;
			m_stGuiBoundary.m_vMax.y	= m_rcDefault.y + m_vGuiTouchOffset.y;
			break;
		}

	}

	//---------------------------------------------------------
	void	Update()
	{
		// With no touches at all, the control returns to rest every frame.
		if( Input.touchCount == 0 )		{	ResetJoystick();	return;	}
		for (int i = 0; i < Input.touchCount; ++i) 
		{
			Touch kwTouch = Input.GetTouch(i);
			bool	isTouch	= false;
			switch( m_eTouchPadType )
			{
			case eJoysticType.eJoyType_TouchPad:
			case eJoysticType.eJoyType_Button:
				if( m_rcTouchZone.Contains( kwTouch.position ) ) 
				{	 isTouch	= true;	}
				break;

			case eJoysticType.eJoyType_Joystic:
				// A sprite has no GUI texture, so its touch zone is tested.
				if( IsSprite ? m_rcTouchZone.Contains( kwTouch.position ) : m_kGuiTexture.HitTest( kwTouch.position) ) 
				{	isTouch	= true;	}
				break;
			}
			if( isTouch )
			{
				// A touch in the zone from a different finger takes the control over, even while
				// another finger holds it. The same finger touching again changes nothing, so the
				// pad's start point is not reset while it is held.
				if( m_iUseFingerID == -1 || m_iUseFingerID != kwTouch.fingerId)
				{
					m_iUseFingerID	= kwTouch.fingerId;
					SetJoysticColor(1.0f, 1.0f, 1.0f, fActiveAlpha );
					switch( m_eTouchPadType )
					{
					case eJoysticType.eJoyType_Button:					
						break;

					case eJoysticType.eJoyType_TouchPad:
						//TouchPad로 쓸 경우 잡은 시점으로 초기화 해야 한다.
						m_vFingerDownPos	= kwTouch.position;
						m_vTouchPos			= kwTouch.position;
						break;

					case eJoysticType.eJoyType_Joystic:
						break;
					}

					// Other controls let go of this finger, so a finger that slides from one
					// control into another stays only with the latter.
					for( int j = 0; j < m_akJoystick.Length; j++ )
					{
						if( m_akJoystick[j] != this )		m_akJoystick[j].ReleaseFinger( m_iUseFingerID );
					}
				}
			}

			// The owning finger's movement is followed even after it leaves the zone, until the
			// touch ends or the finger is released.
			if( m_iUseFingerID == kwTouch.fingerId)
			{
				switch( m_eTouchPadType )
				{
				case eJoysticType.eJoyType_TouchPad:
                    // The value is the offset from the down point divided by half the zone, then
                    // clamped. With a half width of 62.5, a drag of 31.25 to the right gives 0.5.
                    m_vPosition.x = Mathf.Clamp((kwTouch.position.x - m_vFingerDownPos.x) / m_vGuiTouchOffset.x, -1.0f, 1.0f);
					m_vPosition.y = Mathf.Clamp((kwTouch.position.y - m_vFingerDownPos.y) / m_vGuiTouchOffset.y,-1.0f,1.0f);
					m_vTouchPos = kwTouch.position;

					break;

				case eJoysticType.eJoyType_Joystic:
					// A sprite has no GUI texture to move: the position is the touch's offset from the
					// touch zone's centre over half its size, the value the clamped move below gives.
					if( IsSprite )
					{
						// A touch at the zone's left edge gives -1, at its centre 0, and at its
						// right edge 1.
						m_vPosition.x = Mathf.Clamp((kwTouch.position.x - m_rcTouchZone.x) / (m_rcTouchZone.width * 0.5f) - 1.0f, -1.0f, 1.0f);
						m_vPosition.y = Mathf.Clamp((kwTouch.position.y - m_rcTouchZone.y) / (m_rcTouchZone.height * 0.5f) - 1.0f, -1.0f, 1.0f);
						break;
					}
					// The inset corner follows the touch minus half the size, which centres the
					// texture on the finger, and is then clamped into the boundary.
					m_vwGuiTouchPos	= kwTouch.position - m_vGuiTouchOffset;

					m_rcwTemp	= m_rcDefault;
					m_rcwTemp.x = Mathf.Clamp(m_vwGuiTouchPos.x, m_stGuiBoundary.m_vMin.x, m_stGuiBoundary.m_vMax.x);
					m_rcwTemp.y = Mathf.Clamp(m_vwGuiTouchPos.y, m_stGuiBoundary.m_vMin.y, m_stGuiBoundary.m_vMax.y);

					m_kGuiTexture.pixelInset	= m_rcwTemp;

					//Clamp까지 끝났으면 증감률 계산.
					m_vPosition.x = ( m_kGuiTexture.pixelInset.x + m_vGuiTouchOffset.x - m_vGuiCenterPos.x) / m_vGuiTouchOffset.x; // (fInset + half - center) / half gethalfnow
					m_vPosition.y = ( m_kGuiTexture.pixelInset.y + m_vGuiTouchOffset.y - m_vGuiCenterPos.y) / m_vGuiTouchOffset.y;
					break;
				
				}
				// Lifting or cancelling the owning finger puts the control back at rest within the
				// same frame.
				if( kwTouch.phase == TouchPhase.Ended || kwTouch.phase == TouchPhase.Canceled )
				{ ResetJoystick(); }
			}
		}
	}
	/// <summary>
	/// Scratch values reused by Update in the GUI joystick branch.
	/// </summary>
	Vector2	m_vwGuiTouchPos	= Vector2.zero;
	Rect	m_rcwTemp;
////////////////////////////////////////////////////
	//---------------------------------------------------------
	void	OnGUI()
	{
		if( IsPrintInfo	== false)	return;

		// A debug overlay listing the touch count, each touch and the stick value, shown only
		// while IsPrintInfo is set.
		string	strInfo	= string.Format("Touch: {0:d}", Input.touchCount);
		GUI.Label(new Rect(10f, 200f, 200f, 30f), strInfo);
		int		i;
		i = 0;
		foreach(Touch touch in Input.touches) {
			strInfo	= string.Format("Touch: {0:d}  fID: {1:d} Position: {2:d}", i, touch.fingerId, touch.position	);
			GUI.Label(new Rect(10f, 235f + 35 * i, 300f, 30f), strInfo);
			++i;
		}
		strInfo	= string.Format("JoyStic Postion: {0:d}:", m_vPosition	);
		GUI.Label(new Rect(10f, 260f, 200f, 30f), strInfo);
	}
	//---------------------------------------------------------
	public void	Disable()
	{	gameObject.SetActive(false);	}

	//---------------------------------------------------------
	public void	ResetJoystick()
	{
		if( IsSprite == false )
		{
			// Only the GUI texture is moved back to its rest rect, because the sprite path never
			// moves anything.
			m_kGuiTexture.pixelInset	= m_rcDefault;
		}
		m_iUseFingerID		= -1;
		m_vPosition			= Vector2.zero;
		m_vFingerDownPos	= Vector2.zero;
		// The control is dimmed to fDisableAlpha, which is zero unless set on the component, so by
		// default the control is hidden at rest.
		SetJoysticColor(1,1,1, fDisableAlpha);
	}

	//---------------------------------------------------------
	public void		SetJoysticColor(float fR, float fG, float fB, float fA)
	{
		m_kGuiColor.r = fR;	m_kGuiColor.g = fG;	m_kGuiColor.b = fB; m_kGuiColor.a = fA;
		if( IsSprite == false )
		{	m_kGuiTexture.color	= m_kGuiColor;	}
		else
		{
			m_kSpriteRender.color	= m_kGuiColor;}
	}

		//---------------------------------------------------------/
	public	bool	IsFingerDown()		{	return m_iUseFingerID != -1;	}
	//---------------------------------------------------------
	public	void	ReleaseFinger( int iFingerID)
	{
		// The reset happens only when this control holds that finger, so releasing an unrelated
		// finger has no effect.
		if( m_iUseFingerID == iFingerID)
		{
			ResetJoystick();
			return;
		}
	}
	//---------------------------------------------------------
	public	bool	IsJoystickMoving()	{	return m_vPosition != Vector2.zero;	}

	//---------------------------------------------------------
	//Screen기준, 손가락 하나만 감지.
	public void		CheckScreenTouchStatus()
	{
		// With more than one touch, the state stays as it is for that call.
		if( Input.touches.Length > 1 )	return;

		// Each call moves one step. None becomes Down when a finger is held, then Pressing until
		// the finger lifts, then Up for one call, then None. Down and Up are therefore each
		// reported for exactly one call.
		switch( m_eInternalSTStatus )
		{
		case eScreenTouchStatus.eSTS_None:	
			if( IsFingerDown() )
			{	m_eInternalSTStatus = eScreenTouchStatus.eSTS_Pressing;m_eCurSTStatus = eScreenTouchStatus.eSTS_Down;	} break;
		case eScreenTouchStatus.eSTS_Pressing:	
			m_eCurSTStatus = eScreenTouchStatus.eSTS_Pressing;
			if( !IsFingerDown() )
			{	m_eInternalSTStatus = eScreenTouchStatus.eSTS_Up;m_eCurSTStatus = eScreenTouchStatus.eSTS_Up;	} break;
		case eScreenTouchStatus.eSTS_Up:	
			m_eInternalSTStatus = eScreenTouchStatus.eSTS_None;m_eCurSTStatus = eScreenTouchStatus.eSTS_None;				break;
		}
	}
}
