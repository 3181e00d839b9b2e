using UnityEngine;

//------------------------------
//Class 	: GApplyGameItem
//Date	: 2012. 05. 10
//2012. 05. 12 -Insert expire set.
//2012. 05. 15 -Setup item range
//-----------------------------

//-----------------Desc.----------------------------------------------
/*
 *@brief:
 *  -Apply game item
 */
//--------------------------------------------------------------------

//----Method summary----------------------
/*
 * 1. sCreateInstance()
 * 2. sRelease()
 * 3. Create()
 * 4. Release()
 * 5. ApplyItem(GSaveGameData.GBuyItemNode) Apply game item.
 * 
 */
//----------------------------------------
public class GApplyGameItem
{
    /// <summary>
    /// Scratch payload reused on every ApplyItem call; fields set by an earlier item stay as they
    /// were unless the current case overwrites them.
    /// </summary>
    private GBlockManager.stApplyItem       m_kwApplyItem;

    #region ___-Singleton-_____________________________________________________
    static private GApplyGameItem   ms_Instance = null;
    static public GApplyGameItem ms_Inst
    {
        get { return ms_Instance; }
    }
    static public bool sCreateInstance()
    {
        if (ms_Instance != null)
            return false;
        ms_Instance = new GApplyGameItem();
        ms_Instance.Create();
        return true;
    }
    static public void sRelease()
    {
        if (ms_Instance == null)
            return;
        ms_Instance.Release();
        ms_Instance = null;
    }
    #endregion

    public void Create()
    { 
    }

    public void Release()
    {
    }

    public void ApplyItem(GSaveGameData.GBuyItemNode kItemNode)
    { 
        // CheckItemCount already spends one use, so when it returns true the item is consumed
        // (and saved below) even if the ID matches no case below.
        if(!CheckItemCount(kItemNode))
            return;

        m_kwApplyItem.m_iItemID = kItemNode.m_kGameItem.m_kWeapon.m_ID;    

        switch (kItemNode.m_kGameItem.m_kWeapon.m_ID)
        { 
            case 0:
            // ID 0 clears the rectangle (0,4)-(7,7); IDs 1-3 use (0,6)-(7,7) and IDs 4-5 use
            // (0,0)-(7,1).
            m_kwApplyItem.m_kItemApplyRC.SetRect(0, 4, 7, 7);
            GBlockManager.ms_Inst.SetUseItemCommand(
                GBlockManager.eGameCommand.eCmd_Item_UseBomb, ref m_kwApplyItem);
		    break;

            case 1:
            case 2:
            case 3:
            m_kwApplyItem.m_kItemApplyRC.SetRect(0, 6, 7, 7);
            GBlockManager.ms_Inst.SetUseItemCommand(
                GBlockManager.eGameCommand.eCmd_Item_UseBomb, ref m_kwApplyItem);
		    break;

            case 4:
            case 5:
            m_kwApplyItem.m_kItemApplyRC.SetRect(0, 0, 7, 1);
            GBlockManager.ms_Inst.SetUseItemCommand(
                GBlockManager.eGameCommand.eCmd_Item_UseBomb, ref m_kwApplyItem);
		    break;

            case 6:
            // Time item adds 60 to the game time, matching the "+60 sec" entry for weapon ID 6.
            m_kwApplyItem.m_fAddGametime = 60;
            GBlockManager.ms_Inst.SetUseItemCommand(
                GBlockManager.eGameCommand.eCmd_Item_Time , ref m_kwApplyItem);
		    break;

            case 7:
            GBlockManager.ms_Inst.SetUseItemCommand(
                GBlockManager.eGameCommand.eCmd_Item_Freeze_Block, ref m_kwApplyItem);
            break;
        }

        // Rebuilds the save string after the count change, then saves, so the stored record holds
        // the decremented count.
        kItemNode.m_strSaveData = GSaveGameData.ms_Inst.GenBuyItemDataString(
            kItemNode, false);
        GSaveGameData.ms_Inst.SaveDateToCloud();

    }

    //-Check item count
    private bool CheckItemCount(GSaveGameData.GBuyItemNode kItemNode)
    {
        // Empty stacks are rejected before any change or save happens.
        if (kItemNode.m_iItemCount <= 0)
            return false;

        kItemNode.m_iItemCount--;
        // Item ID 0 is never unequipped or deleted at zero count; it stays in its slot with a
        // count of 0 and later calls are refused above.
        if (kItemNode.m_kGameItem.m_kWeapon.m_ID != 0)
        { 
            if (kItemNode.m_iItemCount <= 0)
            { 
                // Unequip comes before delete so the slot is freed while the buy node still
                // exists.
                GInventory.ms_Inst.ReleaseEquipmentItem(kItemNode.m_iSlot, true);
                GSaveGameData.ms_Inst.DeleteBuyItem(kItemNode.m_strKey);
            }
        }
        
            

        return true;
    }
}
