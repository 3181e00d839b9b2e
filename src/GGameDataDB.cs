/*
 * Holds item and monster tables in memory as Hashtables keyed by integer ID, each filled from a
 * hard-coded array of value structs. Each Set method fills a fixed-size array through SetValue and
 * then stores every element under its m_ID, so a later element with the same ID replaces an
 * earlier one. The Get methods copy an entry out through a ref parameter and return false when the
 * ID is absent, leaving the caller's value as it was. One shared instance is reached through
 * ms_Inst once sCreateInstance has run.
 */
using UnityEngine;
using System.Collections;

//------------------------------
//Class 	: GGameDataDB
//Date	: 2012. 05. 05
//-----------------------------

//-----------------Desc.----------------------------------------------
/*
 *@brief:
 *  -Test game db struct
 */
//--------------------------------------------------------------------

//----Method summary----------------------
/*
 * 1. sCreateInstance()
 * 2. sRelease()
 * 3. Create()
 * 4. Release()
 */
//----------------------------------------
public class GGameDataDB
{
    /// <summary>
    /// Value type, so the Hashtable keeps a boxed copy and a struct obtained from
    /// GetSuitsGameItemFromList can be changed without touching the table.
    /// </summary>
    public struct stSuitsItem
    {
        public int      m_ID;
        public string   m_strName;
        public string   m_strPath;

        public float    m_fDefRate;

        public int      m_iPrice;
        public int      m_iSellable;

        /// <summary>
        /// SetValue never assigns the two textures, so an entry built only through it keeps both of
        /// them null.
        /// </summary>
        public Texture2D m_kTexIcon;
        public Texture2D m_kExpressionIcon;

        public int      m_iExpiredDay;

        /// <summary>
        /// Called on an array element in place, such as DefaultItemTable[0], so it fills the stored
        /// element rather than a temporary copy.
        /// </summary>
        public void SetValue(int iID, string ItemName, string ItemPath,
            float fDR, int iP, int iSel, int iExpiredDay)
        {
            m_ID = iID;
            m_strName = ItemName;
            m_strPath = ItemPath;
            m_fDefRate = fDR;
            m_iPrice = iP;
            m_iSellable = iSel;
            m_iExpiredDay = iExpiredDay;
        }
    }

    /// <summary>
    /// Must be created before SetSuitsItemDB or GetSuitsGameItemFromList runs, because both use it
    /// directly.
    /// </summary>
    public System.Collections.Hashtable 		m_kSuitsItemDB;

    public void SetSuitsItemDB()
    {
        stSuitsItem[] DefaultItemTable = new stSuitsItem[1];
        DefaultItemTable[0].SetValue(
            0, "기본슈츠", "BaseSuits", 0.09f, 0, 0, 5);

        // The indexer overwrites an existing key where Hashtable.Add would throw, so calling this
        // method a second time just refreshes entry 0.
        foreach(stSuitsItem item in DefaultItemTable)
            m_kSuitsItemDB[item.m_ID] = item;
    }

    /// <summary>
    /// Contains is checked before the unboxing cast, so an unknown ID returns false and kOutItem
    /// keeps the caller's value.
    /// </summary>
    public bool GetSuitsGameItemFromList(int iID, ref stSuitsItem kOutItem)
    { 
        if(!m_kSuitsItemDB.Contains(iID))
            return false;
        kOutItem = (stSuitsItem)m_kSuitsItemDB[iID];
        return true;
    }

    /// <summary>
    /// Filled by SetMosterDBInfo and read back by GetMonsterInfoFromList; every field is set
    /// through SetValue.
    /// </summary>
    public struct stMonsterNode
    { 
        public int                  m_ID;
        public string               m_strName;
        public string               m_strPath;
        public int                  m_iMaxHP;

        public float                m_fDetectRange;
        public float                m_fShortAttDis;
        public float                m_fLongAttDis;

        public float                m_fDefenceRate;
        public float                m_fAttackRate;

        public float                m_fMoveSpeed;
        public float                m_fRotSpeed;

        public GProcessAi.eAttackType m_eAttType;
        public int                  m_iShapeType;
        public float                m_fFrontCheckDis;
        public int                  m_iGainScore;

