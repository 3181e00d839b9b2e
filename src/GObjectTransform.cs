/*
 * A single shared instance of movement and rotation helpers for Unity transforms. sCreateInstance
 * builds it and Create fills a table of eight horizontal unit directions spaced 45 degrees apart.
 * Callers keep their own stMoving and stRotate structs and pass them by ref, and the methods write
 * direction, per-frame velocity and blended rotation into them, scaled by Time.deltaTime.
 * Direction enums go from SetMoveDir4 or SetMoveDir8, which turn key presses into a compass
 * direction, into GetMovingDirection, which reads the table. Several methods share scratch fields
 * such as m_wkVec1, m_wkRot, fVal, m_kRay and m_kHit, so each call overwrites the values left by
 * the previous one.
 */
using UnityEngine;

public class GObjectTransform
{
	/// <summary>
	/// Numbering starts at 1, so in RotatationAxis any value other than the three listed leaves the
	/// axis vector at zero.
	/// </summary>
	public enum eObjectAxis {eAxis_X = 1, eAxis_Y, eAxis_Z, };
	public enum eEMoveDir {eMD_Stationary, eMD_Forward, eMD_Backward, eMD_Left, eMD_Right, eMD_Up, eMD_Down};
	/// <summary>
	/// The numeric values run counterclockwise from forward and do not match the direction table's
	/// indices, so GetMovingDirection remaps them with a switch.
	/// </summary>
	public enum eRealMoveDir{eRMD_None = -1, eRMD_FW, eRMD_FL, eRMD_L, eRMD_BL, eRMD_BW, eRMD_BR, eRMD_R, eRMD_FR,};
	
	// 사용 구조체.
	public struct stTransform
	{
		public Vector3 kPosition;
		public Quaternion kRotation;
		public Vector3 kScale;
		
		public void Initialization()
		{
			kPosition = Vector3.zero;
			kRotation = Quaternion.identity;
			kScale = Vector3.zero;
		}
	};
	
	/// <summary>
	/// Per-object movement state, passed by ref so the helpers update the caller's own copy rather
	/// than a struct copy.
	/// </summary>
	public struct stMoving
	{
		public bool bLocal;
		public bool bGravity;
		public Vector3 kVelocity;
		public Vector3 kMoveDir;
		public Vector3 kTargetPos;
		
		/// <summary>
		/// Gravity direction times strength, computed once by SetGrivity and added to the velocity
		/// each frame by AcceptGravity.
		/// </summary>
		public Vector3 m_kGravityDir;
		public Vector3 m_kGravityVelocity;
		public float fGravity;
		public float fMovSpeed;
		public float fDampSpeed;
		
		public Transform kSrcObj;
		
		/// <summary>
		/// fGravity, fMovSpeed, fDampSpeed and kTargetPos are not reset here and keep their
		/// previous values.
		/// </summary>
		public void Initialization()
		{
			bLocal = false;
			bGravity = true;
			kVelocity = Vector3.zero;
			kMoveDir = Vector3.zero;
			m_kGravityDir = Vector3.zero;
			m_kGravityVelocity = Vector3.zero;
			kSrcObj = null;
		}
		
		/// <summary>
		/// For example, (0,-1,0) with 9.8 stores (0,-9.8,0). The direction is not normalized, so a
		/// longer vector scales the result. fGravity is left unchanged.
		/// </summary>
		public void SetGrivity(Vector3 kGrivityDir, float fGrivity)
		{
			m_kGravityDir = kGrivityDir;
			m_kGravityVelocity = kGrivityDir * fGrivity;
		}
	};

	public enum eObjRotType
	{
		Ort_None = 0,
		Ort_BlendRot,
		Ort_BlendRot_NoMotion,
		Ort_DirectRot,
	};
	
	/// <summary>
	/// fRotAlpha tracks blend progress from 0 to 1, and fBRSpeed is the amount of progress per
	/// second.
	/// </summary>
	public struct stRotate
	{
		public eObjRotType	eRotType;
		
		public bool bLocal;
		public bool bBlendRot;
		public float fBRSpeed;
		public float fRotAlpha;
		
		public Quaternion kStartRot;
		public Quaternion kInterpRot;
		public Quaternion kEndRot;
		
		public Vector3 kTargetPos;
		
		public Transform kSrcObj;
		public Transform kTagetObj;
		
