/*
 * Holds weapon enums, effect-pool sizes and a per-weapon data struct whose static helpers all work
 * on it by ref. Call sCreate first to allocate the pools, then fill them with
 * sCreateBulletEffectData and sCreateBlastEffectData. sGetBulletEffect hands out pooled instances
 * by slot. sRelease destroys the clones and the weapon object through sDeleteWeaponData, then
 * resets the fields. sEquipmentBullet moves rounds from m_iCurMagazineCount into
 * m_iCurBulletCount.
 */
using UnityEngine;
using System;

public delegate bool callbackShotEvent( GEffectManager.GUseEffectNode kUseEffectNode, ref GEffectManager.stEvtAction kEvtAct );

public class GWeapon
{
	public enum eBullet_Action_Type
	{
		eBAT_None,
		eBAT_Blasting,
		eBAT_Smoke,
		eBAT_hit
	}

	public enum eWeaponParts
	{
		eWPPart_None = -1,
		eWPPart_Main,
		eWPPart_Sub,
		eWPPart_Etc
	}

	public enum eWeapon_Type
	{
		eWPT_None,
		eWPT_Shot,
		eWPT_Throw,
		eWPT_Sword
	}

	public enum eWeapon_kind
	{
		eWPK_Ak,
		eWPK_Grenade,
        eWPK_Smoke,
	}

	/// <summary>
	/// sCheckWeaponReloadStatus compares these values by range, so the three reload states must
	/// stay contiguous and in this order.
	/// </summary>
	public enum eWpFireSeq
	{
		eWF_None,
		eWF_FireReady,
		eWF_Firing,
		eWF_StopFire,
		eWF_ReloadReady,
		eWF_Reload,
		eWF_StopReload,
	}

	public const int eEffType_Bullet = 1;
	public const int eEffType_Blast = 2;
	/// <summary>
	/// Pool sizes: 25 bullet instances, and 15 blast sets of 25 instances each.
	/// </summary>
	public const int eEff_Max_BulletCnt = 25;
	public const int eEff_Max_BlastType = 15;
	public const int eEff_Max_BlastCnt = 25;

	/// <summary>
	/// This is true only for eWF_ReloadReady, eWF_Reload and eWF_StopReload, because it relies on
	/// their declaration order.
	/// </summary>
	public static bool sCheckWeaponReloadStatus( eWpFireSeq eFireSeq )
	{
		return ( eFireSeq >= eWpFireSeq.eWF_ReloadReady && eFireSeq <= eWpFireSeq.eWF_StopReload ) ? true : false;
	}

	//Weapon
	public struct stWeaponDataStr
	{
		private bool m_bCreate;
		public int m_iID;
		public GameObject m_kWeapone;
		
		public eWeapon_Type m_eWpType;
		public eWeapon_kind m_eWpKind;
		public eBullet_Action_Type m_eBulletActType;

		public GameObject[] m_akEffectBullet;
		public GameObject[,] m_akEffectBlast;
		public float[] m_akBlastEffTime;
		public float m_fDamageRate;

		public int m_iMagazineCount;
		public int m_iCurMagazineCount;
		public int m_iEquipBulletCount;
		public int m_iCurBulletCount;

		public float m_fBulletSpeed;
		public float m_fTagertDis;

		public GameObject m_kAimObject;

		public GWeaponDataSetComp m_kWeaponDataComp;

		

		/// <summary>
		/// Leaves the damage rate, bullet speed and all magazine and bullet counts untouched.
		/// </summary>
		public static void sInitialization( ref stWeaponDataStr kWData )
		{
			kWData.m_bCreate = false;
			kWData.m_iID = 0;
			kWData.m_eWpType = eWeapon_Type.eWPT_Shot;
			kWData.m_eWpKind = eWeapon_kind.eWPK_Ak;
			kWData.m_eBulletActType = eBullet_Action_Type.eBAT_hit;
			kWData.m_kWeapone = null;
			kWData.m_akEffectBullet = null;
			kWData.m_akEffectBlast = null;
			kWData.m_akBlastEffTime = null;
			kWData.m_fTagertDis = 5.0f;
			kWData.m_kAimObject = null;
			kWData.m_kWeaponDataComp = null;
		}

		public static void sCreate( ref stWeaponDataStr kWData )
		{
			// A repeat call is ignored, so pools that already exist are never reallocated.
			if( true == kWData.m_bCreate ) return;

			sInitialization( ref kWData );

			kWData.m_akEffectBullet = new GameObject[ eEff_Max_BulletCnt ];
			kWData.m_akEffectBlast	= new GameObject[ eEff_Max_BlastType,eEff_Max_BlastCnt ];
			kWData.m_akBlastEffTime	= new float[ eEff_Max_BlastType ];
			kWData.m_fDamageRate = 0.0f;

			// m_iCurMagazineCount and m_iCurBulletCount are not reset here.
			kWData.m_iMagazineCount = 0;
			kWData.m_iEquipBulletCount = 0;

			kWData.m_bCreate = true;
		}
		