        public void SetValue(int ID, string strName, string strPath, 
            int iHP, float fDetectRange, float fShortDis, float fLongDis, 
            float fDefRate, float fAttRate, float fMoveSpeed, 
            float fRotSpeed, GProcessAi.eAttackType eAttType, int iShapeType,
            float fFrontCheckDis, int iGainScore)
        {
            m_ID = ID;
            m_strName = strName;
            m_strPath = strPath;
            m_iMaxHP = iHP;
            m_fDetectRange = fDetectRange;
            m_fShortAttDis = fShortDis;
            m_fLongAttDis = fLongDis;
            m_fDefenceRate = fDefRate;
            m_fAttackRate = fAttRate;
            m_fMoveSpeed = fMoveSpeed;
            m_fRotSpeed = fRotSpeed;
            m_eAttType = eAttType;
            m_iShapeType = iShapeType;
            m_fFrontCheckDis = fFrontCheckDis;
            m_iGainScore = iGainScore;
        }
    }

    public struct stWeaponItem
    { 
        public int                      m_ID;
        public string                   m_strName;
        public string                   m_strPath;

        public GWeapon.eWeapon_Type     m_eWpType;
        public GWeapon.eWeapon_kind     m_eWpKind;
        public GWeapon.eBullet_Action_Type  m_eBulletActType;

        public float                    m_fDamageRate;
        public string                   m_strDamageRate;

        public int                      m_iMagazineCount;
        public int                      m_iEquipBulletCount;

        public float                    m_fBulletSpeed;
        public float                    m_fTagertDis;

        public int                      m_iExpiredDay;
        public int                      m_iPrice;

        public void SetValue(int ID, string strName, string strPath,
            GWeapon.eWeapon_Type eWpType, GWeapon.eWeapon_kind eWpKind,
            GWeapon.eBullet_Action_Type eBulletActType,
            float fDamageRate, string strDamageRate, int iMagazineCount,
            int iEquipBulletCount, float fBulletSpeed, float fTagertDis,
            int iExpiredDay, int iPrice)
        { 
            m_ID = ID;
            m_strName = strName;
            m_strPath = strPath;
            m_eWpType = eWpType;
            m_eWpKind = eWpKind;
            m_eBulletActType = eBulletActType;
            m_fDamageRate = fDamageRate;
            m_strDamageRate = strDamageRate;
            m_iMagazineCount = iMagazineCount;
            m_iEquipBulletCount = iEquipBulletCount;
            m_fBulletSpeed = fBulletSpeed;
            m_fTagertDis = fTagertDis;
            m_iExpiredDay = iExpiredDay;
            m_iPrice = iPrice;
        }
    }

    public enum eEtcType
    { 
        /// <summary>
        /// eEtc_Hp takes the value 1; every entry in SetEtcDBInfo uses it.
        /// </summary>
        eEtc_None       = 0
        , eEtc_Hp      
    }

    public struct stEtcItem
    {
        public int                      m_ID;
        public string                   m_strName;
        public string                   m_strPath;
        public eEtcType                 m_eEtcType;
        public float                    m_fApplyRate;
        public string                   m_strApplyRate;
        public int                      m_iCount;
        public int                      m_iExpiredDay;
        public int                      m_iPrice;

        public void SetValue(int ID, string strName, string strPath,
            eEtcType eEtcType, float fApplyRate, string strApplyRate,
            int iCount, int iExpiredDay, int iPrice)
        {
            m_ID = ID;
            m_strName = strName;
            m_strPath = strPath;
            m_eEtcType = eEtcType;
            m_fApplyRate = fApplyRate;
            m_strApplyRate = strApplyRate;
            m_iCount = iCount;
            m_iExpiredDay = iExpiredDay;
            m_iPrice = iPrice;
        }
    }

    /// <summary>
    /// Only m_kWeaponDB and m_kEtcDB are created in Create; the monster table must be created
    /// before its Set or Get methods run.
    /// </summary>
    public System.Collections.Hashtable 		m_kMonsterDB;
    public System.Collections.Hashtable 		m_kWeaponDB;
    public System.Collections.Hashtable 		m_kEtcDB;
    

    #region ___-Singleton-_____________________________________________________
    /// <summary>
    /// Set by sCreateInstance and cleared by sRelease; ms_Inst is null before the first create.
    /// </summary>
    static private GGameDataDB   ms_Instance = null;
    static public GGameDataDB ms_Inst
    {
        get { return ms_Instance; }
    }
    /// <summary>
    /// Each call builds a new instance and rebuilds its tables, replacing any earlier one, and it
    /// always returns true.
    /// </summary>
    static public bool sCreateInstance()
    {
        ms_Instance = new GGameDataDB();
        ms_Instance.Create();
        return true;
    }
    /// <summary>
    /// Calls Release on the current instance, so with no instance ms_Instance is null and the call
    /// throws NullReferenceException.
    /// </summary>
    static public void sRelease()
    {
        ms_Instance.Release();
        ms_Instance = null;
    }
    #endregion            

