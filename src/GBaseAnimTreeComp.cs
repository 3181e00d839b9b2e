using UnityEngine;

/*
	Base Anim Tree Clss
*/

public class GBaseAnimTreeComp : MonoBehaviour
{
	//-----------------------------------------------------------------------
	// 애니메이션 트리 스켈레톤.
	public GameObject	m_kSkeletone;
    // 루트 원점이 달라졌다.
	public GameObject	m_kRootMotionSkeletone;

    
	// 애니메이션 트리.	
	public GAnimTreeSystem m_kAnimTree;
	
	/*============================================== 노드 설정 부분 ==============================================*/

	// 기본-무기 교체-애님타입별
	public GAnimNodeBlendPerBone m_kCtrlDivBone;

	// 기본-다중준비
	public GAnimNodeBlendList m_kSelActiveZoneNode;

	// [인 마을 모드] ==============================================================

	// 기본-캐릭터-상태
	public GAnimNodeBlendList m_kInTownCharStatusNode;

	// 런
	public GAnimNodeBlendDirectional m_kInTownRunDirNode;
	
	// [배틀모드] ==================================================================
	
	// [배틀모드]캐릭터-상태
	public GAnimNodeBlendList m_kInBattleCharStatusNode;
	
	// 워크
	public GAnimNodeBlendDirectional m_kInBattleWalkDirNode;
		
	// 런
	public GAnimNodeBlendDirectional m_kInBattleRunDirNode;

	// 컨트롤 상체 루트
	public GAnimNodeBlendList m_CtrlUpperMotionNode;
	
	// 스킬 루트
	public GAnimNodeBlendList m_SkillListNode;
	
	// 무기 선택 루트
	public GAnimNodeBlendList m_WeaponSelecteListNode;
	/// <summary>
	/// Per-weapon animation state entries.
	/// </summary>
	public GAnimWeaponStatus[] m_akWeaponStatus;

	
	//----> [배틀모드] - 공격 모드..
	//#AI - 아군 공격
	public GAnimNodeBlendList m_kInBattleAttackModeNode;
	public GAnimNodeBlendList m_InBattleRandShortAttackNode;
	public GAnimNodeBlendList m_InBattleRandLongAttackNode;
	
	
	//-----------------------------------------------------------------------
	public virtual bool vCreateAnimTreeSystem()
	{
		// Base version builds nothing; subclasses build the tree and return whether it succeeded.
		return true;
	}

	/// <summary>
	/// Releases the tree once and clears the skeleton links; OnDestroy also calls it.
	/// </summary>
	public virtual void vReleaseAnimTreeSystem()
	{
		m_kSkeletone			= null;
		m_kRootMotionSkeletone	= null;

		if (m_kAnimTree != null)
		{
			m_kAnimTree.Release();
			m_kAnimTree = null;
		}

	}
	
	void OnDestroy()
	{
		vReleaseAnimTreeSystem();
	}
}
