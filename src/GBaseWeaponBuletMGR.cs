/*
 * Runs pooled bullets for shot-type weapons using fixed arrays of 300 nodes per kind. A
 * GLicenseKeyINT pool of free array indices serves the direct and blast nodes, and Hashtables
 * keyed by index hold the nodes in flight. Shooting draws an index, aims a raycast and registers a
 * direct node. vUpdate moves each direct node, and on arrival or timeout applies damage through
 * vProcessShotDamage and turns the node into a blast node, which is dropped once its effect time
 * runs out. vCreate must run before vUpdate or vRelease, and the m_wk fields are scratch state
 * shared between methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GBaseWeaponBuletMGR
{
	public GBaseWeaponBuletMGR (){}
    /// <summary>
    /// Size of each node array and of each index pool; the pools are filled with 0 to 299, matching
    /// the array slots.
    /// </summary>
    public const int eMax_Bullet = 300;

	#region Properties
	private bool m_IsCreate;
	public bool IsCreate
	{
		get 		{ return m_IsCreate; }
	}

	#endregion	
	
	protected int m_iUseDirBullet;
    protected GDirectBulletNode[] m_akDirectBullet;
	/// <summary>
	/// Direct nodes in flight, keyed by their array index; vUpdate removes finished ones.
	/// </summary>
	protected Hashtable	m_lkDirectNodeUpdateList;
    protected GLicenseKeyINT m_kDirLicenseKey;

    protected int m_iUseThrowBullet;
    protected GThrowBulletNode[] m_akThrowBullet;
    protected Hashtable m_lkThrowNodeUpdateList;


    protected int m_iUseBlastBullet;
    protected GBulletBlastNode[] m_akBlastBullet;
    protected Hashtable m_lkBlastNodeUpdateList;
    protected GLicenseKeyINT m_kBlastLicenseKey;

    /// <summary>
    /// Working fields reused across calls instead of locals; CreateBlastEffect relies on
    /// m_wkDirBulletNode and m_wkPlayerObjClass as vUpdate left them.
    /// </summary>
    protected GPlayerModelObject m_wkPlayerObjClass;
    protected GLicenseKeyINT m_wkLicenseKey;
    protected GDirectBulletNode m_wkDirBulletNode;
    protected GBulletBlastNode m_wkBlastNode;
    protected Hashtable m_wlkDelList;

    protected Vector3 m_wkCurDir = Vector3.zero;

    protected Vector3 m_wkPos = Vector3.zero;

    protected RaycastHit m_wkHit;
    protected Ray m_wkRay;
    #region class functions
    /// <summary>
    /// Subclass hook that looks up a player by user key and kind. The base returns null, which
    /// makes vUpdate skip damage, blast creation and the return of the shooter's bullet key.
    /// </summary>
    protected virtual GPlayerModelObject vGetPlayerObject( int uiKey, GBaseModelObject.eObjRtt eRttType )
    { return null; }

    /// <summary>
    /// Applies a hit's damage; vUpdate ignores the returned value.
    /// </summary>
    protected virtual bool vProcessShotDamage(GDirectBulletNode kBulletNode, GPlayerModelObject kAttackObject, GPlayerModelObject kDamageObject)
    { return true; }

    /// <summary>
    /// Builds the pools, then the delete list; vUpdate and vRelease both use m_wlkDelList, so this
    /// call must come first.
    /// </summary>
    public virtual void vCreate ()
    {
        m_IsCreate = true;
        CreateBulletObject();

        m_wlkDelList = new Hashtable();
    }

    public virtual void vRelease ()
    {
        m_IsCreate = false;
        DeleteBulletObject();

        m_wlkDelList.Clear();
        m_wlkDelList = null;
    }

    /// <summary>
    /// Forgets every node in flight and refills the direct and blast pools with all indices; it
    /// does not touch node effects or the shooters' own key pools.
    /// </summary>
    public virtual void vReset ()
    {
        if (!m_IsCreate)
            return;

        m_lkDirectNodeUpdateList.Clear();
        m_lkThrowNodeUpdateList.Clear();
        m_lkBlastNodeUpdateList.Clear();

        m_kDirLicenseKey.ResetLicenseKey();
        m_kBlastLicenseKey.ResetLicenseKey();
    }

    /// <summary>
    /// Bullets still to place in the current Shooting call; it counts down as each pellet is
    /// registered.
    /// </summary>
    private int m_iShotBulletCnt;

    /// <summary>
    /// Finished nodes are collected in m_wlkDelList and removed after each loop, because removing
    /// from a Hashtable while enumerating it throws.
    /// </summary>
    public virtual void vUpdate ( float fDeltaTime )
    {
        m_wlkDelList.Clear();
        foreach (DictionaryEntry kValuePair in m_lkDirectNodeUpdateList)
        {
            m_wkDirBulletNode = (GDirectBulletNode)kValuePair.Value;
            m_wkDirBulletNode.vUpdate ( fDeltaTime );

            // A node whose effect is gone gives back both its array index and its shooter's bullet
            // key, and is dropped without dealing damage.
            if (m_wkDirBulletNode.m_kBulletEffect == null)
            {
                m_kDirLicenseKey.AddUseLicenseKey(m_wkDirBulletNode.m_iUseLicense);
                m_wkPlayerObjClass = vGetPlayerObject(m_wkDirBulletNode.m_iSrcIDX, m_wkDirBulletNode.m_eFireRtt);
                if (m_wkPlayerObjClass != null)
                    m_wkPlayerObjClass.m_kBulletLicenseKey.AddUseLicenseKey(m_wkDirBulletNode.m_iBulletLicense);
                m_wlkDelList.Add(kValuePair.Key, kValuePair.Value); 
                continue;
            }

            //탄알 충돌체크
            if (CollisionCheck(m_wkDirBulletNode) || Time.time - m_wkDirBulletNode.m_fFireTime > 3.0f)
            {
                // Arrival means the node has moved past its hit point, or more than 3 seconds have
                // passed since it was fired. The array index is returned at once. The bullet key
                // passes to the new blast node, and is returned here only if no blast could be
                // made.
                m_kDirLicenseKey.AddUseLicenseKey(m_wkDirBulletNode.m_iUseLicense);
                m_wkDirBulletNode.m_kBulletEffect.SetActive(false);
                m_wkPlayerObjClass = vGetPlayerObject(m_wkDirBulletNode.m_iSrcIDX, m_wkDirBulletNode.m_eFireRtt);

                if (m_wkPlayerObjClass != null)
                {
                    // Damage needs both a shooter found by the lookup and a target recorded when
                    // the shot was fired.
                    if (m_wkDirBulletNode.m_kDamageClass != null)
                    {
                        vProcessShotDamage(m_wkDirBulletNode, m_wkPlayerObjClass, m_wkDirBulletNode.m_kDamageClass);
                    }

                    if(!CreateBlastEffect(m_wkDirBulletNode, m_wkPlayerObjClass))
                        m_wkPlayerObjClass.m_kBulletLicenseKey.AddUseLicenseKey(m_wkDirBulletNode.m_iBulletLicense);
                }

                m_wlkDelList.Add(kValuePair.Key, kValuePair.Value); 
            }
        }

        foreach (DictionaryEntry kValuePair in m_wlkDelList)
        {
            m_lkDirectNodeUpdateList.Remove(kValuePair.Key);
        }
        
        m_wlkDelList.Clear();
        foreach (DictionaryEntry kValuePair in m_lkBlastNodeUpdateList)
        {
            m_wkBlastNode = (GBulletBlastNode)kValuePair.Value;
            // Blast nodes do not move; they only wait for their effect time to elapse.
            if (m_wkBlastNode.m_kBulletEffect == null)
            {
                m_kBlastLicenseKey.AddUseLicenseKey(m_wkBlastNode.m_iUseLicense);
                m_wkPlayerObjClass = vGetPlayerObject(m_wkBlastNode.m_iSrcIDX, m_wkBlastNode.m_eFireRtt);
                if (m_wkPlayerObjClass != null)
                    m_wkPlayerObjClass.m_kBulletLicenseKey.AddUseLicenseKey(m_wkBlastNode.m_iBulletLicense);
                m_wlkDelList.Add(kValuePair.Key, kValuePair.Value);
                continue;
            }

            // Example: a blast fired at 10.0 with an active time of 0.5 ends on the first update
            // at or after 10.5. It then returns its array index and the bullet key it carried from
            // the direct node.
            if (Time.time >= m_wkBlastNode.m_fFireTime + m_wkBlastNode.m_fEffActiveTime)
            {
                m_kBlastLicenseKey.AddUseLicenseKey(m_wkBlastNode.m_iUseLicense);
                m_wkBlastNode.m_kBulletEffect.SetActive(false);
                m_wkPlayerObjClass = vGetPlayerObject(m_wkBlastNode.m_iSrcIDX, m_wkBlastNode.m_eFireRtt);

                if (m_wkPlayerObjClass != null)
                    m_wkPlayerObjClass.m_kBulletLicenseKey.AddUseLicenseKey(m_wkBlastNode.m_iBulletLicense);

                m_wlkDelList.Add(kValuePair.Key, kValuePair.Value);
            }
        }

        foreach (DictionaryEntry kValuePair in m_wlkDelList)
        {
            m_lkBlastNodeUpdateList.Remove(kValuePair.Key);
        }
    }

    /// <summary>
    /// Fills all three arrays with fresh nodes, then builds the update tables and the two index
    /// pools. Each pool is created before it is filled, since CreateLicenseKey does nothing on an
    /// uncreated pool.
    /// </summary>
    public bool CreateBulletObject() {

        m_akDirectBullet 	= new GDirectBulletNode[eMax_Bullet];
        if( m_akDirectBullet == null ) 									goto delete;
        for( int i = 0 ; i < eMax_Bullet ; ++i )
            m_akDirectBullet[i] = new GDirectBulletNode();

        m_akThrowBullet = new GThrowBulletNode[eMax_Bullet];
        if (m_akThrowBullet == null)                                    goto delete;
        for (int i = 0; i < eMax_Bullet; ++i)
            m_akThrowBullet[i] = new GThrowBulletNode();

        m_akBlastBullet = new GBulletBlastNode[eMax_Bullet];
        if (m_akBlastBullet == null)                                    goto delete;
        for (int i = 0; i < eMax_Bullet; ++i)
            m_akBlastBullet[i] = new GBulletBlastNode();
        
        m_lkDirectNodeUpdateList = new Hashtable();
        m_lkThrowNodeUpdateList = new Hashtable();
        m_lkBlastNodeUpdateList = new Hashtable();


        m_kDirLicenseKey = new GLicenseKeyINT();
        m_kDirLicenseKey.Create();
        m_kDirLicenseKey.CreateLicenseKey(eMax_Bullet);

        m_kBlastLicenseKey = new GLicenseKeyINT();
        m_kBlastLicenseKey.Create();
        m_kBlastLicenseKey.CreateLicenseKey(eMax_Bullet);

        return true;

        delete:
            return false;
    }

    /// <summary>
    /// Releases every node, then drops the arrays, tables and pools; after this the manager needs
    /// vCreate again before any other call.
    /// </summary>
    public void DeleteBulletObject() {

        foreach(GDirectBulletNode kBullet in m_akDirectBullet)
            kBullet.vRelease();
        foreach(GThrowBulletNode kBullet in m_akThrowBullet)
            kBullet.vRelease();
        foreach (GBulletBlastNode kBullet in m_akBlastBullet)
            kBullet.vRelease();

        m_akDirectBullet 	= null;
        m_akThrowBullet     = null;
        m_akBlastBullet     = null;

        m_lkDirectNodeUpdateList.Clear();
        m_lkThrowNodeUpdateList.Clear();
        m_lkBlastNodeUpdateList.Clear();

        m_lkDirectNodeUpdateList    = null;
        m_lkThrowNodeUpdateList     = null;
        m_lkBlastNodeUpdateList     = null;

        m_kDirLicenseKey.Release();
        m_kDirLicenseKey = null;

        m_kBlastLicenseKey.Release();
        m_kBlastLicenseKey = null;
    }

    /// <summary>
    /// Turns an arrived direct node into a blast at its hit point. On success the blast node takes
    /// over the bullet key. On failure the drawn blast index goes back to its pool, and false tells
    /// the caller to return the bullet key itself.
    /// </summary>
    private bool CreateBlastEffect(GBaseBulletNode kBulletNode, GPlayerModelObject kPlayerModelClass)
    {
        if(!FindUseIndex(GBaseBulletNode.eBulletType.eType_Blast))
            return false;

        if (kPlayerModelClass == null)
        {
            m_wkPlayerObjClass = vGetPlayerObject(m_wkDirBulletNode.m_iSrcIDX, m_wkDirBulletNode.m_eFireRtt);
            if (m_wkPlayerObjClass == null)
                goto ErrorExit;
        }

        m_wkBlastNode = m_akBlastBullet[m_iUseBlastBullet];
        
        // vClear resets every field, so all the values below are set after it.
        m_wkBlastNode.vClear();

        m_wkBlastNode.m_iUseLicense = m_iUseBlastBullet;

        m_wkBlastNode.m_usEffSet= 0;
        m_wkBlastNode.m_fFireTime = Time.time;
        // The blast lifetime comes from the shooter's active weapon for effect set 0; vUpdate ends
        // the blast after this many seconds.
        m_wkBlastNode.m_fEffActiveTime = GWeapon.stWeaponDataStr.sGetBlastEffectTime(ref kPlayerModelClass.m_kActiveWeapon, m_wkBlastNode.m_usEffSet);

        m_wkBlastNode.m_eFireRtt = kBulletNode.m_eFireRtt;
        m_wkBlastNode.m_iSrcIDX = kBulletNode.m_iSrcIDX;
        m_wkBlastNode.m_iBulletLicense = kBulletNode.m_iBulletLicense;

        m_wkBlastNode.m_kBulletEffect = GWeapon.stWeaponDataStr.sGetBulletEffect(ref m_wkPlayerObjClass.m_kActiveWeapon, GWeapon.eEffType_Blast, m_wkBlastNode.m_usEffSet, m_wkBlastNode.m_iBulletLicense);

        if (m_wkBlastNode.m_kBulletEffect == null)
            goto ErrorExit;

        // Placed at the hit point and turned to face the camera position.
        m_wkBlastNode.m_kBulletEffect.transform.position = kBulletNode.m_kCollPos;
        m_wkBlastNode.m_kBulletEffect.transform.LookAt(GBaseModelObject.m_kCamPos);
        m_wkBlastNode.m_kBulletEffect.SetActive(true);

        // Registered under its array index, which is the key vUpdate uses to remove it.
        m_lkBlastNodeUpdateList[m_iUseBlastBullet] = m_wkBlastNode;

        return true;

    ErrorExit:
        m_kBlastLicenseKey.AddUseLicenseKey(m_iUseBlastBullet);
        return false;
    }

    /// <summary>
    /// Returns true once the node has travelled past its hit point. Example: a shot from (0,0,0)
    /// along (0,0,1) hits at (0,0,10). At z=9 the vector to the hit is (0,0,1) with dot 1, so it is
    /// still flying; at z=11 it is (0,0,-1) with dot -1, so it has arrived.
    /// </summary>
    private bool CollisionCheck(GBaseBulletNode kBullet)
    {
        m_wkCurDir = (kBullet.m_kCollPos - kBullet.m_kShootPos);
        if (Vector3.Dot(m_wkCurDir, kBullet.m_kShootDir) < 0.0f)
            return true;

        return false;

    }

    /// <summary>
    /// Draws a free index from the pool for the given kind into m_iUseDirBullet or
    /// m_iUseBlastBullet, and returns false when that pool is empty. Only the direction and blast
    /// kinds have a pool.
    /// </summary>
    public bool FindUseIndex( GBaseBulletNode.eBulletType eEffType )
    {
        m_wkLicenseKey = null;

        switch (eEffType)
        {
            case GBaseBulletNode.eBulletType.eType_Direction: m_wkLicenseKey = m_kDirLicenseKey; break;
            case GBaseBulletNode.eBulletType.eType_Blast: m_wkLicenseKey = m_kBlastLicenseKey; break;
        }

        if (!m_wkLicenseKey.IsUseLicenseKey())
            return false;


        switch (eEffType)
        {
            case GBaseBulletNode.eBulletType.eType_Direction: m_iUseDirBullet = m_wkLicenseKey.GetUseLicenseKey(); break;
            case GBaseBulletNode.eBulletType.eType_Blast: m_iUseBlastBullet = m_kBlastLicenseKey.GetUseLicenseKey(); break;
        }

        return true;
    }

    /// <summary>
    /// Fires one or seven direct bullets from the shooter's weapon. Each pass through GSTART draws
    /// an array index and a key from the shooter's own pool, aims, raycasts and fetches an effect.
    /// Any failure returns both keys and yields false, leaving bullets already placed in flight.
    /// Weapons that are not of the shot type return true without firing.
    /// </summary>
    public bool Shooting(GEffectManager.GUseEffectNode kUseEffectNode, ref GEffectManager.stEvtAction kEvtAct)
    {
        m_wkPlayerObjClass = kUseEffectNode.m_kBasePlayerObjComp.m_kPlayerModelClass;

        GWeapon.eWeapon_Type eType = m_wkPlayerObjClass.m_kActiveWeapon.m_eWpType;
        if (eType != GWeapon.eWeapon_Type.eWPT_Shot)
            return true;
        
        switch(kUseEffectNode.m_kDataSetComp.m_eBehaviroShot)
        {
            case GBaseEffectDataSetComp.eBehaviorShot.eBS_None:
                m_iShotBulletCnt = 1;
                break;
            case GBaseEffectDataSetComp.eBehaviorShot.eBS_FanShape:
                //부채모양
                m_iShotBulletCnt = 7;
                break;
        }

    GSTART:

        if (FindUseIndex(GBaseBulletNode.eBulletType.eType_Direction))
        {        
            m_wkDirBulletNode = m_akDirectBullet[m_iUseDirBullet];

            m_wkDirBulletNode.vClear();
            
            // A -1 key means the shooter's pool is empty, so the array index just drawn goes back
            // before failing.
            m_wkDirBulletNode.m_iBulletLicense = m_wkPlayerObjClass.m_kBulletLicenseKey.GetUseLicenseKey();
            if (m_wkDirBulletNode.m_iBulletLicense == -1)
            {
                m_kDirLicenseKey.AddUseLicenseKey(m_iUseDirBullet);
                goto GFAIL;
            }


            m_wkDirBulletNode.m_iUseLicense = m_iUseDirBullet;

            m_wkDirBulletNode.m_usEffSet = kEvtAct.m_usEffectType;
            m_wkDirBulletNode.m_fFireTime = Time.time;
            m_wkDirBulletNode.m_eBatType = m_wkPlayerObjClass.m_kActiveWeapon.m_eBulletActType;

            m_wkDirBulletNode.m_kShootDir = kUseEffectNode.m_kParent.transform.forward;
            m_wkDirBulletNode.m_fSpeed = m_wkPlayerObjClass.m_kActiveWeapon.m_fBulletSpeed;
            
            m_wkDirBulletNode.m_kShootPos = kUseEffectNode.m_kParent.transform.position;

            m_wkDirBulletNode.m_eFireRtt = m_wkPlayerObjClass.eRTT;
            m_wkDirBulletNode.m_iSrcIDX = m_wkPlayerObjClass.iUserKey;

			m_wkDirBulletNode.m_kDamageClass = null;
			m_wkDirBulletNode.m_kDamageActor = null;
			//유저의 경우 조준이 완료되면
			switch( m_wkDirBulletNode.m_eFireRtt ) {
			// Player and Mine shooters aim from the shot position toward the picked point,
			// normalised; NPCs keep the parent's forward direction.
			case GBaseModelObject.eObjRtt.Obj_Rtt_Player: 
			case GBaseModelObject.eObjRtt.Obj_Rtt_Mine: 
				m_wkDirBulletNode.m_kShootDir = m_wkPlayerObjClass.m_vPickPos - m_wkDirBulletNode.m_kShootPos;
				m_wkDirBulletNode.m_kShootDir.Normalize();
				break;
			case GBaseModelObject.eObjRtt.Obj_Rtt_Npc: break;
			}

            //1점 사격 또는 일정영역 사격 처리
            switch(kUseEffectNode.m_kDataSetComp.m_eBehaviroShot)
            {
                case GBaseEffectDataSetComp.eBehaviorShot.eBS_FanShape:
                    // Fan spread turns each pellet about the world up axis by
                    // akFanShapeAngle[count-1], so seven pellets use entries 6 down to 0.
                    m_wkDirBulletNode.m_kShootDir = Quaternion.AngleAxis(GObjectTransform.ms_Inst.akFanShapeAngle[m_iShotBulletCnt-1], Vector3.up) * m_wkDirBulletNode.m_kShootDir;
                    break;
            }

            //Collider 판정 처리
            m_wkRay.origin = m_wkDirBulletNode.m_kShootPos;
            m_wkRay.direction = m_wkDirBulletNode.m_kShootDir;
			
            // Only a raycast hit fires a bullet: its point and normal become the node's target. A
            // miss returns both keys and ends the call with false.
            if( GInput.sCalRayCast (ref m_wkRay, 200.0f, ref m_wkHit) )
            {
                m_wkDirBulletNode.m_kCollPos = m_wkHit.point;
                m_wkDirBulletNode.m_kCollNor = m_wkHit.normal;
                
                if(m_wkHit.transform != null)
                {
                    // The hit object's root must carry a GPlayerObjectComp whose player is alive
                    // to count as a target; otherwise the bullet still flies to the point but
                    // deals no damage.
                    m_wkDirBulletNode.m_kDamageActor = m_wkHit.transform.root.gameObject;
                    GPlayerObjectComp kTargetObjComp = m_wkDirBulletNode.m_kDamageActor.GetComponent("GPlayerObjectComp") as GPlayerObjectComp;

                    if (kTargetObjComp != null && kTargetObjComp.m_kPlayerModelClass.IsDie() != true)
                    {
                        m_wkDirBulletNode.m_kDamageClass = kTargetObjComp.m_kPlayerModelClass;
                    }
                    else
                    {
                        m_wkDirBulletNode.m_kDamageClass = null;
                        m_wkDirBulletNode.m_kDamageActor = null;
                    }
                }
                else
                {
                    m_wkDirBulletNode.m_kDamageClass = null;
                    m_wkDirBulletNode.m_kDamageActor = null;
                }
            }
            else
            {
                m_kDirLicenseKey.AddUseLicenseKey(m_iUseDirBullet);
                m_wkPlayerObjClass.m_kBulletLicenseKey.AddUseLicenseKey(m_wkDirBulletNode.m_iBulletLicense);
                goto GFAIL;
            }

            // The effect is fetched with the shooter's bullet key; a null result returns both
            // keys.
            m_wkDirBulletNode.m_kBulletEffect = GWeapon.stWeaponDataStr.sGetBulletEffect (ref m_wkPlayerObjClass.m_kActiveWeapon, GWeapon.eEffType_Bullet, m_wkDirBulletNode.m_usEffSet, m_wkDirBulletNode.m_iBulletLicense );
            if(m_wkDirBulletNode.m_kBulletEffect == null)
            {
                m_kDirLicenseKey.AddUseLicenseKey(m_iUseDirBullet);
                m_wkPlayerObjClass.m_kBulletLicenseKey.AddUseLicenseKey(m_wkDirBulletNode.m_iBulletLicense);
                goto GFAIL;
            }
            
            // The effect starts at the parent's position facing the hit point; vUpdate then moves
            // it along m_kShootDir.
            m_wkDirBulletNode.m_kBulletEffect.transform.position = kUseEffectNode.m_kParent.transform.position;
            m_wkDirBulletNode.m_kBulletEffect.transform.LookAt(m_wkDirBulletNode.m_kCollPos);

            m_wkDirBulletNode.m_kBulletEffect.SetActive (true);

            m_lkDirectNodeUpdateList[m_iUseDirBullet] = m_wkDirBulletNode;

            // Loops back for the next pellet until the count reaches zero.
            if (--m_iShotBulletCnt > 0)
                goto GSTART;
            else
                goto GEND;
        }
        else
        {
            goto GFAIL;
        }

    GEND:
        return true;

    GFAIL:
        return false;
    }
    #endregion
}
