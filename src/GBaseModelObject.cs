/*
 * Holds the shared state of one scene character: a type tag, active zone, status, a link to its
 * Transform with a copy of its local pose, an AI state machine, an effect update node and a
 * current target. SetupObject ties it to a Transform, vCreate builds the state machine and effect
 * node and marks it created, vLateUpdate advances animation tree, AI and effects each frame, and
 * vRelease tears these down again. vLateUpdate, vResetData and ChangeAiState use the objects built
 * in vCreate, so vCreate must run first. Subclasses override the virtual hooks and set the type
 * tag in their constructors.
 */
using UnityEngine;


/// <summary>
/// 객체 관리 클래스.
/// </summary>
public class GBaseModelObject
{
	// ---------------------------------------------------------------------//
	// 외부 변수.
	// ---------------------------------------------------------------------//
	public enum eObjRtt
	{
		Obj_Rtt_Base = 0,
		Obj_Rtt_Player,
		Obj_Rtt_Npc,
		Obj_Rtt_Mine,
	};

	public enum eShapeType
	{
		eSt_Human		= 0,
		eSt_Spider,
		eSt_Fourfeet,
	}

	/// <summary>
	/// Type tag read by eRTT and CheckClassType; the base constructors set Base and subclasses
	/// overwrite it, as GNpcModelObject does with Npc.
	/// </summary>
	protected eObjRtt m_eRTT = eObjRtt.Obj_Rtt_Base;
	
	public eShapeType m_eShapeType			= eShapeType.eSt_Human;
	protected GObjDefine.eActiveZone m_eActiveZone	= GObjDefine.eActiveZone.eAZ_None;

	protected bool m_IsCreate				= false;
	protected GObjDefine.eCharStatus m_eCharStatus	= GObjDefine.eCharStatus.eCS_None;
	protected Transform m_kTransform		= null;
	/// <summary>
	/// Stays -1 until a key is assigned; GBaseObjectManager.InsertPlayerObject sets it to the key
	/// the object is stored under.
	/// </summary>
	protected int		m_iUserKey			= -1;
	public string m_strName					= string.Empty; 
	public bool m_IsVisible					= true;

	public GObjectTransform.eEMoveDir m_eMoveDir;
	public GObjectTransform.eRealMoveDir m_eRealMoveDir	= GObjectTransform.eRealMoveDir.eRMD_None;
	public GObjectTransform.stTransform m_kLocalTransform;
	public GObjectTransform.stMoving m_kMoving;
	public GObjectTransform.stRotate m_kRotate;

	public CharacterController m_kCharCtrller	= null;
	public GStateMachineAI m_kAiStateAi			= null;
	public GBaseAnimTreeComp m_kAnimTreeComp	= null;

	public GEffectManager.GEffectUpdateListNode m_kUpdateEffListNode = null;

	// Weapon 상태
	public bool m_bFire			= false;
	// 이동중
	public bool m_bMovePress	= false;


	//---- 타겟 정보.---------------------------------------//
	// Enemy, Player, Mine
	public GBaseModelObject m_kTargetClass = null;


	//---- 타겟 정보.---------------------------------------//
	// Enemy, Player, Mine GameObject
	public GameObject m_kTargetObj = null;
	
	
	// 정보 출력 높이
	public float m_fInfoHeight			= 0.0f;


	//////////////////////////////////////////////////////////////////////////
	// 근접 무기 거리.
	public float m_fShortAttackDis		= 1.0f;


	//////////////////////////////////////////////////////////////////////////
	public GBaseModelObject()
	{
		m_eRTT = eObjRtt.Obj_Rtt_Base;
	}


	/// <summary>
	/// 생성자.
	/// </summary>
	public GBaseModelObject( ref Transform kTrs )
	{
		m_eRTT		= eObjRtt.Obj_Rtt_Base;
		// The result of SetupObject is dropped, so a null Transform leaves m_kTransform null and
		// the local pose at its defaults.
		SetupObject( kTrs );
	}


	// ---------------------------------------------------------------------//
	// 내부 메소드.
	// ---------------------------------------------------------------------//
	public static Vector3 m_kCamPos	= Vector3.zero;


	#region _Property
	/// <summary>
	/// RTTI - typeid
	/// </summary>
	public eObjRtt eRTT
	{
		get
		{
			return m_eRTT;
		}
	}

	public GObjDefine.eActiveZone eActiveZone
	{
		get
		{
			return m_eActiveZone;
		}
	}

	/// <summary>
	/// 생성되었는가?
	/// </summary>
	public bool IsCreate
	{
		get
		{
			return m_IsCreate;
		}
	}

	public int iUserKey
	{
		get
		{
			return m_iUserKey;
		}
		set
		{
			m_iUserKey = value;
		}
	}

	public GObjDefine.eCharStatus eCharStatus
	{
		get
		{
			return m_eCharStatus;
		}
		set
		{
			m_eCharStatus = value;
		}
	}

	public Transform kTransform
	{
		get
		{
			return m_kTransform;
		}
		set
		{
			m_kTransform = value;
		}
	}

	#endregion


	//////////////////////////////////////////////////////////////////////////
	// 객체 RTTI - typeid
	public bool CheckClassType( eObjRtt eRtt )
	{
		// Exact match on the tag, so a Mine object does not count as Player here.
		return ( eRtt == m_eRTT );
	}


	//////////////////////////////////////////////////////////////////////////
	// 활성지역 셋팅.
	public void SetActiveZone( GObjDefine.eActiveZone eAZ )
	{
		m_eActiveZone = eAZ;
	}


