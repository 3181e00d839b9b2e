/*
 * Chooses an enemy model's next AI step from its target, its attack type and what lies in front of
 * it. sProcEnemyAttackDecision writes the chosen step into the player's m_eProceAi and also
 * returns it. For short-range types it first calls sCheckObstruction, which casts a forward ray
 * and sorts the first hit. The static ray and hit are shared scratch values that each call
 * overwrites.
 */
using System;
using UnityEngine;

public class GProcessAi
{
	public enum eProcessAI
	{
		eAI_None = 0,
		eAI_EnemyExp,				// 적 생성 처리
		eAI_RouteMove,				// 장애물로 인한 Route 변경
		eAI_AttackDecision,			// 공격 결정
		eAI_LongAttack,		  		// 장
		eAI_ShortAttack,		  	// 단
		eAI_Trace,					// 추격
		eAI_PosFixed,				// 회전
		eAI_Return,					// 귀환
		eAI_IDLE,
		eAI_Die
	};
	
	public enum eAttackType
	{
		eAtt_None = 0,
		eAtt_Short = 1,
		eAtt_Long = 2,
		eAtt_Short_Long = 3,
	};
	
	public static RaycastHit ms_wkHit;
	public static Ray ms_wkRay;

	//--------------------------------------------------------------------------------
	public static int sCheckObstruction(GPlayerModelObject kPlayer, string strTag, int iBuildingLayer)
	{
		// Ray starts at the controller's centre and casts 100 units forward; without a controller it
		// starts at the position and the radius is 1, as in the decision below.
		float fRadius = (kPlayer.m_kCharCtrller != null) ? kPlayer.m_kCharCtrller.radius : 1.0f;
		ms_wkRay.origin = kPlayer.kTransform.position + ((kPlayer.m_kCharCtrller != null) ? kPlayer.m_kCharCtrller.center : Vector3.zero);
		ms_wkRay.direction = kPlayer.kTransform.forward;
		if (GInput.sCalRayCast (ref ms_wkRay, 100.0f, ref ms_wkHit))
		{
			if (ms_wkHit.collider != null)
			{
				if (string.Equals(ms_wkHit.collider.tag, strTag) == true)
				{
					// Result 1 means a collider with the given tag lies within two radii.
					if (ms_wkHit.distance <= fRadius * 2)
					{
						return 1;
					}
				}

				// This test runs after the tag test, so a tagged object too far away for result 1
				// can still give result 2 if it is on the given layer and within radius times
				// m_fFrontCheckDis.
				if (ms_wkHit.transform.gameObject.layer == iBuildingLayer)
				{
					if (ms_wkHit.distance <= fRadius * kPlayer.m_fFrontCheckDis)
					{
						return 2;
					}
				}
			}
		}
		
		// Returns 0 when nothing is hit or when the hit meets neither distance rule.
		return 0;
	}

	public static eProcessAI
	sProcEnemyAttackDecision(GPlayerModelObject kPlayer, eAttackType eAttType)
	{
		// With no target the step is always IDLE, whatever the attack type.
		if (kPlayer.m_kTargetObj == null)
		{
			kPlayer.m_eProceAi = eProcessAI.eAI_IDLE;
			return kPlayer.m_eProceAi;
		}

		switch (eAttType)
		{
		// Long attackers skip both the obstruction check and the range check.
		case eAttackType.eAtt_Long :
		{
			kPlayer.m_eProceAi = eProcessAI.eAI_LongAttack;
		} break;
		case eAttackType.eAtt_Short :
		case eAttackType.eAtt_Short_Long :
		{
			int iCheckObs = sCheckObstruction (kPlayer, "Monster", 8);
			if (iCheckObs == 1)
			{
				kPlayer.m_eProceAi = eProcessAI.eAI_PosFixed;
				return kPlayer.m_eProceAi;
			}
			else if (iCheckObs == 2)
			{
				kPlayer.m_eProceAi = eProcessAI.eAI_RouteMove;
				return kPlayer.m_eProceAi;
			}

			// Squared distances avoid a square root; the reach is both radii plus
			// m_fShortAttackDis, then squared. Example: radii of 0.5 and 0.5 with an attack
			// distance of 1 give a reach of 2, squared to 4; a target 1.8 away gives 3.24, so the
			// step is a short attack.
			float fDis = (kPlayer.kTransform.position - kPlayer.m_kTargetObj.transform.position).sqrMagnitude;
			float fPlayerRadius = 0.0f, fMyRadius = 1.0F, fEnRadius = 1.0f;

			if (kPlayer.m_kCharCtrller != null)
				fMyRadius = kPlayer.m_kCharCtrller.radius;

			if (kPlayer.m_kTargetClass != null && kPlayer.m_kTargetClass.m_kCharCtrller != null)
				fEnRadius = kPlayer.m_kTargetClass.m_kCharCtrller.radius;

			fPlayerRadius = fMyRadius + kPlayer.m_fShortAttackDis + fEnRadius;
			fPlayerRadius *= fPlayerRadius;

			if (fDis <= fPlayerRadius)
			{
				kPlayer.m_eProceAi = eProcessAI.eAI_ShortAttack;
			}
			else
			{
				// When the target is out of reach, a short-long attacker switches to its long
				// attack and a pure short attacker chases.
				switch (eAttType)
				{
				case eAttackType.eAtt_Long :
				case eAttackType.eAtt_Short_Long :
				{
					kPlayer.m_eProceAi = eProcessAI.eAI_LongAttack;
				} break;
				case eAttackType.eAtt_Short :
				{
					kPlayer.m_eProceAi = eProcessAI.eAI_Trace;
				} break;
				}
			}
			
		} break;
		}

		// For eAtt_None the step is left as it was and returned unchanged.
		return kPlayer.m_eProceAi;
	}
}
