/*
 * Tracks up to eMax_Slot equipped purchased items in an ArrayList whose index is the slot number,
 * and mirrors each equip or release into GSaveGameData. Equipping appends at index Count, while
 * releasing removes by index, so RemoveAt shifts later entries down by one. Toggling the inventory
 * view pauses game time through Time.timeScale and passes the view state to the GUI manager and
 * the joypad.
 */
using UnityEngine;
using System.Collections;

//------------------------------
//Class 	: GInventory
//Date	: 2012. 05. 06
//2012. 05. 15 -Setup item range
//-----------------------------

//-----------------Desc.----------------------------------------------
/*
 *@brief:
 *  -Inventory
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
public class GInventory
{
    /// <summary>
    /// Capacity of the equipment list, checked by InsertEquipmentItemFromBuyIitem.
    /// </summary>
    public const int eMax_Slot = 3;
    

    /// <summary>
    /// -1 means no slot is selected; ResetData puts it back to -1.
    /// </summary>
    public int            			m_iEquipSlot = -1;
    public bool					m_bViewInen;
    public System.Collections.ArrayList 	m_kEquipmentSlot;
    public GGameItem.stGameItem  	m_kEquipGameItem;

    /// <summary>
    /// Sized to eMax_Slot in Create and zeroed per slot by ResetData, so ResetData needs Create to
    /// have run first.
    /// </summary>
    private stWeaponStatus[]	m_akWeaponStatus;
    /// <summary>
    /// Scratch field shared by InsertEquipmentItemFromBuyIitem and GetEquipmentItemModel; the
    /// insert sets it to null after it succeeds.
    /// </summary>
    private GSaveGameData.GBuyItemNode m_kwBuyItemNode;
    private GGameItem.stGameItem m_kwGameItem;

    #region ___-Singleton-_____________________________________________________
    static private GInventory   ms_Instance = null;
    static public GInventory ms_Inst
    {
        get { return ms_Instance; }
    }
    static public bool sCreateInstance()
    {
        ms_Instance = new GInventory();
        ms_Instance.Create();
        return true;
    }
    static public void sRelease()
    {
        ms_Instance.Release();
        ms_Instance = null;
    }
    #endregion

    public void Create()
    {
        m_kEquipmentSlot = new System.Collections.ArrayList();
        m_akWeaponStatus = new stWeaponStatus[eMax_Slot];
    }

    public void Release()
    {
        m_kEquipmentSlot.Clear();
        m_kEquipmentSlot = null;
        m_akWeaponStatus = null;
    }

    public void ResetData()
    { 
        m_iEquipSlot = -1;
        for (int i = 0; i < eMax_Slot; i++)
            InitWeaponStatus(ref m_akWeaponStatus[i]);
    }

    public void SetEmptySlotList()
    {
        m_kEquipmentSlot.Clear();
    }

    private void InitWeaponStatus(ref stWeaponStatus kWStatus)
    { 
        kWStatus.m_bFirstSetup = false;
        kWStatus.m_iMagazineCount = 0;
        kWStatus.m_iCurMagazineCount = 0;
        kWStatus.m_iEquipBulletCount = 0;
        kWStatus.m_iCurBulletCount = 0;
    }

    //-Buy item을 장착한다.
    public bool InsertEquipmentItemFromBuyIitem(string strBuyItemKey, bool bPrint)
    { 
        // With eMax_Slot 3, an insert made while Count is already 3 fails here, and the message
        // uses game string 5 when bPrint is set.
        if(m_kEquipmentSlot.Count >= eMax_Slot)
        {
            if (bPrint)
            {
                GCommonValues.swsValue = string.Format(
                    GLocalLangMgr.ms_Inst.GetGameString(5));
                GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 1.0f);
            }
            return false;
        }

        // The slot key comes from the current Count, so the first item on an empty list gets the
        // key for slot 0.
        string strSlotKey = GSaveGameData.ms_Inst.ConvertStringFromInventorySlotNumber(m_kEquipmentSlot.Count);
        if (GSaveGameData.ms_Inst.GetBuyItemNode(strBuyItemKey
            , ref m_kwBuyItemNode))
        {
            m_kwBuyItemNode.m_IsEquip = true;
            m_kwBuyItemNode.m_iSlot = m_kEquipmentSlot.Count;
            m_kwBuyItemNode.m_strEqSlot = strSlotKey;
            m_kEquipmentSlot.Add(m_kwBuyItemNode);
            GSaveGameData.ms_Inst.InsertEquipmentItem(ref m_kwBuyItemNode);
        }
        else
        {
            // No such bought item: nothing is equipped, printed or reported as done.
            return false;
        }

        if (bPrint)
        {
            GCommonValues.swsValue = string.Format(
                GLocalLangMgr.ms_Inst.GetGameString(6), (m_kwBuyItemNode.m_iSlot + 1));
            GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 1.0f);
        }
        m_kwBuyItemNode = null;
        return true;
    }

    public void ReleaseEquipmentItem(int iSlot, bool bPrint)
    { 
        // Only the upper bound is checked; a negative slot reaches RemoveAt, which throws
        // ArgumentOutOfRangeException.
        if(iSlot > m_kEquipmentSlot.Count - 1)
            return;

        m_kEquipmentSlot.RemoveAt(iSlot);
        // The save data is released at the same index and then refreshed, so the saved list
        // follows the local list.
        GSaveGameData.ms_Inst.ReleaseEquipmentItem(iSlot);

        GSaveGameData.ms_Inst.UpdateEquipmentItem();

        if (!bPrint)
            return;
        GCommonValues.swsValue = string.Format(
            GLocalLangMgr.ms_Inst.GetGameString(7), (iSlot + 1));
        GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 1.0f);
    }

    public GameObject GetEquipmentItemModel(int iSlot)
    {
        // Same bound check as ReleaseEquipmentItem; an out-of-range slot logs and returns null.
        if (iSlot > m_kEquipmentSlot.Count - 1)
        {
            Debug.Log("<GInventory>Error::SetEquipmentItemModel::Empty Item!!");
            return null;
        }

        m_kwBuyItemNode = (GSaveGameData.GBuyItemNode)m_kEquipmentSlot[iSlot];
        m_kwGameItem = m_kwBuyItemNode.m_kGameItem;

        GameObject kPrefab = null;

        return GResourceManager.ms_Inst.CreateObject(kPrefab);
    }

    public bool SetEquipmentWeponItem(int iSlot)
    { 
        return true;
    }

    //Inventory function
    public void ToggleInventory()
    {
        m_bViewInen = !m_bViewInen;
        // A time scale of 0 stops time-scaled updates while the inventory is open, and 1 restores
        // normal speed.
        Time.timeScale = (m_bViewInen)? 0.0f : 1.0f ;
        ResetOnOff();
    }

    public void OffInventory()
    {
        m_bViewInen = false;
        Time.timeScale = 1.0f ;
        ResetOnOff();
    }

    private void ResetOnOff()
    {
        // The GUI gets the view flag, while the joypad gets its opposite, so it is off while the
        // inventory is shown.
        GGUIManager.ms_Inst.SetGUICtrlParam(GGUIManager.eGUICtrlParam.eParam_Iventory,
                m_bViewInen);
        SetActiveJoypad(!m_bViewInen);
    }

    /// <summary>
    /// One per slot; every field is zeroed by InitWeaponStatus.
    /// </summary>
    private struct stWeaponStatus
    { 
        public bool                   m_bFirstSetup;
        public int                    m_iMagazineCount;
        public int                    m_iCurMagazineCount;
        public int                    m_iEquipBulletCount;
        public int                    m_iCurBulletCount;
    }

    public void SetActiveJoypad(bool bActive)
    {
    }
}