	//////////////////////////////////////////////////////////////////////////
	// 활성지역 데이타인지 확인.
	public bool CheckActiveZone( GObjDefine.eActiveZone eAZ )
	{
		return ( m_eActiveZone == eAZ );
	}


	//////////////////////////////////////////////////////////////////////////
	// 상태 확인
	public bool CheckCharStatus( GObjDefine.eCharStatus eS )
	{
		return ( m_eCharStatus == eS );
	}


	//////////////////////////////////////////////////////////////////////////
	// 현재 상태가 죽음입니까?
	public bool IsDie()
	{
		// Only eCS_Die counts; eCS_None or any other status gives false.
		if (m_eCharStatus == GObjDefine.eCharStatus.eCS_Die)
		{
			return true;
		}

		return false;
	}



	//////////////////////////////////////////////////////////////////////////
	// 초기화.
	public virtual void vCreate()
	{
		// The state machine gets this object through Create, so it must exist before anything
		// calls ChangeAiState or vLateUpdate.
		m_kAiStateAi	= new GStateMachineAI();
		m_kAiStateAi.Create( this );
		
		m_kUpdateEffListNode	= new GEffectManager.GEffectUpdateListNode();
		GEffectManager.GEffectUpdateListNode.sCreate( m_kUpdateEffListNode );

		m_kMoving.Initialization();
		m_kRotate.Initialization();
		m_kLocalTransform.Initialization();

		// Set last, after every part exists; GBaseObjectManager.InsertPlayerObject calls vCreate
		// only while this is false.
		m_IsCreate = true;
	}



	/// <summary>
	/// 릴리즈.
	/// </summary>
	public virtual void vRelease()
	{
		// Cleared first so IsCreate reports false during teardown; afterwards the state machine
		// and effect node are null, and vCreate has to run again before vLateUpdate.
		m_IsCreate = false;
		m_kAiStateAi.Release();
		m_kAiStateAi	= null;

		GEffectManager.GEffectUpdateListNode.sRelease( m_kUpdateEffListNode );
		m_kUpdateEffListNode	= null;

		// The name becomes null, not an empty string.
		m_strName = null;

		m_kTargetClass = null;
		m_kTargetObj = null;
	}


	/// <summary>
	/// 업데이트.
	/// </summary>
	public virtual void vUpdate()
	{
	}


	public virtual void vLateUpdate()
	{
		// 애니메이션 트리 실행.
		if ( m_kAnimTreeComp != null )
		{
			// Order each frame: animation tree, then AI, then effects through the GEffectManager
			// instance.
			m_kAnimTreeComp.m_kAnimTree.Update();
		}

		m_kAiStateAi.Update();

		// 이펙트 업데이트.
		GEffectManager.ms_Inst.UpdateEffect( m_kUpdateEffListNode );
	}



	public virtual void vResetData()
	{
		// Puts the status back to Idle, so IsDie turns false, and resets the effect node without
		// freeing it as vRelease does.
		m_eCharStatus = GObjDefine.eCharStatus.eCS_Idle;
		GEffectManager.GEffectUpdateListNode.sResetData( m_kUpdateEffListNode );
	}



	/// <summary>
	/// GBaseModelObject에 GameObject 포인터 연결
	/// </summary>
	public bool SetupObject( Transform kTrs )
	{
		// A null Transform returns false and changes nothing.
		if (kTrs == null)
		{
			return false;
		}

		m_kTransform				= kTrs;
		// The local position, rotation and scale are copied into m_kLocalTransform as they are at
		// the time of the call.
		m_kLocalTransform.kPosition	= kTrs.localPosition;
		m_kLocalTransform.kRotation = kTrs.localRotation;
		m_kLocalTransform.kScale	= kTrs.localScale;

		return true;
	}


	public virtual void vSetupAiState()
	{

	}

	/// <summary>
	/// OnGUI
	/// </summary>
	public virtual void vOnGUI()
	{
		
	}

	/// <summary>
	/// 타겟 설정.
	/// </summary>
	public void SetTargetObject( GameObject kTarget )
	{
		// The GameObject is stored first, so it changes even when no model class is found below.
		m_kTargetObj = kTarget;

		// Class 정보도 얻어 온다.
		GBasePlayerObjectComp kComp = kTarget.GetComponent( "GBasePlayerObjectComp" ) as GBasePlayerObjectComp;
		if (kComp == null)
		{
			Debug.Log( "GBaseModelObject::Error::NULL GBasePlayerObjectComp." );
			return;
		}

		m_kTargetClass	= kComp.m_kPlayerModelClass;
		if (m_kTargetClass == null)
		{
			Debug.Log( "GBaseModelObject::Error::NULL m_kPlayerModelClass." );
			return;
		}
	}


	/// <summary>
	/// 타겟 리셋.
	/// </summary>
	public void ClearTargetObject()
	{
		m_kTargetObj = null;
		m_kTargetClass = null;
	}


	/// <summary>
	/// 원하는 AI 상태로 바꾼다.
	/// </summary>
	public void ChangeAiState( string strName, string strState )
	{
		// Forwards to the state machine built in vCreate.
		m_kAiStateAi.GotoState( strName, strState );
	}


	//////////////////////////////////////////////////////////////////////////
	/// 개체 무기를 발사 한다.
	public virtual void vStartWeaponFire()
	{
		
	}


	/// <summary>
	/// 무기를 정지 시킨다.
	/// </summary>
	public virtual void vStopWeaponFire()
	{
		
	}



	//////////////////////////////////////////////////////////////////////////
	// 무기 재장전.
	public virtual void vWeaponReloading()
	{
		
	}
}
