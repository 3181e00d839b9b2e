/*
 * Holds the per-shot state shared by all bullet kinds: two pool keys, the shooter's identity, shot
 * and hit geometry, speed, timing, and the effect and hit-target objects. Subclasses override the
 * virtual hooks. The constructor calls the virtual vInitialization, so a subclass override runs
 * before that subclass's own constructor body.
 */
using UnityEngine;

public class GBaseBulletNode
{
    public GBaseBulletNode(){
        vInitialization();
    }

    #region enums
    public enum eBulletType
    {
        eType_None = 0,
        eType_Base,
        eType_Blast,
        eType_Direction,
        eType_Throw,
        eType_Max,
    }
    #endregion

    /// <summary>
    /// Subclasses return their own kind; the base node reports eType_None.
    /// </summary>
    public virtual eBulletType vGetType() { return eBulletType.eType_None; }

    #region class variables
    public float m_fFireTime;
    public float m_fEffActiveTime;
    public int m_iUseLicense = -1;
    /// <summary>
    /// Key drawn from the shooter's own m_kBulletLicenseKey and passed when fetching the effect; it
    /// goes back to that pool when the node, or the blast it hands the key to, ends.
    /// </summary>
    public int m_iBulletLicense = -1;

    public int m_usBlastNumber = -1;

    //Parent ObjMgr Index
    public int m_iSrcIDX = -1;
    public int m_iTargetIDX = -1;

    public GBaseModelObject.eObjRtt m_eFireRtt = GBaseModelObject.eObjRtt.Obj_Rtt_Base;

    public GWeapon.eBullet_Action_Type m_eBatType = GWeapon.eBullet_Action_Type.eBAT_None;

    public ushort m_usEffSet;

    //**** 시전자 위치
    public Vector3 m_kShootPos = Vector3.zero;
    /// <summary>
    /// Point where the firing raycast hit; the bullet counts as arrived once its moving m_kShootPos
    /// passes this point along m_kShootDir.
    /// </summary>
    public Vector3 m_kCollPos = Vector3.zero;
    public Vector3 m_kPrevCollPos = Vector3.zero;

    /// <summary>    /// 충돌체 노멀값    /// </summary>
    public Vector3 m_kCollNor = Vector3.zero;
    
    /// <summary>    /// 시전자 방향    /// </summary>
    public Vector3 m_kShootDir = Vector3.zero;

    /// <summary>    /// 시전자 방향 정규화 값    /// </summary>
    public Vector3 m_kShootDirN = Vector3.zero;

    /// <summary>    /// 총알 이펙트 속도    /// </summary>
    public float m_fSpeed = 0.0f;
    
    public GameObject m_kBulletEffect;
    public GameObject m_kDamageActor;
    public GPlayerModelObject m_kDamageClass;

    #endregion

    #region class functions
    /// <summary>
    /// Resets every field to its unused value; the subclasses' vClear call this before a pooled
    /// node is reused.
    /// </summary>
    public virtual void vInitialization ()
    {
        m_fFireTime = 0.0f;
        m_fEffActiveTime = 0.0f;
        m_eFireRtt = GBaseModelObject.eObjRtt.Obj_Rtt_Base;
        m_eBatType = GWeapon.eBullet_Action_Type.eBAT_None;

        m_iUseLicense = -1;
        m_iBulletLicense = -1;
        m_usBlastNumber = -1;
        m_usEffSet = 0;

        m_iSrcIDX = -1;
        m_iTargetIDX = -1;

        m_fSpeed = 0.0f;

        m_kShootPos = Vector3.zero;
        m_kCollPos = Vector3.zero;
        m_kPrevCollPos = Vector3.zero;

        m_kCollNor = Vector3.zero;

        m_kShootDir = Vector3.zero;
        m_kShootDirN = Vector3.zero;

        m_kBulletEffect = null;
        
        m_kDamageActor = null;
        m_kDamageClass = null;
    }

    /// <summary>
    /// Drops only the effect and target object references; numeric fields and m_kDamageClass keep
    /// their values.
    /// </summary>
    public virtual void vRelease ()
    {
        m_kBulletEffect = null;
        m_kDamageActor = null;
    }
    public virtual void vClear ()
    {
    }

    public virtual void vUpdate (float fDeltaTime)
    {
    }
    #endregion
}
