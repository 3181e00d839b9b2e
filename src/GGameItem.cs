/*
 * Builds and tests stGameItem records, each describing one owned item whose type tag says which of
 * its three data copies is meaningful. Each generator sets the tag, copies the matching entry out
 * of GGameDataDB.ms_Inst, and for weapon and etc items stamps the buy time and an expiration date.
 */
using UnityEngine;

//------------------------------
//Class 	: GGameItem
//Date	: 2012. 05. 06
//-----------------------------

//-----------------Desc.----------------------------------------------
/*
 *@brief:
 *  -Game item struct
 */
//--------------------------------------------------------------------
public class GGameItem
{
    public struct stGameItem
    { 
        public GGameDataDB.eItemType                eItemType;

        public GGameDataDB.stSuitsItem              m_kSuits;
        public GGameDataDB.stWeaponItem             m_kWeapon;
        public GGameDataDB.stEtcItem                m_kEtc;

        public System.DateTime                      m_kBuyDate;
        public System.DateTime                      m_kExpirationDate;
    }

    //-유무 확인
    public static bool  sIsSetupItem(ref stGameItem kGameItem)
    { 
        // A default struct has eItemType 0, which is eType_None, so a zeroed record reads as not
        // set up.
        return !(kGameItem.eItemType == GGameDataDB.eItemType.eType_None);
    }

    public static void  sInitializationItem(ref stGameItem kGameItem)
    {
        // Only the tag is reset; the copied data and dates stay as they were.
        kGameItem.eItemType = GGameDataDB.eItemType.eType_None;
    }

    public static void sGenGameItem(ref stGameItem kGameItem, int iID)
    { 
        // Weapon types read the weapon table and Etc types the etc table. Suits and any other type
        // fall through with no change.
        switch (kGameItem.eItemType)
        { 
            case GGameDataDB.eItemType.eType_Weapon:
                GGameItem.sGenWeaponGameItem(ref kGameItem, iID);
            break;
            case GGameDataDB.eItemType.eType_Etc:
                GGameItem.sGenEtcGameItem(ref kGameItem, iID);
            break;
        }
    }

    public static void sGenSuitsGameItem(ref stGameItem kGameItem, int iID)
    { 
        kGameItem.eItemType = GGameDataDB.eItemType.eType_Suits;
        // The tag is set even when the lookup fails, and m_kSuits then keeps its earlier contents.
        GGameDataDB.ms_Inst.GetSuitsGameItemFromList(iID
            , ref kGameItem.m_kSuits);
    }

    public static void sGenWeaponGameItem(ref stGameItem kGameItem, int iID)
    { 
        kGameItem.eItemType = GGameDataDB.eItemType.eType_Weapon;
        GGameDataDB.ms_Inst.GetWeaponInfoFromList(iID
            , ref kGameItem.m_kWeapon);
        kGameItem.m_kBuyDate = System.DateTime.Now;
        // With every shown weapon's m_iExpiredDay at 5000, expiration lands 5000 days after the
        // local purchase time.
        kGameItem.m_kExpirationDate = kGameItem.m_kBuyDate.AddDays(
            kGameItem.m_kWeapon.m_iExpiredDay);
    }

    public static void sGenEtcGameItem(ref stGameItem kGameItem, int iID)
    { 
        kGameItem.eItemType = GGameDataDB.eItemType.eType_Etc;
        GGameDataDB.ms_Inst.GetEtcInfoFromList(iID
            , ref kGameItem.m_kEtc);
        kGameItem.m_kBuyDate = System.DateTime.Now;
        kGameItem.m_kExpirationDate = kGameItem.m_kBuyDate.AddDays(
            kGameItem.m_kEtc.m_iExpiredDay);
    }
}