		public void Initialization()
		{
			eRotType = eObjRotType.Ort_None;
			bLocal = false;
			bBlendRot = false;
			fBRSpeed = 0.0f;
			
			kStartRot = Quaternion.identity;
			kEndRot = Quaternion.identity;
			kInterpRot = Quaternion.identity;
			
			
			kTargetPos = Vector3.zero;
			kSrcObj = null;
			kTagetObj = null;
		}
	};

	private Vector3 [] m_akMoveDir = null;
	/// <summary>
	/// Seven fixed angles. The property hands out the array itself, so any element a caller writes
	/// changes the shared table.
	/// </summary>
	private float [] m_akFanShapeAngle = null;
	public float [] akFanShapeAngle	{get {return m_akFanShapeAngle;}}
	
	
	// 사용되는 변수
	public Ray m_kRay;
	/// <summary>
	/// Holds the hit from the last raycast made by MousePosToPickingPos or RePositionYToBackgrund.
	/// It is meaningful only after that call returned true.
	/// </summary>
	public RaycastHit m_kHit;

	private Vector3 m_wkVec1;
	private Vector3 m_wkVec2;
	private Vector3 m_wkVec3 = Vector3.zero;
	
	private Quaternion m_wkRot = Quaternion.identity;
	
	private float fVal;
	private float fVal2;
	
	// Instance 생성/해제
	private static GObjectTransform ms_Instance = null;
	public static GObjectTransform ms_Inst	{get {return ms_Instance;}}
	
	/// <summary>
	/// Returns false and leaves the existing instance untouched if one already exists, so Create
	/// runs only once per instance.
	/// </summary>
	public static bool sCreateInstance()
	{
		if (null != ms_Instance)
			return false;
		
		ms_Instance = new GObjectTransform();
		ms_Instance.Create();
		return true;
	}
	
	public static void sRelease()
	{
		ms_Instance.Release();
		ms_Instance = null;
	}
	
	
	//! 로컬 세팅을 초기화시킨다.
	public static void sReSetLocalTransform(Transform kTrans)
	{
		kTrans.localPosition = Vector3.zero;
		kTrans.localRotation = Quaternion.identity;
		kTrans.localScale = Vector3.one;
	}
	
	public void Create()
	{
		int iNumMovDir = 8;
		m_akMoveDir = new Vector3[iNumMovDir];
		// Eight entries at a 45 degree step cover the full circle.
		m_akFanShapeAngle = new float [7] {0, -5, -15, -30, 5, 20, 30};
		
		CalMovingDirection(45.0f);
	}
	public void Release()
	{		
		// 이동 방향 해제.
		m_akMoveDir = null;
		m_akFanShapeAngle = null;
	}
	
	public void CalMovingDirection(float fAngle)
	{
		// World 기준으로 회전한다.
		Vector3 kBaseDir = Vector3.forward;
		// Entry i is world forward rotated i*45 degrees about world up, turning clockwise seen
		// from above. So 1 is forward-right (0.707,0,0.707), 2 is right (1,0,0) and 4 is back.
		for(int i = 0; i < m_akMoveDir.Length; i++)
			m_akMoveDir[i] = Quaternion.AngleAxis(fAngle * i, Vector3.up) * kBaseDir;
	}

	//! 움직이는 방향을 리턴한다.
	public Vector3 GetMovingDirection(eRealMoveDir eRealMoveDir, int ifwOffset)
	{
		// eRMD_None matches no case, so it keeps index 0 (forward) before the offset is added.
		int iOffsetFWIndex = 0;
		switch(eRealMoveDir)
		{
		case eRealMoveDir.eRMD_FW: iOffsetFWIndex = 0; break;
		case eRealMoveDir.eRMD_FR: iOffsetFWIndex = 1; break;
		case eRealMoveDir.eRMD_R:  iOffsetFWIndex = 2; break;
		case eRealMoveDir.eRMD_BR: iOffsetFWIndex = 3; break;
		case eRealMoveDir.eRMD_BW: iOffsetFWIndex = 4; break;
		case eRealMoveDir.eRMD_BL: iOffsetFWIndex = 5; break;
		case eRealMoveDir.eRMD_L:  iOffsetFWIndex = 6; break;
		case eRealMoveDir.eRMD_FL: iOffsetFWIndex = 7; break;
		}
		
		// The offset turns the result in 45 degree steps, so eRMD_R (2) with offset 1 gives index
		// 3, the back-right entry. The sum then passes through GMath.sCycleRound with bounds 0 and
		// Length-1 before it is used as an index.
		iOffsetFWIndex += ifwOffset;
		iOffsetFWIndex = GMath.sCycleRound(iOffsetFWIndex, 0, m_akMoveDir.Length-1);
		
		return m_akMoveDir[iOffsetFWIndex];
	}
	