    #region ___common_method_chunk_____________________________________________
    public void Create()
    {
        // The weapon and etc tables are built at startup; the suits and monster tables are left
        // unfilled here.
        m_kWeaponDB = new System.Collections.Hashtable();
        SetWeaponDBInfo();
        m_kEtcDB = new System.Collections.Hashtable();
        SetEtcDBInfo();
    }


    /// <summary>
    /// Only the weapon table is cleared and set to null here.
    /// </summary>
    public void Release()
    {
        m_kWeaponDB.Clear();
        m_kWeaponDB = null;
    }
    #endregion

    //-Set mosert db
    public void SetMosterDBInfo()
    {
        // After the fields listed in the comment below come the attack type, shape type, front
        // check distance and gained score. For example, aMons[2] gives HP 30, detect range 10,
        // short distance 5, long distance 5, defence 1.5, attack 20, move speed 3, rotation speed
        // 5, short attack, shape 0, front check 3 and score 150.
        stMonsterNode[] aMons = new stMonsterNode[4];
        //0.키값(번호) 1.몹이름 2.리소스 경로 3.MaxHP 4.탐지범위 
        //5.근접공격거리 6.원거리공격거리 7.방어력 8.데미지량 9.이동속도 
        //10.회전속도
        aMons[0].SetValue(0, "워크맨", "Walkman", 5, 5.0f, 1.2f, 5.0f, 1.0f, 
            10.0f, 4.0f, 7.0f, GProcessAi.eAttackType.eAtt_Short, 0, 10.0f, 100);

        aMons[1].SetValue(1, "슈퍼 워크맨", "SuperWalkman", 10, 10.0f, 1.5f
            , 5.0f, 1.5f, 15.0f, 5.0f, 8.0f, GProcessAi.eAttackType.eAtt_Short
            , 0, 10.0f, 200);

        aMons[2].SetValue(2, "익스플로어", "Exploder", 30, 10.0f, 5.0f
            , 5.0f, 1.5f, 20.0f, 3.0f, 5.0f, GProcessAi.eAttackType.eAtt_Short
            , 0, 3.0f, 150);

        aMons[3].SetValue(3, "워크맨Z", "Walkman_Z", 8, 4.5f, 1.2f
           , 5.0f, 1.0f, 30.0f, 4.0f, 7.0f, GProcessAi.eAttackType.eAtt_Short
           , 0, 10.0f, 100);

        // Keys become 0 to 3, the same values as the array indices.
        foreach (stMonsterNode item in aMons)
            m_kMonsterDB[item.m_ID] = item;

    }

    //-Set weapon Item
    public void SetWeaponDBInfo()
    { 
        // IDs 0 to 7 match the weapon IDs handled by the switch in GApplyGameItem.ApplyItem, which
        // reads m_kWeapon.m_ID from the bought item.
        stWeaponItem[] aWps = new stWeaponItem[8];

        // Arguments after the three enums are: damage rate, damage text, magazine count, equipped
        // bullet count, bullet speed, target distance, expiry days and price. For aWps[1] that is
        // rate 4, text "Bottom explosion", magazine 2, bullets 2, speed 0, distance 0, 5000 days
        // and price 200.
        aWps[0].SetValue(0, "FreeBomb", "FreeBomb", GWeapon.eWeapon_Type.eWPT_Throw, 
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            1.0f, "Bottom explosion", 3, 3, 0, 0, 5000, 0);
        // Entries 1 to 3 share the name and path "D Bomb" and differ only in their counts (2, 3
        // and 5) and prices (200, 300 and 400), so the ID is the only way to tell them apart.
        aWps[1].SetValue(1, "D Bomb", "D Bomb", GWeapon.eWeapon_Type.eWPT_Throw, 
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            4.0f, "Bottom explosion", 2, 2, 0, 0, 5000, 200);
        aWps[2].SetValue(2, "D Bomb", "D Bomb", GWeapon.eWeapon_Type.eWPT_Throw, 
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            4.0f, "Bottom explosion", 3, 3, 0, 0, 5000, 300);
        aWps[3].SetValue(3, "D Bomb", "D Bomb", GWeapon.eWeapon_Type.eWPT_Throw, 
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            4.0f, "Bottom explosion", 5, 5, 0, 0, 5000, 400);

        aWps[4].SetValue(4, "T Bomb", "T Bomb", GWeapon.eWeapon_Type.eWPT_Throw,
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            8.0f, "Top explosion", 3, 3, 0, 0, 5000, 300);
        aWps[5].SetValue(5, "T Bomb", "T Bomb", GWeapon.eWeapon_Type.eWPT_Throw,
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            8.0f, "Top explosion", 5, 5, 0, 0, 5000, 400);

        // ID 6 is the one ApplyItem answers with 60 added game seconds, and ID 7 the one it
        // answers with the freeze block command.
        aWps[6].SetValue(6, "Time+60", "Time+60", GWeapon.eWeapon_Type.eWPT_Throw,
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            10.0f, "+60 sec", 10, 10, 0, 0, 5000, 300);
        aWps[7].SetValue(7, "Freeze+20", "Freeze+20", GWeapon.eWeapon_Type.eWPT_Throw,
            GWeapon.eWeapon_kind.eWPK_Grenade, GWeapon.eBullet_Action_Type.eBAT_Blasting,
            10.0f, "Bubble is freeze", 10, 10, 0, 0, 5000, 300);

        // After this loop the table holds 8 entries, which is what GetGameItemCount reports for
        // eType_Weapon.
        foreach (stWeaponItem item in aWps)
            m_kWeaponDB[item.m_ID] = item;
    }

