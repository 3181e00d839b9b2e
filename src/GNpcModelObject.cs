using UnityEngine;


/// <summary>
/// NPC or monster model; it changes only the type tag and adds NPC settings over
/// GPlayerModelObject.
/// </summary>
public class GNpcModelObject : GPlayerModelObject
{
	//---- Npc 행동.--------------------------------//
	public GProcessAi.eAttackType m_eAttackType;


	//---- NPC 몬스터 또는 NPC Player( 마을 ).-------//
	public bool m_bMonster						= true;

	// 길찾기용.
	public GCrowdSystem.stUseCrowdNode m_kUseCrowNode = new GCrowdSystem.stUseCrowdNode();

	// test point move..
	public Vector3 m_kTargetPos					= Vector3.zero;


	// 감지 거리.
	public float m_fDetectionRange				= 0.0f;




	public GNpcModelObject():base()
	{
		// Runs after the base constructor, so it replaces the tag set there; this routes the
		// object to the NPC table.
		m_eRTT = eObjRtt.Obj_Rtt_Npc;
	}



	public void SetAttackType( GProcessAi.eAttackType eCheckAtt )
	{
		m_eAttackType = eCheckAtt;
	}


	/// <summary>
	/// 모델의 공격형 타입 확인. (  근접, 원거리 )
	/// </summary>
	public bool CheckAttackType( GProcessAi.eAttackType eCheckAtt )
	{
		return ( m_eAttackType == eCheckAtt );
	}


	public void SetAI( GProcessAi.eProcessAI eAi )
	{
		// m_eProceAi is declared on the base class.
		m_eProceAi = eAi;
	}


	/// <summary>
	/// 캐릭터 생성함수.
	/// </summary>
	public override void vCreate()
	{
		base.vCreate();
	}


	public override void vRelease()
	{
		base.vRelease();
	}


	/// <summary>
	/// 업데이트
	/// </summary>
	public override void vUpdate()
	{
		base.vUpdate();
	}


	/// <summary>
	/// LateUpdate
	/// </summary>
	public override void vLateUpdate()
	{
		base.vLateUpdate();
	}
}