	//! Local 좌표계에서의 값을 초기화한다.
	public void InitLocalTransform(Transform kObj)
	{
		kObj.localPosition = Vector3.zero;
		kObj.localRotation = Quaternion.identity;
		kObj.localScale = Vector3.one;
	}
	
	// 게임 오브젝트의 위치값을 수정한다.
	public void SetPosition(GBaseModelObject kObj, Vector3 kPos)
	{
		// Also keeps the object's m_kLocalTransform mirror equal to its transform. The GameObject
		// overload writes world position and has no mirror.
		kObj.kTransform.localPosition = kPos;
		kObj.m_kLocalTransform.kPosition = kPos;
	}
	public void SetPosition(GameObject kObj, Vector3 kPos)
	{
		kObj.transform.position = kPos;
	}
	
	// 게임 오브젝트의 회전값을 수정한다.
	public void SetRotation(GBaseModelObject kObj, Quaternion kRot)
	{
		kObj.kTransform.localRotation = kRot;
		kObj.m_kLocalTransform.kRotation = kRot;		
	}
	public void SetRotation(GameObject kObj, Quaternion kRot)
	{
		kObj.transform.rotation = kRot;
	}
	
	// 게임 오브젝트의 크기값을 조정한다.
	public void SetScale(GBaseModelObject kObj, Vector3 kScale)
	{
		kObj.kTransform.localScale = kScale;
		kObj.m_kLocalTransform.kScale = kScale;
	}
	public void SetScale(GameObject kObj, Vector3 kScale)
	{
		// Scale is always local because Unity exposes world scale only as the read-only
		// lossyScale.
		kObj.transform.localScale = kScale;
	}
	
	// 특정 축으로 회전시킨다.
	public void RotatationAxis(GBaseModelObject kObj, float fAngle, eObjectAxis eAxis)
	{
		Vector3 kUseVec = Vector3.zero;
		
		switch(eAxis)
		{
		case eObjectAxis.eAxis_X: kUseVec.x = 1.0f; break;
		case eObjectAxis.eAxis_Y: kUseVec.y = 1.0f; break;
		case eObjectAxis.eAxis_Z: kUseVec.z = 1.0f; break;
		}
		
		// Multiplying on the right turns the object about its own local axis rather than the world
		// axis.
		kObj.kTransform.rotation *= Quaternion.AngleAxis(fAngle, kUseVec);
	}
	
	public void SetMoveDir4(eEMoveDir eDir, ref eEMoveDir eMoveDir, ref eRealMoveDir eRealMoveDir)
	{
		// eMoveDir is overwritten first. Up and Down reach the default case, which only logs and
		// leaves eRealMoveDir unchanged.
		eMoveDir = eDir;
		switch (eMoveDir)
		{
		case eEMoveDir.eMD_Stationary:	// 정지.
			eRealMoveDir = eRealMoveDir.eRMD_None;
			break;
		case eEMoveDir.eMD_Forward:
			eRealMoveDir = eRealMoveDir.eRMD_FW;
			break;
		case eEMoveDir.eMD_Backward:
			eRealMoveDir = eRealMoveDir.eRMD_BW;
			break;
		case eEMoveDir.eMD_Left:
			eRealMoveDir = eRealMoveDir.eRMD_L;
			break;
		case eEMoveDir.eMD_Right:
			eRealMoveDir = eRealMoveDir.eRMD_R;
			break;
		default:
			Debug.Log("======No Dir!!!" + eMoveDir);
			break;
		}
	}
	/// <summary>
	/// When bSerial is true, the previous key still held in eMoveDir is combined with the new key
	/// eDir to form a diagonal. For example, previous Forward plus new Right gives eRMD_FR, and
	/// eMoveDir becomes Right.
	/// </summary>
	public void SetMoveDir8(eEMoveDir eDir, ref eEMoveDir eMoveDir, ref eRealMoveDir eRealMoveDir, bool bSerial)
	{
		if(bSerial == false)
		{
			SetMoveDir4(eDir, ref eMoveDir, ref eRealMoveDir);
		}
		else
		{
			bool bDir4 = false;
			// This must read eMoveDir before the assignment further down replaces it with eDir.
			switch (eMoveDir)
			{
			case eEMoveDir.eMD_Stationary:	// 정지.
				SetMoveDir4(eDir, ref eMoveDir, ref eRealMoveDir);
				return;
			case eEMoveDir.eMD_Forward:
				switch(eDir)
				{
				case eEMoveDir.eMD_Right:	eRealMoveDir = eRealMoveDir.eRMD_FR;	break;
				case eEMoveDir.eMD_Left:	eRealMoveDir = eRealMoveDir.eRMD_FL;	break;
				default:					bDir4 = true;							break;
				}
				break;
			case eEMoveDir.eMD_Backward:
				switch(eDir)
				{
				case eEMoveDir.eMD_Right:	eRealMoveDir = eRealMoveDir.eRMD_BR;	break;
				case eEMoveDir.eMD_Left:	eRealMoveDir = eRealMoveDir.eRMD_BL;	break;
				default:					bDir4 = true;							break;
				}
				break;
			case eEMoveDir.eMD_Left:
				switch(eDir)
				{
				case eEMoveDir.eMD_Forward:	eRealMoveDir = eRealMoveDir.eRMD_FL;	break;
				case eEMoveDir.eMD_Backward:eRealMoveDir = eRealMoveDir.eRMD_BL;	break;
				default:					bDir4 = true;							break;
				}
				break;
			case eEMoveDir.eMD_Right:
				switch(eDir)
				{
				case eEMoveDir.eMD_Forward:	eRealMoveDir = eRealMoveDir.eRMD_FR;	break;
				case eEMoveDir.eMD_Backward:eRealMoveDir = eRealMoveDir.eRMD_BR;	break;
				default:					bDir4 = true;							break;
				}
				break;
			}
			
			// Pairs on the same axis fall back to the plain four-way mapping of eDir alone. A
			// previous Up or Down matches no case, so eRealMoveDir keeps its old value.
			eMoveDir = eDir;
			if(bDir4)
			{
				SetMoveDir4(eDir, ref eMoveDir, ref eRealMoveDir);
			}
		}
	}
	
