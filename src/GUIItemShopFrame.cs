/*
 * Draws the item shop screen with Unity's immediate-mode GUI. vOnGUI runs on every GUI event and
 * draws, in order, the back button, the coin total, three equipment slots, a three-tab bar and
 * then the list for the selected tab. vInitialization must run first, because it creates the tab
 * component and, through SetGUIDataInfo, loads the skin styles that the drawing code reads. Clicks
 * on items act at once on the shared inventory and save-data singletons, set the owning frame's
 * m_bUpdateData flag and save to the cloud. Buying happens in two steps: ProcessBuyGameItem checks
 * the purchase and opens a confirm box, and PurchaseItemYesButton, called back from that box, pays
 * and saves.
 */
using UnityEngine;
using System.Collections;

public class GUIItemShopFrame : GBaseGUIFrame
{
    /// <summary>
    /// Pixels that each press of an up or down arrow moves a list's scroll offset; three presses
    /// down from the top give a y of 180.
    /// </summary>
    public const float  eScrollSpeed = 60.0f;

    GGame_App           m_kApp = null;
    GItemShopFrame      m_kCurFrame = null;

    GLogoSceneResComp   m_kSceneResComp = null;     //本Frame使用到的資源元件
    GTabButton          m_kTabMenuButton = null;

    /// <summary>
    /// Skin styles filled in by SetGUIDataInfo; the code rewrites the background and text colour of
    /// m_kShopEquipmentSlotStyle and m_kEqItemButStyle for each row it draws.
    /// </summary>
    GUIStyle            m_kRebackButStyle = null;
    GUIStyle            m_kGameCoinShadowStyle = null;
    GUIStyle            m_kGameCoinStyle = null;
    GUIStyle            m_kItemScrollBut_Up_Style = null;
    GUIStyle            m_kItemScrollBut_Dn_Style = null;
    GUIStyle            m_kChargeButStyle = null;
    GUIStyle            m_kShopEquipmentSlotStyle = null;
    GUIStyle            m_kItemDescPanelStyle = null;
    GUIStyle            m_kMyItemDescPanelStyle = null;
    GUIStyle            m_kEqItemButStyle = null;
    GUIStyle            m_kBuyItemCountStyle = null;
    GUIStyle            m_kBuyItemCountShodowStyle = null;

    /// <summary>
    /// One scroll offset per list, kept across GUI calls: each BeginScrollView call returns the new
    /// offset and the code stores it back here.
    /// </summary>
    Vector2             m_kMyItemListScrollPos = Vector2.zero;
    Vector2             m_kBuyItemListScrollPos = Vector2.zero;
    Vector2             m_kPutcharseItemListScrollPos = Vector2.zero;
    Vector2             m_kCashPutcharseItemListScrollPos = Vector2.zero;

    /// <summary>
    /// Scratch holders overwritten for every row drawn; only m_kBuyWeaponItem has to survive
    /// between calls, from ProcessBuyGameItem until PurchaseItemYesButton runs.
    /// </summary>
    GGameItem.stGameItem m_kwGameItem;
    GGameDataDB.stWeaponItem m_kwWeaponItem;
    GGameDataDB.stWeaponItem m_kBuyWeaponItem;
    GGameDataDB.stEtcItem m_kwEtcItem;
    GSaveGameData.GBuyItemNode m_kwBuyItemNode;
    GSaveGameData.stPurchaseItemNode m_kwPutchase;

