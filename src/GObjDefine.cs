using UnityEngine;


/// <summary>
/// 게임 오브젝트 상태 및 객체 활성 지역 정의.
/// </summary>
public class GObjDefine
{
	//////////////////////////////////////////////////////////////////////////
	// 활성 지역 구분.
	public enum eActiveZone
	{
		eAZ_None = 0,
		eAZ_Town,
		eAZ_Battle,
	};


	//////////////////////////////////////////////////////////////////////////
	// 객체 상태 값.
	public enum eCharStatus
	{
		/// <summary>
		/// None is the state before vResetData, which sets Idle; IsDie checks only for Die.
		/// </summary>
		eCS_None = 0,
		eCS_Idle,
		eCS_Walk,
		eCS_Run,
		eCS_Jump,
		eCS_Roll,
		eCS_LongAttack,
		eCS_ShortAttack,
		eCS_UseSkill,
		eCS_Die,
		eCS_Stop,
		eCS_Damage,
	};
}