	//! 이동 방향을 정하고 속도를 계산한다.
	public void UpdateMoveDirection_Opp(ref stMoving kMoving, eRealMoveDir eReDir, int ifwOffset)
	{
		// 방향을 가져옴.
		kMoving.kMoveDir = GetMovingDirection(eReDir, ifwOffset);
		// Velocity is this frame's displacement. For example, forward at speed 5 with deltaTime
		// 0.02 gives (0,0,0.1).
		kMoving.kVelocity  = kMoving.kMoveDir * (kMoving.fMovSpeed * Time.deltaTime);
	}
	
	//! 조이스틱이 참조하는 카메라에 따른 방향.
	public void UpdateMoveDirection_Joystic(Camera kCamera, ref stMoving kMoving, ref Vector2 kJoystickPos)
	{
		// GInput writes the camera-relative direction straight into kMoving.kMoveDir.
		GInput.sJoystickDirectToCamera(kCamera, ref kJoystickPos, ref kMoving.kMoveDir);
		kMoving.kVelocity  = kMoving.kMoveDir * (kMoving.fMovSpeed * Time.deltaTime);
	}
	
	public void SimpleMoving(ref stMoving kMoving)
	{
		kMoving.kVelocity  = kMoving.kMoveDir * (kMoving.fMovSpeed * Time.deltaTime);
	}
	
	public bool CheckGoalPosition(ref stMoving kMoving)
	{
		// A negative dot product means the target lies behind the object's forward, so it counts
		// as passed. Exactly beside it returns false.
		m_wkVec3 = kMoving.kTargetPos - kMoving.kSrcObj.transform.position;
		
		if(Vector3.Dot(m_wkVec3, kMoving.kSrcObj.transform.forward) < 0)
		       return true;
		return false;
	}
	public bool CheckGoalPosition(GPlayerModelObject kPlayer)
	{
		// Compares squared lengths to avoid a square root. With radius 0.5 and m_fShortAttackDis
		// 1.5 the limit is 2 squared, 4, so a distance of 1.9 (3.61) returns true.
		fVal = (kPlayer.kTransform.position - kPlayer.m_kTargetObj.transform.position).sqrMagnitude;
		fVal2 = kPlayer.m_kTargetClass.m_kCharCtrller.radius + kPlayer.m_fShortAttackDis;
		fVal2 *= fVal2;
		
		if(fVal <= fVal2)
			return true;
		
		return false;
	}
	
	//! 중력 값을 속도에 적용한다.
	public void AcceptGravity(ref stMoving kMoving)
	{
		// Call this after that frame's velocity update, because those methods assign kVelocity
		// outright and would discard the gravity term.
		kMoving.kVelocity += kMoving.m_kGravityVelocity * Time.deltaTime;
	}
	

