/*
 * Tracks keys that are waiting on something, stamping each with Time.time when it is inserted, and
 * reports when a key has waited at least eLimitRecvTime seconds. vCreate must run before any other
 * member, because it allocates the dictionary that every lock method uses, and vRelease drops that
 * dictionary again. m_bCreate stops both from running twice. The owner calls vUpdate each frame
 * and assigns m_CallBackOverflowerTime to react to stale keys.
 */
using UnityEngine;
using System.Collections.Generic;

//========================================================
public class GBaseLockSystem<TKey>
{
	/// <summary>
	/// Seconds a key may stay locked before vUpdate reports it. The test is &gt;=, so a key
	/// inserted at Time.time 10.0 first triggers at 18.0.
	/// </summary>
	public const float eLimitRecvTime = 8.0f;//8초가 평균
	//========================================================
	private Dictionary<TKey, float> m_kLockList = null;
	/// <summary>
	/// Starts as an empty delegate, so vUpdate can invoke it without checking for null.
	/// </summary>
	public CallBackOverflowerTime m_CallBackOverflowerTime = delegate(){};
	private bool m_bCreate = false;

	//---------------------------------------------------------
	public GBaseLockSystem()
	{
	}

	//---------------------------------------------------------
	public virtual bool vCreate()
	{
		if( m_bCreate )	return	false;

		m_kLockList	= new Dictionary<TKey, float>();

		m_bCreate = true;
		return	true;
	}

	//---------------------------------------------------------
	public virtual void vRelease()
	{
		if( !m_bCreate ) return;

		m_kLockList.Clear();
		m_kLockList = null; 

		m_bCreate = false;
	}

	//---------------------------------------------------------
	public void AllDeleteLockList()
	{	m_kLockList.Clear();	 } 

	//---------------------------------------------------------
	public int GetLockCount() {	return	m_kLockList.Count;	}

	//---------------------------------------------------------
	public bool InsertLock( TKey key )
	{
		if( m_kLockList.ContainsKey( key ) )	return	false;

		// The value is the insert time. A duplicate insert is refused above, so the first
		// timestamp is kept rather than refreshed.
		m_kLockList[ key ] = Time.time;

		return	true;
	}

	//---------------------------------------------------------
	public bool DeleteLock( TKey key )
	{
		if( !m_kLockList.ContainsKey( key ) )	return	false;

		m_kLockList.Remove( key );

		return	true;
	}

	//---------------------------------------------------------
	public bool IsContainLockKey( TKey key )
	{
		return	m_kLockList.ContainsKey( key );
	}

	//---------------------------------------------------------
	public virtual void vUpdate()
	{
		if( m_kLockList.Count < 0 )	return;

		foreach( KeyValuePair<TKey, float> kPair in m_kLockList )
		{
			float	fLifeTime	= Time.time - kPair.Value;

			// Expired keys are not removed here, so the callback fires once per expired key on
			// every vUpdate until DeleteLock or AllDeleteLockList removes that key.
			if( fLifeTime >= eLimitRecvTime )
			{
				//여기서는 Envet호출만 하고 불필요한 오버헤드를 줄이기 위해서
				//child가 받아야 하는 컨테이너가 틀리기 때문에 각자 컨테이너를 비운다.
				m_CallBackOverflowerTime();
			}
		}
	}

	//---------------------------------------------------------
	public delegate void CallBackOverflowerTime();
}