    Texture             m_kwIConIMG = null;
    /// <summary>
    /// Keys of expired items clicked while the My Items list is drawn; they are deleted, and the
    /// list cleared, after that loop ends.
    /// </summary>
    ArrayList   m_kwArrayList = new ArrayList();//暫存使用
    /// <summary>
    /// Marks the frame as created, but clears m_bCreate and returns early if the "-ItemShopRes"
    /// scene object is missing, leaving the tab component and the styles unset.
    /// </summary>
    public override void vInitialization(GBaseFrame kFrame)
    {
        m_bCreate = true;
        m_kParentFrame = kFrame;

        m_kCurFrame = (GItemShopFrame)kFrame;
        m_kApp = GGame_App.ms_Inst;
        GameObject kResObj = GameObject.Find("-ItemShopRes");
        if(kResObj == null)
        {//找不到資源物件    
            m_bCreate = false;
            return;
        }
        m_kSceneResComp = kResObj.GetComponent("GLogoSceneResComp") as GLogoSceneResComp;

        //建立一個標籤按鈕元件
        m_kTabMenuButton = new GTabButton(3, GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("TabMenuBut_USel"),
                                             GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("TabMenuBut_Sel"));
        // Starts on the first tab, My Items.
        m_kTabMenuButton.SetSeleteButton(0);

        // Styles must be loaded here, before the first vOnGUI call reads them.
        SetGUIDataInfo();
    }

    /// <summary>
    /// Releases the tab component made in vInitialization, after the base release has run.
    /// </summary>
    public override void vRelease()
    {
        base.vRelease();
        m_kApp = null;
        m_kTabMenuButton.Release();
        m_kTabMenuButton = null;
    }

    /// <summary>
    /// Draw order decides what overlaps: the fixed buttons and labels come first and the selected
    /// list comes last.
    /// </summary>
    public override void vOnGUI()
    {
        if (GUI.Button(new Rect(360.0f, 103.0f, 80.0f, 60.0f), "", m_kRebackButStyle))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);