	//! 마우스 좌표를 월드 Position으로 변환한다.
	public bool MousePosToPickingPos(Camera kCam, Vector3 kMousePos)
	{
		m_kRay = kCam.ScreenPointToRay(kMousePos);
		// The ray reaches 500 units, and the hit is left in m_kHit for the caller.
		return GInput.sCalRayCast(ref m_kRay, 500.0f, ref m_kHit);
	}
	
	//! 로테이션을 지정한 값으로 변경하는 것을 활성화 시킨다.
	public void ActiveBlendRot(ref stRotate kRotate, Quaternion kRS, Quaternion kES)
	{
		// Resetting fRotAlpha restarts the blend. kSrcObj, bLocal and fBRSpeed must already be set
		// before UpdateBlendRotation runs.
		kRotate.eRotType = eObjRotType.Ort_BlendRot;
		kRotate.bBlendRot = true;
		kRotate.fRotAlpha = 0.0f;
		
		kRotate.kStartRot = kRS;
		kRotate.kEndRot = kES;
	}
	
	//! 로테이션을 지정한 값으로 변경하는 것을 비활성화 시킨다.
	public void UnActiveBlendRot(ref stRotate kRotate)
	{
		kRotate.eRotType = eObjRotType.Ort_BlendRot;
		kRotate.bBlendRot = false;
	}
	
	// 블랜드 로테이션을 갱신한다.
	public void UpdateBlendRotation(ref stRotate kRotate)
	{
		if(kRotate.bBlendRot == false)
			return;

		// The blend lasts 1/fBRSpeed seconds, so a speed of 2 finishes in 0.5 seconds.
		kRotate.fRotAlpha += kRotate.fBRSpeed * Time.deltaTime;
		// On reaching 1 the blend switches itself off and clamps the value, so this frame still
		// applies exactly kEndRot and later calls return early.
		if(kRotate.fRotAlpha >= 1.0f)
		{
			UnActiveBlendRot(ref kRotate);
			
			kRotate.fRotAlpha = 1.0f;
		}
		
		kRotate.kInterpRot = Quaternion.Lerp(kRotate.kStartRot, kRotate.kEndRot, kRotate.fRotAlpha);
		if(kRotate.bLocal)
			kRotate.kSrcObj.localRotation = kRotate.kInterpRot;
		else
			kRotate.kSrcObj.rotation = kRotate.kInterpRot;
	}
	
	public void UpdateDirectRotation(ref stRotate kRotate)
	{
		// Re-aims the object's forward at the target on every call, with no blending.
		kRotate.kSrcObj.LookAt(kRotate.kTagetObj);
	}
	
	//! 타겟방향을 향하는 Quaternion 값을 얻어낸다.
	public Quaternion CalTargetRotation(Vector3 kSrcPos, Vector3 kTagetPos, Vector3 kCurYAxis, eObjectAxis eApplyAxis)
	{
		m_wkRot = Quaternion.LookRotation(kTagetPos - kSrcPos, kCurYAxis);
		
		// Any axis other than Y returns the full look rotation unchanged.
		switch(eApplyAxis)
		{
		case eObjectAxis.eAxis_Y:
			// Zeroing x and z leaves only the yaw part, renormalized to a unit quaternion.
			m_wkRot.x = m_wkRot.z = 0.0f;
			fVal = (float)System.Math.Sqrt(m_wkRot.y * m_wkRot.y + m_wkRot.w * m_wkRot.w);
			m_wkRot.y /= fVal;
			m_wkRot.w /= fVal;
			break;
		}
		
		return m_wkRot;
	}
	
	//! transform의 y축을 배경 y축으로 맞춘다.
	public void RePositionYToBackgrund(Transform kTrs)
	{
		// The ray starts one unit above the object and points straight down for 100 units, so
		// ground up to one unit above its current height is still found.
		m_wkVec1 = kTrs.position;
		m_wkVec1.y += 1.0f;
		m_wkVec2 = Vector3.zero;
		m_wkVec2.y = -1.0f;
		
		m_kRay = new Ray(m_wkVec1, m_wkVec2);
		if(GInput.sCalRayCast(ref m_kRay, 100.0f, ref m_kHit)
			&& null != m_kHit.transform)
		{
			// Only the height changes, and x and z are kept. Without a hit the position stays as
			// it was.
			m_wkVec1.y = m_kHit.point.y;
			kTrs.position = m_wkVec1;
		}
	}
};