    //-Set Etc item
    public void SetEtcDBInfo()
    { 
        // Arguments after the path are: etc type, apply rate, apply text, count, expiry days and
        // price. The integer rates such as 10 convert implicitly to the float fApplyRate.
        stEtcItem[] aEtcs = new stEtcItem[4];
        aEtcs[0].SetValue(0, "Time+10"
            , "Time+10", eEtcType.eEtc_Hp, 10, "+10", 50, 5000, 0);
        aEtcs[1].SetValue(1, "Time+30", 
            "Time+30", eEtcType.eEtc_Hp, 30, "+30", 50, 5000, 0);
        aEtcs[2].SetValue(2, "Time+60", 
            "Time+60", eEtcType.eEtc_Hp, 60, "+60", 50, 5000, 0);
        // Same name, rate and text as entry 2; only the count differs, 100 instead of 50.
        aEtcs[3].SetValue(3, "Time+60", 
            "Time+60", eEtcType.eEtc_Hp, 60, "+60", 100, 5000, 0);


        foreach (stEtcItem item in aEtcs)
            m_kEtcDB[item.m_ID] = item;
    }

    /// <summary>
    /// Reads m_kMonsterDB, which Create leaves unbuilt, so SetMosterDBInfo must have run on a
    /// created table first.
    /// </summary>
    public bool GetMonsterInfoFromList(int iID, ref stMonsterNode kOutNode)
    {
        if (!m_kMonsterDB.Contains(iID))
            return false;
        kOutNode = (stMonsterNode)m_kMonsterDB[iID];
        return true;
    }

    public bool GetWeaponInfoFromList(int iID, ref stWeaponItem kOutNode)
    {
        if (!m_kWeaponDB.Contains(iID))
            return false;
        kOutNode = (stWeaponItem)m_kWeaponDB[iID];
        return true;
    }

    /// <summary>
    /// Contains is checked before the cast, so an unknown ID returns false and kOutNode keeps the
    /// caller's value.
    /// </summary>
    public bool GetEtcInfoFromList(int iID, ref stEtcItem kOutNode)
    {
        if (!m_kEtcDB.Contains(iID))
            return false;
        kOutNode = (stEtcItem)m_kEtcDB[iID];
        return true;
    }

    /// <summary>
    /// eType_None is 0, so a zero-initialised stGameItem counts as no item; the other members run
    /// from 1 to 4.
    /// </summary>
    public enum eItemType
    { 
        eType_None      =       0       
        , eType_Suits   
        , eType_Weapon
        , eType_Etc
        , eType_Skill
    }

    /// <summary>
    /// Only eType_Weapon is counted; every other type, including eType_Etc, gives 0.
    /// </summary>
    public int GetGameItemCount(eItemType eItemType)
    { 
        int iResult = 0;
        switch (eItemType)
        {
            case eItemType.eType_Weapon:
                iResult = m_kWeaponDB.Count;
            break;
        }

        return iResult;
    }
}
