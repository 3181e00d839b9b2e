/*
 * Keeps the live model objects in two Hashtables keyed by user key, one for Player and Mine
 * objects and one for Npc objects, and handles their scene GameObjects. Create must run before
 * inserts or lookups because it builds both tables; Release destroys every entry's GameObject and
 * releases the models. InsertPlayerObject stores and creates objects, GetObject and DeleteObject
 * find them by type and key, and SetupModelData links a model to a loaded or given GameObject and
 * places it. m_kwModel and m_kwTempList are scratch fields overwritten by each call that uses
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 객체 관리 클래스.
/// </summary>
public class GBaseObjectManager
{
	const int eMaxObject	= 50;			// 최대 Object 개수.
	protected GPlayerModelObject m_kwModel	= null;

	private bool m_IsCreate					= false;
	/// <summary>
	/// Holds both Player and Mine entries; keys are user keys, values are GPlayerModelObject.
	/// </summary>
	protected Hashtable m_kPlayerList		= null;
	protected Hashtable m_kNpcList			= null;
	protected Hashtable m_kwTempList		= null;

	// 임시 저장 스트링.
	protected string m_strPath				= string.Empty;



	// ---------------------------------------------------------------------//
	// 객체 초기화 & 해제.
	// ---------------------------------------------------------------------//
	/// <summary>
	/// 내부 변수 초기화
	/// </summary>
	protected void Create()
	{
		m_kPlayerList	= new Hashtable();
		m_kNpcList		= new Hashtable();

		m_IsCreate = true;
	}


	/// <summary>
	/// 내부 변수 해제.
	/// </summary>
	protected void Release()
	{
		// True for both, so Mine entries and every scene GameObject in both tables are removed.
		DeleteAllPlayerList( true );
		DeleteAllNPCList( true );

		m_IsCreate = false;
	}


	// ---------------------------------------------------------------------//
	// 내부 제어.
	// ---------------------------------------------------------------------//
	/// <summary>
	/// 생성가능 여부 획득.
	/// </summary>
	bool IsCreate
	{
		get
		{
			return m_IsCreate;
		}
	}



	// ---------------------------------------------------------------------//
	// 외부 제어.
	// ---------------------------------------------------------------------//
	// Player 리스트에 추가.
	public bool InsertPlayerObject( ref GPlayerModelObject kNewObj, int iUserKey, GBaseModelObject.eObjRtt eRttType )
	{
		// Player and Mine share one table, so a Mine and a Player under the same key collide.
		switch( eRttType )
		{
		case GBaseModelObject.eObjRtt.Obj_Rtt_Player:
		case GBaseModelObject.eObjRtt.Obj_Rtt_Mine:
			m_kwTempList	= m_kPlayerList;
			break;

		case GBaseModelObject.eObjRtt.Obj_Rtt_Npc:
			m_kwTempList	= m_kNpcList;
			break;

		default:
			m_kwTempList	= null;
			break;
		}

		// Base objects, or lists not yet created, give no list, so nothing is inserted.
		if (m_kwTempList == null)
		{
			return false;
		}


		//---- Player 리스트에 추가.
		if (m_kwTempList.ContainsKey( iUserKey ))
		{
			return true;
		}

		// The key is written onto the object so DeleteObject can find its entry later.
		kNewObj.iUserKey	= iUserKey;
		if (kNewObj.IsCreate == false)
		{
			kNewObj.vCreate();
		}
		m_kwTempList[ iUserKey ]	= kNewObj;

		return true;
	}


	/// <summary>
	/// 플레이어 리스트를 모두 삭제한다.
	/// </summary>
	public void DeleteAllPlayerList( bool IsDelMine )
	{
		// Mine entries skipped here are put back after the table is cleared, so they stay managed.
		Hashtable kMineList		= new Hashtable();
		// Entries cannot be removed while the foreach runs over the table, so kept Mine entries go
		// to a side table and the whole table is cleared afterwards.
		foreach( DictionaryEntry kPair in m_kPlayerList )
		{
			m_kwModel				= ( GPlayerModelObject )kPair.Value;

			if (IsDelMine == false && m_kwModel.CheckClassType( GBaseModelObject.eObjRtt.Obj_Rtt_Mine ))
			{
				kMineList[ kPair.Key ]	= m_kwModel;
				continue;
			}

			// Objects without a Transform are only released; otherwise the GameObject is destroyed
			// before vRelease.
			if (m_kwModel.kTransform != null)
			{
				MonoBehaviour.Destroy( m_kwModel.kTransform.gameObject );
			}

			m_kwModel.vRelease();
		}

		m_kPlayerList.Clear();
		foreach( DictionaryEntry kPair in kMineList )	m_kPlayerList[ kPair.Key ]	= kPair.Value;
	}


	/// <summary>
	/// Npc 리스트 해제.
	/// </summary>
	public void DeleteAllNPCList( bool bDelModelData )
	{
		foreach( DictionaryEntry kPair in m_kNpcList )
		{
			m_kwModel				= ( GPlayerModelObject )kPair.Value;
			// With bDelModelData false the models are released and dropped from the table, but
			// their GameObjects stay in the scene.
			if ( bDelModelData && m_kwModel.kTransform != null)
			{
				MonoBehaviour.Destroy( m_kwModel.kTransform.gameObject );
			}
			m_kwModel.vRelease();
		}
		
		m_kNpcList.Clear();
	}


	/// <summary>
	/// 리소스 파일 로딩.
	/// </summary>
	public bool SetupModelData( GPlayerModelObject kModelObj, Vector3 kPos, Quaternion kRot, Vector3 kScale, string strPath, string strModelName )
	{
		// The combined path is kept in m_strPath; the loader itself receives path and name
		// separately.
		m_strPath	= strPath + strModelName;

		GameObject kGameObject = GResourceManager.ms_Inst.CreateObject( strPath, strModelName );
		if (kGameObject == null)
		{
			return false;
		}

		kModelObj.SetupObject( kGameObject.transform );
		if (kModelObj.kTransform == null)
		{
			return false;
		}

		// The local transform is reset before the given position, rotation and scale are applied,
		// so those three values are what the object ends with.
		GObjectTransform.sReSetLocalTransform( kGameObject.transform );

		GObjectTransform.ms_Inst.SetPosition( kModelObj, kPos );
		GObjectTransform.ms_Inst.SetRotation( kModelObj, kRot );
		GObjectTransform.ms_Inst.SetScale( kModelObj, kScale );

		// GetComponent gives null when the object has no CharacterController, and that null is
		// stored.
		kModelObj.m_kCharCtrller	= kGameObject.GetComponent< CharacterController >();

		return true;
	}



	public bool SetupModelData( GPlayerModelObject kModelObj, GameObject kGameObj, Vector3 kPos, Quaternion kRot, Vector3 kScale )
	{
		if (kGameObj == null)
		{
			return false;
		}

		kModelObj.SetupObject( kGameObj.transform );
		if (kModelObj.kTransform == null)
		{
			return false;
		}

		GObjectTransform.sReSetLocalTransform( kGameObj.transform );

		GObjectTransform.ms_Inst.SetPosition( kModelObj, kPos );
		GObjectTransform.ms_Inst.SetRotation( kModelObj, kRot );
		GObjectTransform.ms_Inst.SetScale( kModelObj, kScale );

		kModelObj.m_kCharCtrller	= kGameObj.GetComponent< CharacterController >();
		return true;
	}


	/// <summary>
	/// Destroys only the scene object and clears the link; the model stays in its table and is not
	/// released.
	/// </summary>
	public void DeleteModelData( GPlayerModelObject kModelObj )
	{
		if (kModelObj.kTransform == null)
		{
			return;
		}

		MonoBehaviour.DestroyObject( kModelObj.kTransform.gameObject );
		kModelObj.kTransform = null;
	}



	//////////////////////////////////////////////////////////////////////////
	#region _StlHashtable
	/// <summary>
	/// 객체 포인터 반환.
	/// </summary>
	public GPlayerModelObject GetObject( int uiKey, GBaseModelObject.eObjRtt eRttType )
	{
		// An unknown key gives null from the Hashtable; a Base type has no list and gives null.
		switch( eRttType )
		{
		case GBaseModelObject.eObjRtt.Obj_Rtt_Player:
		case GBaseModelObject.eObjRtt.Obj_Rtt_Mine:
			m_kwModel	= ( GPlayerModelObject )m_kPlayerList[ uiKey ];
			break;

		case GBaseModelObject.eObjRtt.Obj_Rtt_Npc:
			m_kwModel	= ( GPlayerModelObject )m_kNpcList[ uiKey ];
			break;

		default:
			m_kwModel	= null;
			break;
		}


		if (m_kwModel == null)
		{
			return null;
		}


		return m_kwModel;
	}


	/// <summary>
	/// 객체 포인터 해제.
	/// </summary>
	public void DeleteObject( GPlayerModelObject kModelObj )
	{
		m_kwModel	= null;

		switch( kModelObj.eRTT )
		{
		case GBaseModelObject.eObjRtt.Obj_Rtt_Player:	m_kwModel	= ( GPlayerModelObject )m_kPlayerList[ kModelObj.iUserKey ];	break;
		case GBaseModelObject.eObjRtt.Obj_Rtt_Npc:		m_kwModel	= ( GPlayerModelObject )m_kNpcList[ kModelObj.iUserKey ];		break;
		}

		// The object is released and removed under its own iUserKey only when that key maps to an
		// entry.
		if (m_kwModel != null)
		{
			m_kwModel.vRelease();
			if (kModelObj.eRTT == GBaseModelObject.eObjRtt.Obj_Rtt_Player)
			{
				m_kPlayerList.Remove( kModelObj.iUserKey );
			}
			else
			{
				m_kNpcList.Remove( kModelObj.iUserKey );
			}
			m_kwModel	= null;
		}
	}

	#endregion

	
	/// <summary>
	/// 무기 이펙트 정보 등록.
	/// </summary>
	public bool SetWeaponItemEffect( GPlayerModelObject kModelObj, ref GWeapon.stWeaponDataStr kWPData )
	{
		// Without weapon data the call logs with the current time and returns false before any
		// effect data is built.
		if ( kWPData.m_kWeaponDataComp == null )
		{
			Debug.Log( "------> Error::Empty Weapon Effect!!" + Time.time );
			return false;
		}

		GWeapon.stWeaponDataStr.sCreateBulletEffectData( ref kWPData, kWPData.m_kWeaponDataComp.m_kBulletEffect );
		// One blast entry is built per element of m_akBlastEffect, indexed by its position; an
		// empty array builds only the bullet effect.
		for (ushort us = 0; us < kWPData.m_kWeaponDataComp.m_akBlastEffect.Length; ++us)
		{
			GWeapon.stWeaponDataStr.sCreateBlastEffectData( ref kWPData, us, kWPData.m_kWeaponDataComp.m_akBlastEffect[ us ] );
		}

		// Create Effect..
		return true;
	}


	public void SetGameObjectParent( Transform kTarget, Transform kParent, bool IsInitTrs )
	{
		// Assigning parent keeps the world pose; with IsInitTrs the local transform is then reset
		// through sReSetLocalTransform.
		kTarget.parent	= kParent;

		if (IsInitTrs)
		{
			GObjectTransform.sReSetLocalTransform( kTarget );
		}
	}
}