		public static void sRelease( ref stWeaponDataStr kWData )
		{
			if( false == kWData.m_bCreate ) return;

			// This has to run before the arrays are nulled, because it indexes them to destroy
			// each clone.
			sDeleteWeaponData( ref kWData );

			kWData.m_akEffectBullet = null;
			kWData.m_akEffectBlast  = null;
			kWData.m_akBlastEffTime = null;

			sInitialization( ref kWData );
		}
		
		public static void sCreateBulletEffectData( ref stWeaponDataStr kWData, GameObject kBullet  )
		{
			if( true == kWData.m_bCreate && null != kBullet )
			{
				for( int ii = 0; ii < eEff_Max_BulletCnt; ii++ )
				{
					// Each clone starts inactive and survives scene loads, so only
					// sDeleteWeaponData removes it.
					kWData.m_akEffectBullet[ ii ] = UnityEngine.Object.Instantiate( kBullet ) as GameObject;
					kWData.m_akEffectBullet[ ii ].SetActive( false );
					
					UnityEngine.Object.DontDestroyOnLoad( kWData.m_akEffectBullet[ ii ] );
				}
			}
			else
			{
				Debug.Log( "<GWeapon>::Bullet 실패" );
			}
		}
		
		public static void sCreateBlastEffectData( ref stWeaponDataStr kWData, ushort usEffset, GameObject kBlast  )
		{
			if( true == kWData.m_bCreate && null != kBlast )
			{
				for( int ii = 0; ii < eEff_Max_BlastCnt; ii++ )
				{
					// usEffset selects a blast set and must be below eEff_Max_BlastType (15).
					kWData.m_akEffectBlast[ usEffset, ii] = UnityEngine.Object.Instantiate( kBlast ) as GameObject;
					kWData.m_akEffectBlast[ usEffset,ii].SetActive( false );
					
					UnityEngine.Object.DontDestroyOnLoad( kWData.m_akEffectBlast[ usEffset,ii ] );
				}
				
				// Stores the set's active time from GEffectManager, which sGetBlastEffectTime
				// later returns.
				kWData.m_akBlastEffTime[ usEffset ] = GEffectManager.ms_Inst.CalEffectActiveTime( kBlast );
			}
			else
			{
				Debug.Log( "<GWeapon>::Blast 실패" );
			}  
		}
		
		public static void sDeleteWeaponData( ref stWeaponDataStr kWData )
		{
			if( false == kWData.m_bCreate ) return;
			
			for( int ii = 0; ii < eEff_Max_BulletCnt; ii++ )
			{
				UnityEngine.Object.DestroyObject( kWData.m_akEffectBullet[ ii ] );

				kWData.m_akEffectBullet[ ii ] = null;
			}

			for( int ii = 0; ii < eEff_Max_BlastType; ii++ )
			{
				for( int jj = 0; jj < eEff_Max_BlastCnt; jj++ )
				{
					UnityEngine.Object.DestroyObject( kWData.m_akEffectBlast[ ii,jj ] );
					
					kWData.m_akEffectBlast[ ii,jj ] = null;
				}
			}
			
			// The weapon object is destroyed along with the pooled effects.
			UnityEngine.Object.DestroyObject( kWData.m_kWeapone );
			
			kWData.m_kWeapone  = null;
		}
	
		/// <summary>
		/// Type 1 reads m_akEffectBullet[iKey] and ignores iEffSet. Type 2 reads
		/// m_akEffectBlast[iEffSet, iKey]. Any other type returns null. iKey must be 0 to 24.
		/// </summary>
		public static GameObject sGetBulletEffect( ref stWeaponDataStr kWData, int iEffType, int iEffSet, int iKey )
		{
			switch( iEffType )
			{
			case eEffType_Bullet:
				return kWData.m_akEffectBullet[ iKey ];	
				
			case eEffType_Blast:
				return kWData.m_akEffectBlast[ iEffSet, iKey ];	
				
			default:
				break;
			}
			return null;
		}
		
		public static float sGetBlastEffectTime( ref stWeaponDataStr kWData, int iEffSet )
		{
			return kWData.m_akBlastEffTime[ iEffSet ];
		}



		public static bool sEquipmentBullet( ref stWeaponDataStr kWData )
		{
			// Returns false and changes nothing when m_iCurMagazineCount is zero or negative.
			if( kWData.m_iCurMagazineCount <= 0 )	return false;

			// Example with 30 equipped and 12 current: need is 18. With 10 in the magazine, the
			// result is -8, so current becomes 22 and the magazine 0. With 50, the magazine
			// becomes 32 and current becomes 30.
			int iNeedBulletCount = kWData.m_iEquipBulletCount - kWData.m_iCurBulletCount;
			int iCalBulletCount = kWData.m_iCurMagazineCount - iNeedBulletCount;

			if( iCalBulletCount <= 0 )
			{
				kWData.m_iCurBulletCount	+= kWData.m_iCurMagazineCount;
				kWData.m_iCurMagazineCount = 0;
			}
			else
			{
				kWData.m_iCurMagazineCount = iCalBulletCount;
				kWData.m_iCurBulletCount	+= iNeedBulletCount;
			}
			
			return true;
		}
	}
}
