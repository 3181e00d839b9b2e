/*
 * Drives a player character's state, HP, weapon slots and animation tree on top of
 * GBaseModelObject. vCreate allocates the weapon data, bullet license key, surrounding-player
 * table and area status bits, vRelease frees them along with the nav agent, and vResetData clears
 * the fire state between uses. HP is kept as current and maximum values plus a cached reciprocal,
 * so the 0..1 rate is found by one multiplication. Each Set* state method records eCharStatus,
 * then chooses the town or battle status node from m_eActiveZone and activates a child of it in
 * m_kAnimTreeComp. Most of the animation calls return early when m_kAnimTreeComp is null, after
 * the status has already been recorded.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// GPlayerModelObject.
/// </summary>
public class GPlayerModelObject : GBaseModelObject
{
    // Status Function.
    public GProcessAi.eProcessAI m_eProceAi;
    public float m_fFrontCheckDis;

    public GAnimNodeBlendList m_kSelActiveZoneNode;
    public GAnimNodeBlendPerBone m_kCtrlUpDnMotionNode;

    public GAnimNodeBlendList m_kTownCharStateNode;
    public GAnimNodeBlendList m_kBattleCharStateNode;

    public bool m_IsMoveMouse = false;
    public Quaternion m_kAttacheRot = Quaternion.identity;
    public Vector3 m_vPickPos = Vector3.zero;

    public bool m_bCtrlChar = true;

    // Data
    public GWeapon.stWeaponDataStr m_kMainWeaponData;
    public GWeapon.stWeaponDataStr m_kSubWeaponData;
    /// <summary>
    /// Filled from the main or sub slot by SetActiveWeapon and released in vRelease together with
    /// both slots.
    /// </summary>
    public GWeapon.stWeaponDataStr m_kActiveWeapon;
    /// <summary>
    /// Created in vCreate with GWeapon.eEff_Max_BulletCnt keys and reset by vResetData, so
    /// vResetData must not run before vCreate.
    /// </summary>
    public GLicenseKeyINT m_kBulletLicenseKey;

    public GNavAgentSys m_kNavSys;

    // Weapon Fire.
    public GWeapon.eWpFireSeq m_eWpFire = GWeapon.eWpFireSeq.eWF_StopFire;

    // Use Skill
    public int m_iSkillNumber = -1;
    /// <summary>
    /// Set to true, together with m_iSkillNumber, only by SetCharSkill; nothing in this class sets
    /// them back.
    /// </summary>
    public bool m_bUseSkill = false;

    public GameObject m_kMainWP = null;
    // HP
    public float m_fMaxHP = 0.0f;
    /// <summary>
    /// Stays at 0 until SetHP runs; IncCurrentHP clamps against it.
    /// </summary>
    public float m_fCurHP = 0.0f;
    /// <summary>
    /// Ratio of current to maximum HP, recomputed by SetCurrentHP from m_fMultiHPRate.
    /// </summary>
    public float m_fHPRate = 1.0f;
    /// <summary>
    /// Cached 1 / m_fMaxHP from SetHP, so each HP change costs a multiply instead of a divide; a
    /// maximum of 0 makes it positive infinity.
    /// </summary>
    private float m_fMultiHPRate = 0.0f;
 
    /// <summary>
    /// Child indices in the town or battle status node. They start at -1, and the Set* methods pass
    /// them unchanged to ActiveChildIndex.
    /// </summary>
    public int m_iAniState_Idel = -1;
    public int m_iAniState_Walk = -1;
    public int m_iAniState_Run = -1;
    public int m_iAniState_Rot = -1;
    public int m_iAniState_Attack = -1;
    public int m_iAniState_Damage = -1;

    /// <summary>
    /// Keyed by each player's m_iUserKey. It exists only between vCreate and vRelease.
    /// </summary>
    public Hashtable m_kSurroundPlayerList = null;

    public GBitOperator m_kAreaStatus = null;

    /// <summary>
    /// The status node picked by the most recent Idle/Walk/Run/Rotation/Jump/Roll/Skill call;
    /// SetCharDamage reuses it without choosing again, and it is null until one of those calls has
    /// run.
    /// </summary>
    GAnimNodeBlendList m_kwAnimBlendNode = null;
    /// <summary>
    /// 생성자.
    /// </summary>
    public GPlayerModelObject()
    {
        // Tags the instance's render type as a player before any creation work.
        m_eRTT = eObjRtt.Obj_Rtt_Player;
    }

    /// <summary>
    /// Fire 명령상태 체크.
    /// </summary>
    /// <param name="eWF">확인 명령</param>
    /// <returns>상태</returns>
    public bool CheckFireSeq(GWeapon.eWpFireSeq eWF)
    {
        // True only when the stored fire sequence equals eWF.
        return (eWF == m_eWpFire) ? true : false;
    }

    /// <summary>
    /// 생성 함수.
    /// </summary>
    public override void vCreate()
    {
        // Returns at once when already created, so base.vCreate and the allocations below run only
        // on the first call.
        if (m_IsCreate) return;

        base.vCreate();
   
        // Only the main and sub slots are created; m_kActiveWeapon is filled later by
        // SetActiveWeapon.
        GWeapon.stWeaponDataStr.sCreate(ref m_kMainWeaponData);
        GWeapon.stWeaponDataStr.sCreate(ref m_kSubWeaponData);
        m_kBulletLicenseKey = new GLicenseKeyINT();
        m_kBulletLicenseKey.Create();
        m_kBulletLicenseKey.CreateLicenseKey(GWeapon.eEff_Max_BulletCnt);

        // A fresh table and bit set are made for each create, and both are dropped again in
        // vRelease.
        m_kSurroundPlayerList = new Hashtable();
        m_kAreaStatus = new GBitOperator();
    }

    /// <summary>
    /// 해제 함수.
    /// </summary>
    public override void vRelease()
    {
        // Returns at once when m_IsCreate is false, so none of the fields below is touched before
        // vCreate.
        if (!m_IsCreate) return;
        

        // Class-owned data is freed first and base.vRelease runs last, after the nav agent and
        // area status are gone.
        GWeapon.stWeaponDataStr.sRelease(ref m_kMainWeaponData);
        GWeapon.stWeaponDataStr.sRelease(ref m_kSubWeaponData);
        GWeapon.stWeaponDataStr.sRelease(ref m_kActiveWeapon);
        m_kBulletLicenseKey.Release();
        m_kBulletLicenseKey = null;

        m_kSurroundPlayerList.Clear();
        m_kSurroundPlayerList = null;

        // Does nothing when no nav agent was created.
        DeleteNavAgentSys();

        m_kAreaStatus = null;
        base.vRelease();
    }
    
    /// <summary>
    /// 갱신 함수.
    /// </summary>
    public override void vUpdate()
    {
        base.vUpdate();
    }

    /// <summary>   
    /// 각종 데이터를 리셋 시킨다.
    /// </summary>
    public override void vResetData()
    {
        // The base reset runs first, then the fire sequence returns to stop and all bullet keys
        // are reset.
        base.vResetData();
        // Fire
        m_eWpFire = GWeapon.eWpFireSeq.eWF_StopFire;
        m_kBulletLicenseKey.ResetLicenseKey();
    }
    /// <summary>
    /// Ai Status Setting.
    /// </summary>
    public override void vSetupAiState()
    {
        // Not Use.
    }
    
    /// <summary>
    /// 타격 받음
    /// </summary>
    /// <param name="fDamageRate">데미지율</param>
    /// <param name="kDamageDir">데미지방향</param>
    /// <param name="bGotoDamage">데미지상태 진입 여부</param>
    /// <param name="bSound">사운드 출력 여부</param>
    /// <returns>타격 오류 없이 되었는지 여부</returns>
    public virtual bool vSetDamage(float fDamageRate, Vector3 kDamageDir, bool bGotoDamage, bool bSound)
    {
        // Always reports success here; damage handling is left to overrides.
        return true;
    }
    /// <summary>
    /// HP 세팅
    /// </summary>
    /// <param name="fCurHP">현재 HP</param>
    /// <param name="fMaxHP">최대 HP</param>
    public void SetHP(float fCurHP, float fMaxHP)
    {
        m_fCurHP = fCurHP;
        m_fMaxHP = fMaxHP;

        // Example: SetHP(50, 200) stores a multiplier of 1 / 200 = 0.005.
        m_fMultiHPRate = 1.0f / m_fMaxHP;
        // The rate is forced to 1 whatever fCurHP is; for SetHP(50, 200) it reads 1.0, not 0.25,
        // until SetCurrentHP or IncCurrentHP runs.
        m_fHPRate = 1.0f;
    }
    /// <summary>
    /// 현재 HP 변경.
    /// </summary>
    /// <param name="fCurHP">현재 HP</param>
    public void SetCurrentHP(float fCurHP)
    {
        m_fCurHP = fCurHP;
        // No clamping is done: with a maximum of 200, a value of 50 gives 50 × 0.005 = 0.25, and
        // 300 gives 1.5.
        m_fHPRate = m_fCurHP * m_fMultiHPRate;
    }
    /// <summary>
    /// 현재 HP에 증감
    /// </summary>
    /// <param name="fHP">현재 HP</param>
    public void IncCurrentHP(float fHP)
    {
        m_fCurHP += fHP;
        // Clamps only at the top: with a maximum of 200, 190 + 30 = 220 becomes 200 and a rate of
        // 1.0, while negative fHP can take HP below zero.
        if (m_fCurHP > m_fMaxHP)
            m_fCurHP = m_fMaxHP;

        SetCurrentHP(m_fCurHP);
    }
    /// <summary>
    /// 현재 활성화 무기 셋팅
    /// </summary>
    /// <param name="eWPart">무기 슬롯 번호</param>
    public void SetActiveWeapon(GWeapon.eWeaponParts eWPart)
    {
        // Any part other than main or sub leaves m_kActiveWeapon unchanged.
        switch (eWPart)
        {
            case GWeapon.eWeaponParts.eWPPart_Main:
                m_kActiveWeapon = m_kMainWeaponData;
                break;
            case GWeapon.eWeaponParts.eWPPart_Sub:
                m_kActiveWeapon = m_kSubWeaponData;
                break;
        }
    }
    /// <summary>
    /// 활성화지역 상태 셋팅
    /// </summary>
    /// <param name="eSZone">지역 타입</param>
    public void SetActiveZoneType(GObjDefine.eActiveZone eSZone)
    {
        // None is treated as Town. This method reads m_kAnimTreeComp without the null check the
        // other animation setters use, so the tree must already be assigned.
        switch (eSZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_eActiveZone = GObjDefine.eActiveZone.eAZ_Town;
                // A blend time of 0 switches zones at once; the town branch is child 0 and the
                // battle branch is child 1.
                m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_kSelActiveZoneNode, 0, 0.0f);
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_eActiveZone = GObjDefine.eActiveZone.eAZ_Battle;
                m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_kSelActiveZoneNode, 1, 0.0f);
                break;
        }
    }
    /// <summary>
    /// 상체 모션 사용 여부 
    /// </summary>
    /// <param name="bAccptUpperMotion">on/off</param>
    public void SetAcceptUpperMotion(bool bAccptUpperMotion)
    {
        if (m_kAnimTreeComp == null) return;

        // False activates the single-base child and true the split-by-bone child, both blended
        // over 0.1 seconds; vNextActiveWork then runs on the per-bone node.
        if (!bAccptUpperMotion)
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_kCtrlDivBone, (int)GAnimNodeBlendPerBone.eChildNode.eOneBaseChild, 0.1f);
        else
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_kCtrlDivBone, (int)GAnimNodeBlendPerBone.eChildNode.eDiviBoneChild, 0.1f);
        // Runs after the child change so the per-bone node works with the newly chosen child.
        m_kAnimTreeComp.m_kCtrlDivBone.vNextActiveWork();
    }
    /// <summary>
    /// 상체 모션 타입 셋팅
    /// </summary>
    /// <param name="iType">모션 타입</param>
    public void SetAcceptUppderMotionType(int iType)
    {
        if (m_kAnimTreeComp == null) return;

        // iType goes unchecked straight to the upper-motion list as a child index.
        m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_CtrlUpperMotionNode, iType, 0.1f);
        m_kAnimTreeComp.m_kCtrlDivBone.vNextActiveWork();
    }
    /// <summary>
    /// 무기 상태 변경
    /// </summary>
    /// <param name="iWPNumber">무기 번호</param>
    /// <param name="eWS">변경할 상태</param>
    public void ChangeWeaponStatus(int iWPNumber, GAnimWeaponStatus.eStatusType eWS)
    {
        int iStatus = 0;
        // Maps Aim to PreShot, Shot, PostShot and Reload as 0 to 4; any other value keeps 0, the
        // Aim slot.
        switch (eWS)
        {
            case GAnimWeaponStatus.eStatusType.eStatus_Aim: iStatus = 0; break;
            case GAnimWeaponStatus.eStatusType.eStatus_PreShot: iStatus = 1; break;
            case GAnimWeaponStatus.eStatusType.eStatus_Shot: iStatus = 2; break;
            case GAnimWeaponStatus.eStatusType.eStatus_PostShot: iStatus = 3; break;
            case GAnimWeaponStatus.eStatusType.eStatus_Reload: iStatus = 4; break;
        }

        // The status index is worked out first, but nothing changes when no animation tree is set.
        if (m_kAnimTreeComp == null) return;

        // Chooses the weapon's branch, then that weapon's status child. iWPNumber must be a valid
        // index into m_akWeaponStatus.
        m_kAnimTreeComp.m_WeaponSelecteListNode.vActiveChildIndex(iWPNumber, 0f);
        m_kAnimTreeComp.m_akWeaponStatus[iWPNumber].vActiveChildIndex(iStatus, 0f);
        m_kAnimTreeComp.m_kCtrlDivBone.vNextActiveWork();
    }
    /// <summary>
    /// 정지 셋팅
    /// </summary>
    public void SetupStop()
    {
        // Changes only the status and movement direction fields; the animation tree is left as it
        // is.
        eCharStatus = GObjDefine.eCharStatus.eCS_Stop;
        m_eMoveDir = GObjectTransform.eEMoveDir.eMD_Stationary;
        m_eRealMoveDir = GObjectTransform.eRealMoveDir.eRMD_None;
    }
    /// <summary>
    /// 기본 셋팅
    /// </summary>
    public void SetIdle()
    {
        // The status is recorded even when there is no animation tree to update.
        eCharStatus = GObjDefine.eCharStatus.eCS_Idle;
        if (m_kAnimTreeComp == null) return;

        // Same zone rule as SetActiveZoneType: None and Town use the town status node, Battle uses
        // the battle node.
        switch (m_eActiveZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                break;
        }

        if (m_kAnimTreeComp != null) 
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, m_iAniState_Idel, 0.1f);
    }
    /// <summary>
    /// 캐릭터 걷기 셋팅
    /// </summary>
    public void SetCharWalking()
    {
        eCharStatus = GObjDefine.eCharStatus.eCS_Walk;

        if (m_kAnimTreeComp == null) return;

        switch (m_eActiveZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                break;
        }

        if (m_kAnimTreeComp != null) 
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, m_iAniState_Walk, 0.1f);
    }
    /// <summary>
    /// 캐릭터 달리기 셋팅
    /// </summary>
    public void SetCharRunning()
    {
        eCharStatus = GObjDefine.eCharStatus.eCS_Run;

        if (m_kAnimTreeComp == null) return;

        switch (m_eActiveZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                break;
        }

        if (m_kAnimTreeComp != null) 
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, m_iAniState_Run, 0.1f);
    }
    /// <summary>
    /// 캐릭터 회전 셋팅.
    /// </summary>
    public void SetCharRotation()
    {
         // Unlike the other state setters, eCharStatus is left unchanged; only the animation
         // switches to m_iAniState_Rot.
         if (m_kAnimTreeComp == null) return;

         switch (m_eActiveZone)
         {
             case GObjDefine.eActiveZone.eAZ_None:
             case GObjDefine.eActiveZone.eAZ_Town:
                 m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                 break;
             case GObjDefine.eActiveZone.eAZ_Battle:
                 m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                 break;
         }

        if (m_kAnimTreeComp != null) 
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, m_iAniState_Rot, 0.1f);
    }
    public void SetCharJump()
    {
        eCharStatus = GObjDefine.eCharStatus.eCS_Jump;

        if (m_kAnimTreeComp == null) return;

        switch (m_eActiveZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                break;
        }

        if (m_kAnimTreeComp != null) 
        {
            // The upper-body split is switched off before the full-body state starts, so the
            // upper-body layer no longer applies.
            SetAcceptUpperMotion(false);
            // Jump uses the fixed child 3 of the status node instead of an m_iAniState_* index;
            // Roll uses 4 and Skill uses 6.
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, 3, 0.1f);
        }
    }
    public void SetCharRoll()
    {
        eCharStatus = GObjDefine.eCharStatus.eCS_Roll;

        if (m_kAnimTreeComp == null) return;

        switch (m_eActiveZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                break;
        }

        if (m_kAnimTreeComp != null)
        {
            SetAcceptUpperMotion(false);
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, 4, 0.1f);
        }
    }

    public void SetCharSkill(int iSkill)
    {
        // The status, skill number and flag are set before the tree check, so they change even
        // with no animation tree.
        eCharStatus = GObjDefine.eCharStatus.eCS_UseSkill;
        m_iSkillNumber = iSkill;
        m_bUseSkill = true;

        if (m_kAnimTreeComp == null) return;

        switch (m_eActiveZone)
        {
            case GObjDefine.eActiveZone.eAZ_None:
            case GObjDefine.eActiveZone.eAZ_Town:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInTownCharStatusNode;
                break;
            case GObjDefine.eActiveZone.eAZ_Battle:
                m_kwAnimBlendNode = m_kAnimTreeComp.m_kInBattleCharStatusNode;
                break;
        }

        if (m_kAnimTreeComp != null) 
        {
            SetAcceptUpperMotion(false);
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, 6, 0.1f);
            // After the status node goes to its skill child, iSkill picks the entry in the skill
            // list node.
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_SkillListNode, iSkill, 0.1f);
        }
    }

    public void SetCharDie(int iSelNode)
    {
        // The status becomes Die even when iSelNode is negative; the battle status node is then
        // used whatever m_eActiveZone is.
        eCharStatus = GObjDefine.eCharStatus.eCS_Die;
        if (m_kAnimTreeComp != null)
        {
            if(iSelNode >= 0)
                m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_kInBattleCharStatusNode, iSelNode, 0.1f);
        }
    }

    public void SetCharAttack(bool bLongAtt)
    {
        // Long attacks pick child 1 of the attack mode node and the first long-attack entry; short
        // attacks pick child 0 and the first short-attack entry, both switching at once.
        if (bLongAtt)
        {
            eCharStatus = GObjDefine.eCharStatus.eCS_LongAttack;
            if (m_kAnimTreeComp == null) return;
            m_kAnimTreeComp.m_kInBattleAttackModeNode.vActiveChildIndex(1, 0.0f);
            m_kAnimTreeComp.m_InBattleRandLongAttackNode.vActiveChildIndex(0, 0.0f);
        }
        else
        {
            eCharStatus = GObjDefine.eCharStatus.eCS_ShortAttack;
            if (m_kAnimTreeComp == null) return;
            m_kAnimTreeComp.m_kInBattleAttackModeNode.vActiveChildIndex(0, 0.0f);
            m_kAnimTreeComp.m_InBattleRandShortAttackNode.vActiveChildIndex(0, 0.0f);
        }

        // Attacks always go through the battle status node, whatever the zone.
        if (m_kAnimTreeComp != null) 
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kAnimTreeComp.m_kInBattleCharStatusNode, m_iAniState_Attack, 0.1f);
    }

    public void SetCharDamage()
    {
        eCharStatus = GObjDefine.eCharStatus.eCS_Damage;

        // Reuses m_kwAnimBlendNode from the last state setter, so which node gets
        // m_iAniState_Damage depends on the order of earlier calls; the 0 blend time switches at
        // once.
        if (m_kAnimTreeComp != null) 
            m_kAnimTreeComp.m_kAnimTree.ActiveChildIndex(m_kwAnimBlendNode, m_iAniState_Damage, 0.0f);
    }

    public bool CreateNavAgentSys()
    {
        // At most one nav agent per player: returns false and keeps the existing one.
        if (m_kNavSys != null)
            return false;

        m_kNavSys = new GNavAgentSys();
        // The agent is bound to this object's m_kTransform, so that transform must be set first.
        m_kNavSys.Create(m_kTransform);

        return true;
    }

    public void DeleteNavAgentSys()
    {
        if (m_kNavSys == null)
            return;

        m_kNavSys.Release();
        m_kNavSys = null;
    }

    public virtual bool vPrevShotWork()
    {
        return true;
    }
    public virtual void vNextShotWork()
    {
    }

    public void InsertSurroundPlayer(GPlayerModelObject kPlayer)
    {
        // The indexer stores or overwrites under the same user key, so the same player is never
        // listed twice.
        m_kSurroundPlayerList[kPlayer.m_iUserKey] = kPlayer;
    }
    public void DeleteSurroundPlayer(GPlayerModelObject kPlayer)
    {
        // Removing a key that is not present does nothing. Both methods need the table from
        // vCreate.
        m_kSurroundPlayerList.Remove(kPlayer.m_iUserKey);
    }
}