            if (m_kApp.m_kBitStatus.IsSetBit(GBitOperator.eBitOP.BIT_01))
            {//從關卡中，進入選單系統
                // The bit is cleared before loading starts, so a later exit from the shop goes to
                // the main menu unless something sets the bit again.
                m_kApp.m_kBitStatus.ClearBit(GBitOperator.eBitOP.BIT_01);
                m_kApp.m_kMainMenuMusic.NowStopMusic();
                m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_Game, "MainGame");
            }
            else
            {//大廳系統選單
                m_kApp.StartLoadding((int)GCommonDefine.eGAME_FRAME.eFrm_MainMenu, "MainMenu");
            }
        }

        // N0 groups the digits and drops decimals, so 1234567 reads 1,234,567 under an English
        // culture.
        GCommonValues.swsValue = string.Format("{0:N0}",GGamePlaySystem.ms_Inst.m_lRecordCoin);
        // The shadow label is drawn first at the same rect, so the coloured text lands on top of
        // it.
        GUI.Label(new Rect(112.0f, 220.0f, 220.0f, 25.0f), GCommonValues.swsValue, m_kGameCoinShadowStyle);
        GUI.Label(new Rect(112.0f, 220.0f, 220.0f, 25.0f), GCommonValues.swsValue, m_kGameCoinStyle);


        //裝備顯示
        RenderEquipmentBox();
        


        // Tab bar area: starts at y 423, is as wide as the screen and 50 pixels high.
        GUILayout.BeginArea(new Rect(25.5f, 423.0f, Screen.width, 50.0f));

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("My Items", m_kTabMenuButton.GetStyle(0)))
        {
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
            m_kTabMenuButton.SetSeleteButton(0);
        }

        if (GUILayout.Button("Purchase", m_kTabMenuButton.GetStyle(1)))
        {
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
            m_kTabMenuButton.SetSeleteButton(1);

        }

        if (GUILayout.Button("History", m_kTabMenuButton.GetStyle(2)))
        {
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
            m_kTabMenuButton.SetSeleteButton(2);
        }

        GUILayout.EndHorizontal();

        GUILayout.EndArea();



        // Any index outside 0 to 2 draws no list.
        switch (m_kTabMenuButton.iSelectIndex)
        {
            case 0:
                RenderMyItems();
                break;
            case 1:
                RenderPurchaseBox();
                break;
            case 2:
                RenderPurchaseHistory();
                break;

            default:
                break;
        }
    }

    private void SetGUIDataInfo()
    {
        m_kRebackButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("RebackBut");
        m_kGameCoinShadowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameCoinCharShadow");
        m_kGameCoinStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameCoinChar");
        m_kItemScrollBut_Up_Style = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ScrollupButton");
        m_kItemScrollBut_Dn_Style = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ScrolldnButton");
        m_kChargeButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ChargeButton");
        m_kShopEquipmentSlotStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ShopEquipmentSlot");
        m_kItemDescPanelStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("ItemDescPanel");
        m_kMyItemDescPanelStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("MyItemDescPanel");
        m_kEqItemButStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InventorItemButton");
        m_kBuyItemCountStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("SysInfoStr");
        m_kBuyItemCountShodowStyle = GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("SysInfoStrShadow");

        m_kMyItemListScrollPos = Vector2.zero;
        m_kBuyItemListScrollPos = Vector2.zero;
        m_kPutcharseItemListScrollPos = Vector2.zero;
    }

    /// <summary>
    /// Draws three fixed slots, and iwsValue codes each one as 1 filled, 2 expired or 3 empty for
    /// the click handler to read; with two items equipped, slots 0 and 1 show those items and slot
    /// 2 gets the empty look.
    /// </summary>
    private void RenderEquipmentBox()
    {
        GUILayout.BeginArea(new Rect(82.5f, 285.5f, 440.0f, 130.0f));
        GUILayout.BeginHorizontal();

        for (int i = 0; i < 3; i++)
        {//只有三個裝備欄位
            GCommonValues.iwsValue = 0;
            GCommonValues.swsValue = string.Empty;

            // Same test as i < Count; any slot past the end of the equipped list falls through to
            // the empty branch.
            if (i <= GInventory.ms_Inst.m_kEquipmentSlot.Count - 1)
            {
                GCommonValues.iwsValue = 1;
                m_kwBuyItemNode = (GSaveGameData.GBuyItemNode)GInventory.ms_Inst.m_kEquipmentSlot[i];
                m_kwGameItem = m_kwBuyItemNode.m_kGameItem;

                GGameDataDB.eItemType type = m_kwGameItem.eItemType;
                switch (type)
                {
                    case  GGameDataDB.eItemType.eType_Weapon:
                        // Only weapons set a new icon; for any other item type, whatever icon was
                        // left from the previous drawing is used.
                        m_kwIConIMG = GDataLinkSys.ms_Inst.akItemIcon[m_kwGameItem.m_kWeapon.m_ID];
                        break;
                    default:
                        break;
                }

                // Expired overrides the filled code, though a click treats codes 1 and 2 the same
                // way.
                if (m_kwBuyItemNode.m_IsExpiration)
                {
                    GCommonValues.iwsValue = 2;                
                }

                GenIEquipmentItemDescString(ref GCommonValues.swsValue, m_kwBuyItemNode);
            }
            else
            {//做出沒有東西的樣子
                // The last entry of akItemIcon serves as the empty-slot picture.
                m_kwIConIMG = GDataLinkSys.ms_Inst.akItemIcon[GDataLinkSys.ms_Inst.akItemIcon.Length - 1];
                GCommonValues.iwsValue = 3;
                GCommonValues.swsValue = string.Empty;
            }

            // The style is shared by all three slots, so its background has to be set again before
            // each button.
            m_kShopEquipmentSlotStyle.normal.background = (Texture2D)m_kwIConIMG;

            if (GUILayout.Button(GCommonValues.swsValue, m_kShopEquipmentSlotStyle))
            {//選擇結束, iSelectIndex就是選取到的id
                GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_ItemUseCue);
                m_kCurFrame.m_bUpdateData = true;

                // Clicking an empty slot skips the save by continuing the loop, after the spacing
                // for that slot, so the layout keeps the same entries in every event.
                switch (GCommonValues.iwsValue)
                {
                    case 1:
                        GInventory.ms_Inst.ReleaseEquipmentItem(i, true);//釋放Item
                        break;
                    case 2:
                        GInventory.ms_Inst.ReleaseEquipmentItem(i, true);//釋放Item
                        break;
                    default:
                        GUILayout.Space(20.0f);
                        continue;

                }

                GSaveGameData.ms_Inst.SaveDateToCloud();
            }

            // 20-pixel gap after each slot.
            GUILayout.Space(20.0f);
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Lists the owned items in sorted order, each with an equip or clear button and a status box,
    /// then applies the queued deletions and shows the owned count against 10.
    /// </summary>
    private void RenderMyItems()
    {
        if (GUI.Button(new Rect(385.0f, 465.0f, 80.0f, 150.0f), "", m_kItemScrollBut_Up_Style))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultSCROOL);
            // Moving up lowers y; the new offset takes effect at the BeginScrollView call below.
            m_kMyItemListScrollPos.y -= eScrollSpeed;
        }

        if (GUI.Button(new Rect(385.0f, 625.0f, 80.0f, 150.0f), "", m_kItemScrollBut_Dn_Style))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultSCROOL);
            m_kMyItemListScrollPos.y += eScrollSpeed;
        }

        //開啟子區域視窗
        GUILayout.BeginArea(new Rect(20.0f, 480.0f, 360.0f, 284.0f));     
        // Only the vertical scroll bar is forced on.
        m_kMyItemListScrollPos = GUILayout.BeginScrollView(m_kMyItemListScrollPos, false, true, GUILayout.Width(360.0f), GUILayout.Height(284.0f));
        //----------
        GUILayout.BeginVertical();

        foreach (GSaveGameData.GBuyItemNode add in GSaveGameData.ms_Inst.m_kSortBuyItemKeyList)
        {
            m_kwBuyItemNode = add;

            GUILayout.Space(15.0f);

            GUILayout.BeginHorizontal();

            // The icon is looked up by the node's weapon ID, whatever the item type.
            m_kwIConIMG = GDataLinkSys.ms_Inst.akItemIcon[m_kwBuyItemNode.m_kGameItem.m_kWeapon.m_ID];
            m_kEqItemButStyle.normal.background = (Texture2D)m_kwIConIMG;

            // Text colour and label start as white and empty; the expired check comes after the
            // equipped check, so an expired item that is also equipped shows a red "Expiration".
            m_kEqItemButStyle.normal.textColor = Color.white; 
            GCommonValues.swsValue = string.Empty;
            if (m_kwBuyItemNode.m_IsEquip)
            {
                m_kEqItemButStyle.normal.textColor = Color.yellow;
                GCommonValues.swsValue = "Clear";
            }

            if (m_kwBuyItemNode.m_IsExpiration)
            {
                m_kEqItemButStyle.normal.textColor = Color.red;
                GCommonValues.swsValue = "Expiration";
            }

            if (GUILayout.Button(GCommonValues.swsValue, m_kEqItemButStyle))
            {//選擇結束, iSelectIndex就是選取到的id
                GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_ItemUseCue);
                m_kCurFrame.m_bUpdateData = true;

                // Expired takes priority: the item is neither released nor equipped, its key is
                // queued in m_kwArrayList and the item deleted once the list is drawn.
                if (m_kwBuyItemNode.m_IsExpiration)
                {//過期失效
                    // Shows the localized string at index 0 for 2 seconds.
                    GInfoStringBox.ms_Inst.SetString(GLocalLangMgr.ms_Inst.GetGameString(0), 2.0f, true);
                    m_kwArrayList.Add(m_kwBuyItemNode.m_strKey);
                }
                else if (m_kwBuyItemNode.m_IsEquip)
                {//有裝備上則釋放Item
                    // Releases the item by the slot index stored in the node.
                    GInventory.ms_Inst.ReleaseEquipmentItem(m_kwBuyItemNode.m_iSlot, true);//釋放Item
                }
                else if (m_kwBuyItemNode.m_IsExpiration == false)
                {//裝備
                    // Equips the node by its key.
                    GInventory.ms_Inst.InsertEquipmentItemFromBuyIitem(m_kwBuyItemNode.m_strKey, true);
                }
               
                // Resets the shared style's colour so the row's colour does not carry over to the
                // next use of the style.
                m_kEqItemButStyle.normal.textColor = Color.white;
                GSaveGameData.ms_Inst.SaveDateToCloud();
            }
            
            GUILayout.Space(5.0f);

            // Overwrites swsValue, which the button above has just used as its label.
            GenMyItemStatusString(ref GCommonValues.swsValue, ref m_kwBuyItemNode);
            GUILayout.Box(GCommonValues.swsValue, m_kMyItemDescPanelStyle);


            GUILayout.EndHorizontal();
        }


        GUILayout.EndVertical();

        

        //-----------
        GUILayout.EndScrollView();
        GUILayout.EndArea();

        // DeleteBuyItem rebuilds the sorted list, so it runs here, after the loop over it.
        foreach (string strKey in m_kwArrayList)
        {
            GSaveGameData.ms_Inst.DeleteBuyItem(strKey);
            GSaveGameData.ms_Inst.SaveDateToCloud();
        }
        m_kwArrayList.Clear();

        //----------------------------
        GCommonValues.swsValue = string.Format("{0:d} / {1:d}", GSaveGameData.ms_Inst.m_kBuyItemList.Count, 10);
        // Owned count over 10, drawn on top of its shadow; seven items read "7 / 10".
        GUI.Label(new Rect(384.0f, 427.0f, 80.0f, 40.0f), GCommonValues.swsValue, m_kBuyItemCountShodowStyle);
        GUI.Label(new Rect(384.0f, 427.0f, 80.0f, 40.0f), GCommonValues.swsValue, m_kBuyItemCountStyle);
    }

    /// <summary>
    /// Shop list: one row per weapon in the data table, each made of an icon button that starts a
    /// purchase and a box showing the weapon's stats and price.
    /// </summary>
    private void RenderPurchaseBox()
    {
        if (GUI.Button(new Rect(385.0f, 465.0f, 80.0f, 150.0f), "", m_kItemScrollBut_Up_Style))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultSCROOL);
            m_kBuyItemListScrollPos.y -= eScrollSpeed;
        }

        if (GUI.Button(new Rect(385.0f, 625.0f, 80.0f, 150.0f), "", m_kItemScrollBut_Dn_Style))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultSCROOL);
            m_kBuyItemListScrollPos.y += eScrollSpeed;
        }

        //開啟子區域視窗
        GUILayout.BeginArea(new Rect(20.0f, 480.0f, 360.0f, 284.0f));     
        m_kBuyItemListScrollPos = GUILayout.BeginScrollView(m_kBuyItemListScrollPos, false, true, GUILayout.Width(360.0f), GUILayout.Height(284.0f));
        //----------
        GUILayout.BeginVertical();
        
        // Rows come in the table's own enumeration order, not sorted.
        foreach (DictionaryEntry de in GGameDataDB.ms_Inst.m_kWeaponDB)
        {
            m_kwWeaponItem = (GGameDataDB.stWeaponItem)de.Value;
            // The entry with ID 0 is never offered.
            if (m_kwWeaponItem.m_ID == 0)
                continue;

            GUILayout.BeginHorizontal();
            m_kwIConIMG = GDataLinkSys.ms_Inst.akItemIcon[m_kwWeaponItem.m_ID];
            m_kShopEquipmentSlotStyle.normal.background = (Texture2D)m_kwIConIMG;

            if (GUILayout.Button("", m_kShopEquipmentSlotStyle))
            {
                GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultCUE);
                // ProcessBuyGameItem stores the item in m_kBuyWeaponItem, because the next row
                // overwrites m_kwWeaponItem.
                ProcessBuyGameItem(ref m_kwWeaponItem);

            }
            
            GUILayout.Space(5.0f);

            GenPutcharseItemDescString(ref GCommonValues.swsValue, ref m_kwWeaponItem);
            GUILayout.Box(GCommonValues.swsValue, m_kMyItemDescPanelStyle);

            GUILayout.EndHorizontal();
            GUILayout.Space(5.0f);
        }
       
        GUILayout.EndVertical();

        //-----------
        GUILayout.EndScrollView();
        GUILayout.EndArea();

        //----------------------------
        GCommonValues.swsValue = string.Format("{0:d} / {1:d}", GGameDataDB.ms_Inst.m_kWeaponDB.Count,GGameDataDB.ms_Inst.m_kWeaponDB.Count);
        // Both numbers are the table count, so a table of five entries reads "5 / 5".
        GUI.Label(new Rect(384.0f, 427.0f, 80.0f, 40.0f), GCommonValues.swsValue, m_kBuyItemCountShodowStyle);
        GUI.Label(new Rect(384.0f, 427.0f, 80.0f, 40.0f), GCommonValues.swsValue, m_kBuyItemCountStyle);
    }

    /// <summary>
    /// Read-only list of purchase records in sorted order, each shown as a text box with its period
    /// of use; the counter shows the record count against 15.
    /// </summary>
    private void RenderPurchaseHistory()
    {
        if (GUI.Button(new Rect(385.0f, 465.0f, 80.0f, 150.0f), "", m_kItemScrollBut_Up_Style))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultSCROOL);
            m_kPutcharseItemListScrollPos.y -= eScrollSpeed;
        }

        if (GUI.Button(new Rect(385.0f, 625.0f, 80.0f, 150.0f), "", m_kItemScrollBut_Dn_Style))
        {//選擇結束     
            GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_DefaultSCROOL);
            m_kPutcharseItemListScrollPos.y += eScrollSpeed;
        }

        //開啟子區域視窗
        GUILayout.BeginArea(new Rect(20.0f, 480.0f, 360.0f, 284.0f));
        m_kPutcharseItemListScrollPos = GUILayout.BeginScrollView(m_kPutcharseItemListScrollPos, false, true, GUILayout.Width(360.0f), GUILayout.Height(284.0f));
        //----------
        GUILayout.BeginVertical();

        foreach (GSaveGameData.stPurchaseItemNode add in GSaveGameData.ms_Inst.m_kSortPurchaseKeyList)
        {
            m_kwPutchase = add;

            GUILayout.Space(15.0f);

            GUILayout.BeginHorizontal();

            GenPutcharseItemDescString(ref GCommonValues.swsValue, ref m_kwPutchase);

            GUILayout.Box(GCommonValues.swsValue, m_kItemDescPanelStyle);

            GUILayout.EndHorizontal();
        }

        GUILayout.EndVertical();

        //-----------
        GUILayout.EndScrollView();
        GUILayout.EndArea();

        //----------------------------
        GCommonValues.swsValue = string.Format("{0:d} / {1:d}", GSaveGameData.ms_Inst.m_kPurchaseList.Count, 15);
        GUI.Label(new Rect(384.0f, 427.0f, 80.0f, 40.0f), GCommonValues.swsValue, m_kBuyItemCountShodowStyle);
        GUI.Label(new Rect(384.0f, 427.0f, 80.0f, 40.0f), GCommonValues.swsValue, m_kBuyItemCountStyle);
    }

    //--------------------------------
    private bool ProcessBuyGameItem(ref GGameDataDB.stWeaponItem m_kItemWP)
    {
        // Checks run in order: the item-count limit first, then coins. With 500 coins, an item
        // priced 800 gets message 2 and no dialog, while one priced 500 passes because the test is
        // strictly less-than. Returns true only when the confirm box opens.
        if (GSaveGameData.ms_Inst.IsCheckBuyItemLimitCount())
        {//背包遮住了不能買
            GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(1));
            GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2.0f, true);
        }
        else if (GGamePlaySystem.ms_Inst.m_lRecordCoin < m_kItemWP.m_iPrice)
        {//Coin不足
            GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(2));
            GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2.0f, true);
        }
        else
        {//開啟確認允許購買的視窗, 金錢足夠
            // Kept for PurchaseItemYesButton, which the message box calls back on OK; no coins are
            // taken until then.
            m_kBuyWeaponItem = m_kItemWP;
            GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(3), m_kItemWP.m_strName);
            GADMessageBox.ms_Instance.GenMessageBox(GLocalLangMgr.ms_Inst.GetGameString(12), GCommonValues.swsValue, GADMessageBox.eButtonType.eButtonOkNo, PurchaseItemYesButton);
            m_kCurFrame.m_bUpdateData = true;
            return true;
        }

        return  false;
    }

    /// <summary>
    /// Reads m_kBuyWeaponItem, so it only makes sense after ProcessBuyGameItem has set it; it
    /// deducts the price, adds the item, confirms with a sound and a message, then saves.
    /// </summary>
    public void PurchaseItemYesButton()
    {//按下按紐 加入到隨買的Item時
        GGamePlaySystem.ms_Inst.m_lRecordCoin -= m_kBuyWeaponItem.m_iPrice;
        GSaveGameData.ms_Inst.GenBuyItem(ref m_kBuyWeaponItem);
        GDataLinkSys.ms_Inst.PlayGuiSound(Sound_define.eGUISnd_BuyItemCUE);

        GCommonValues.swsValue = string.Format(GLocalLangMgr.ms_Inst.GetGameString(4), m_kBuyWeaponItem.m_strName);
        GInfoStringBox.ms_Inst.SetString(GCommonValues.swsValue, 2.0f, true);
        GSaveGameData.ms_Inst.SaveDateToCloud();

    }

    /// <summary>
    /// My Items status text: the name, then "Count: 3 / 12" built from the node's item count and
    /// the weapon's magazine count, then the damage-rate text.
    /// </summary>
    private void GenMyItemStatusString(ref string strDesc, ref GSaveGameData.GBuyItemNode kItemNode)
    {//我的道具的敘述
        strDesc = string.Format("<{0}>\n\nCount: {1} / {2}\nEffect: {3}",
            kItemNode.m_kGameItem.m_kWeapon.m_strName,
            kItemNode.m_iItemCount, kItemNode.m_kGameItem.m_kWeapon.m_iMagazineCount, kItemNode.m_kGameItem.m_kWeapon.m_strDamageRate);
    }

    /// <summary>
    /// Shop row text: the counts come from the table's equip-bullet and magazine fields, and the
    /// last line is the price followed by "G".
    /// </summary>
    private void GenPutcharseItemDescString(ref string strDesc, ref GGameDataDB.stWeaponItem kItem)
    {//要購買的道具的敘述
        strDesc = string.Format("<{0}>\n\nCount: {1} / {2}\nEffect: {3}\n{4}G",
            kItem.m_strName,
            kItem.m_iEquipBulletCount, kItem.m_iMagazineCount, kItem.m_strDamageRate,
            kItem.m_iPrice);
    }

    /// <summary>
    /// History text: the buy time and the expiry time on a 12-hour clock with an AM or PM marker,
    /// taken from "hh" and "tt".
    /// </summary>
    private void GenPutcharseItemDescString(ref string strDesc, ref GSaveGameData.stPurchaseItemNode kItemNode)
    {//購買紀錄
        strDesc = string.Format("<{0}>\n\nPeriod of use\n {1} ~ {2}",
            kItemNode.m_strItemName,
            kItemNode.m_kBuyDate.ToString("yyyy-MM-dd / hh:mm:ss tt"),kItemNode.m_kExpirationDate.ToString("yyyy-MM-dd / hh:mm:ss tt"));
    }

    //-------
    private void GenPutcharseItemDescString(ref string strDesc, GSaveGameData.GBuyItemNode kBuyItemNode)
    {//装备裝備的Desc字串
        // Item count over magazine size, for example "4 / 12".
        strDesc = string.Format("{0} / {1}", kBuyItemNode.m_iItemCount, kBuyItemNode.m_kGameItem.m_kWeapon.m_iMagazineCount);
    }

    /// <summary>
    /// Slot caption used by RenderEquipmentBox; it builds the same text as the overload above.
    /// </summary>
    private void GenIEquipmentItemDescString(ref string strDesc, GSaveGameData.GBuyItemNode kBuyItemNode)
    {//装备裝備的Desc字串
        strDesc = string.Format("{0} / {1}", kBuyItemNode.m_iItemCount, kBuyItemNode.m_kGameItem.m_kWeapon.m_iMagazineCount);
    }
}
