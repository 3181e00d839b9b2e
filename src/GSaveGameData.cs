/*
 * Keeps the player's saved progress, equipped items, bought items and purchase history in a
 * key-value store reached through GSaveDataSystem, and also packs them into one '#'-separated
 * string. GenSaveGameData runs at startup. It writes a version header on a first install;
 * otherwise it reads the header and rebuilds state from the stored string through LoadCloudData.
 * Buy items live in m_kBuyItemList as '&'-separated strings, and the purchase log lives in
 * m_kPurchaseList under numbered keys. Both have sorted copies, newest first. Many methods share
 * the scratch fields m_kwSaveDataNode, m_kwBuyItemNode and GCommonValues.swsValue, so each call
 * overwrites what the last one left there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GSaveGameData
{
    /// <summary>
    /// Compared with m_fStoreFileVersion. A stored header that reads below this makes
    /// GenSaveGameData rewrite the header and the save string in the current layout.
    /// </summary>
    public const float      eVersion        = 2.0f;
    /// <summary>
    /// Bounds the BuyItem_n key indices to 0..9, and is the count at which IsCheckBuyItemLimitCount
    /// reports full.
    /// </summary>
    public const int        eMax_BuyItemCnt = 10;
    /// <summary>
    /// Bounds the purchase log keys to PutchaseItem_0..14. GenPurchaseBuyItem evicts the oldest
    /// entry once the log holds this many.
    /// </summary>
    public const int        eMax_PurchaseList = 15;

    /// <summary>
    /// Key of the version header entry, and also the first field of every save string.
    /// LoadCloudData rejects a string whose first field differs.
    /// </summary>
    const string            eKey_Header_Sector      = "BubbleGumSaveDataHeader";
    const string            eValue_Header_Sector    = "Version 2.0";

    const string            eLocal_Lang_Type        = "Local_Lang_Type";

    const string            eKey_LocalGameCoin      = "LocalGameCoin";
    
    const string            eKey_MaxStage           = "MaxStage";
    const string            eKey_BestScore          = "BestScore";
    const string            eKey_MaxKill            = "MaxKill";
    const string            eKey_TimeAttack         = "TimeAttack";

    // 도구 슬롯
    const string            eKey_Equip_ItemSlot1    = "Equip_ItemSlot1";
    const string            eKey_Equip_ItemSlot2    = "Equip_ItemSlot2";
    const string            eKey_Equip_ItemSlot3    = "Equip_ItemSlot3";
    const string            eKey_Equip_ItemSlot4    = "Equip_ItemSlot4";
    
    // 도구 구매한거
    const string            eKey_BuyItemCount       = "BuyItemCount";
    /// <summary>
    /// Marker for an unequipped slot. It never has the BuyItem_n form, so a lookup of it through
    /// GetBuyItemNode fails and callers skip the slot.
    /// </summary>
    const string            eEemptySlot             = "Does not exist";
    
    /// <summary>
    /// Store key under which SaveLocalGoogleCloudString keeps the full '#'-separated string that
    /// LoadLocalSaveData reads back.
    /// </summary>
    const string            eKey_GoogleCloudSaveString = "GoogleCloudSaveString";
    //--------------------------------------------------------
    // Save Data Node
    public float            m_fStoreFileVersion;
    
    // 시스템 로그인 
    public bool             m_bSysLogin; //flase 신규 설치.
    
    // 세이프 데이타를 변조했나?
    public bool             m_bFalsification;
    
    // 구글 클라우드를 읽었나?
    public bool             m_bLoadCloud;
    
    /// <summary>
    /// Coin amount last written by SaveLocalGameCoin. LoadCloudData uses it as the lowest coin
    /// value it accepts from a loaded string.
    /// </summary>
    long                    m_lLocalGameCoin;

    //--------------------------------------------------------
    // Safe
    public GSaveDataSystem                                  m_kSaveSystem;

    //--------------------------------------------------------
    // GSaveDatas
    Dictionary<string, string>                              m_kEquipItemList;
    
    // buy item data project 
    public Hashtable                                        m_kBuyItemList;
    /// <summary>
    /// Holds GBuyItemNode values, not keys, ordered newest buy date first. It is rebuilt whole by
    /// SortBuyItemKeyList after each change to m_kBuyItemList.
    /// </summary>
    public ArrayList                                        m_kSortBuyItemKeyList;
    GSortBuyItemNodeComparered                              m_kSortBuyItemNodeCompare;
    
    // Purchase list data project
    public Hashtable                                        m_kPurchaseList;
    /// <summary>
    /// Holds boxed stPurchaseItemNode copies, newest buy date first. Its last element is the oldest
    /// entry, which GenPurchaseBuyItem evicts.
    /// </summary>
    public ArrayList                                        m_kSortPurchaseKeyList;
    GSortPurchaseItemNodeComparered                         m_kSortPurchaseItemNodeCompare;

    //--------------------------------------------------------
    // Node String
    public bool                                             m_bNewInstall = true;
    public int                                              m_iCheckItemSeq;
    /// <summary>
    /// Scratch node reused by every save and load call. Each caller sets the value type, key and
    /// value just before handing it to m_kSaveSystem.
    /// </summary>
    public GSaveDataSystem.stSaveDataNode                   m_kwSaveDataNode;
    public GBuyItemNode                                     m_kwBuyItemNode;
    public GGameItem.stGameItem                             m_kwGameItem;
    public stPurchaseItemNode                               m_kwPurchaseItem;

    //--------------------------------------------------------
    static GSaveGameData ms_Instance = null;
    /// <summary>
    /// Null until sCreateInstance runs and again after sRelease.
    /// </summary>
    public static GSaveGameData ms_Inst
    {
        get
        {
            return ms_Instance;
        }
    }
    /// <summary>
    /// Create must run before any other member because it builds the save system and every
    /// collection.
    /// </summary>
    public static bool sCreateInstance()
    {
        ms_Instance = new GSaveGameData();
        ms_Instance.Create();
        return true;
    }

    /// <summary>
    /// Expects an instance made by sCreateInstance; Release dereferences every collection.
    /// </summary>
    public static void sRelease()
    {
        ms_Instance.Release();
        ms_Instance = null;
    }
    //--------------------------------------------------------
    public void Create()
    {
        // The save system is created and its encryption set up before any load or save below can
        // reach it.
        m_kSaveSystem = new GSaveDataSystem();
        m_kSaveSystem.Create();
        m_kSaveSystem.CreateEncrypt();

        m_kEquipItemList        = new Dictionary<string,string>();
        m_kBuyItemList          = new Hashtable();
        m_kSortBuyItemKeyList   = new ArrayList();
        m_kSortBuyItemNodeCompare = new GSortBuyItemNodeComparered();

        m_kPurchaseList             = new Hashtable();
        m_kSortPurchaseKeyList      = new ArrayList();
        m_kSortPurchaseItemNodeCompare = new GSortPurchaseItemNodeComparered();
    }

    public void Release()
    {
        m_kSaveSystem.Release();
        m_kSaveSystem = null;

        m_kEquipItemList.Clear();
        m_kEquipItemList = null;

        m_kBuyItemList.Clear();
        m_kBuyItemList = null;
        m_kSortBuyItemKeyList.Clear();
        m_kSortBuyItemKeyList = null;
        m_kSortBuyItemNodeCompare = null;

        m_kPurchaseList.Clear();
        m_kPurchaseList = null;
        m_kSortPurchaseKeyList.Clear();
        m_kSortPurchaseKeyList = null;
        m_kSortPurchaseItemNodeCompare = null;

    }

    public void SetupData()
    {

    }

    public void DeleteData()
    {

    }


    /// <summary>
    /// Startup entry. A missing header means a first install: it writes the header, resets state,
    /// and stores a fresh save string. Otherwise it reads the header version, resets state,
    /// rebuilds from the stored string, and reloads the purchase log. Any exception on the
    /// existing-data path, such as a failed number parse, sets m_bFalsification.
    /// </summary>
    public void GenSaveGameData()
    {
        m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey = eKey_Header_Sector;
        m_kwSaveDataNode.m_strValue = eValue_Header_Sector;

        // The header key doubles as the install marker; its absence is the only test for a new
        // install.
        if (!m_kSaveSystem.IsHaskey(m_kwSaveDataNode.m_strKey))
        {
            m_bNewInstall = true;
            m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
            // The header just written is Version 2.0; a cloud string loaded in this run reads so.
            m_fStoreFileVersion = eVersion;

            InitGameInfo();
            InitEquipItemSlot();
            SortBuyItemKeyList(); 
            // SaveDateToCloud indexes equip slots 1 to 3 directly, so InitEquipItemSlot above must
            // run first or the dictionary lookup throws.
            SaveDateToCloud();
            //각종 데이터 초기화//
        }
        else 
        {
            try
            {
                m_bNewInstall = false;
                // The version is read first because LoadCloudData decides from it whether field 11
                // is a language or a buy item.
                CheckStoreFileVersion();

                // InitGameInfo loads the coin floor and zeroes the records before the stored
                // string overwrites them. InitEquipItemSlot makes any slot the string omits read
                // as empty.
                InitGameInfo();
                InitEquipItemSlot();

                // A failed load, or a store at version 1.0, leads to a rewritten header and a
                // re-saved string in the 2.0 layout. For example, a 1.0 string has no language
                // field, so its field 11 is read as a buy item, and the re-save then adds the
                // language.
                if (!LoadLocalSaveData() || m_fStoreFileVersion < eVersion)
                {
                    m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
                    m_kwSaveDataNode.m_strKey = eKey_Header_Sector;
                    m_kwSaveDataNode.m_strValue = eValue_Header_Sector;
                    m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
                    m_fStoreFileVersion = eVersion;
                    SaveDateToCloud();
                }
                // The purchase log lives under its own keys, outside the save string, so it is
                // loaded separately.
                LoadPurchaseSaveData();
            }
            catch (Exception)
            {
                // Parse errors anywhere above, such as int.Parse on a malformed field, end up
                // here.
                m_bFalsification = true;
            }
        }
    }
    
    /// <summary>
    /// Maps the stored header text to a number. A header matching neither case leaves
    /// m_fStoreFileVersion as it was, which is 0 on a fresh instance and so is treated as older
    /// than eVersion.
    /// </summary>
    public void CheckStoreFileVersion()
    {
        m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey = eKey_Header_Sector;
        m_kSaveSystem.LoadData(ref m_kwSaveDataNode);
        
        switch (m_kwSaveDataNode.m_strValue)
        {
            case "Version 1.0":
                m_fStoreFileVersion = 1.0f;
                break;
            case eValue_Header_Sector:
                m_fStoreFileVersion = eVersion;
                break;
        }
    }
    
    /// <summary>
    /// Builds an empty buy node with slot 100, the value the rest of this class reads as
    /// unequipped.
    /// </summary>
    public void CreateBuyItemNode(out GBuyItemNode kNode)
    {
        kNode = new GBuyItemNode();

        kNode.m_bNetCheck = false;
        kNode.m_strPaymentSeq = String.Empty;
        kNode.m_IsExpiration = false;
        kNode.m_iSlot = 100;
        kNode.m_iItemCount = 0;
        kNode.m_IsEquip = false;
        kNode.m_strKey = String.Empty;
        kNode.m_strSaveData = String.Empty;
        kNode.m_kGameItem = default(GGameItem.stGameItem);
    }

    /// <summary>
    /// The DateTime fields start at their default value, whose Ticks are 0, until a caller sets
    /// real dates.
    /// </summary>
    public void CreatePurchaseItemNode(out stPurchaseItemNode kNode)
    {
        kNode = new stPurchaseItemNode();
        kNode.m_ItemID = 0;
        kNode.m_strKey = String.Empty;
        kNode.m_strSaveData = String.Empty;
        kNode.m_strItemName = String.Empty;
        kNode.m_kBuyDate = new DateTime();
        kNode.m_kExpirationDate = new DateTime();
    }

    /// <summary>
    /// Adds the weapon with ID 0 as a buy item, writes it to the store under its own key, and adds
    /// it to m_kBuyItemList. It does nothing when all ten buy keys are taken.
    /// </summary>
    public void RegisterFreeItem()
    {
        CreateBuyItemNode(out m_kwBuyItemNode);

        // A false return means BuyItem_0..9 are all in use.
        if (!GenBuyItemKeyString(ref m_kwBuyItemNode.m_strKey))
        {
            // 아이템이 없다고 간주함.
            m_kwBuyItemNode = null;
            return;
        }
        // Fills the node's game item with the weapon entry for ID 0.
        GGameItem.sGenWeaponGameItem(
            ref m_kwBuyItemNode.m_kGameItem,
            0);

        m_kwBuyItemNode.m_bNetCheck = true;
        m_kwBuyItemNode.m_strSaveData = GenBuyItemDataString(m_kwBuyItemNode, true);
        m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey = m_kwBuyItemNode.m_strKey;
        m_kwSaveDataNode.m_strValue = m_kwBuyItemNode.m_strSaveData;

        // Unlike GenBuyItem, this path writes the item to the store directly under its BuyItem_n
        // key.
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
        m_kBuyItemList[m_kwSaveDataNode.m_strKey] = m_kwBuyItemNode;

        m_kwBuyItemNode = null;

    }

    /// <summary>
    /// Probes all fifteen PutchaseItem_n keys and skips the missing ones, so the log can have gaps.
    /// Each found entry is split on '&amp;' into ID, name, buy ticks and expiry ticks, and the
    /// sorted list is rebuilt at the end.
    /// </summary>
    public bool LoadPurchaseSaveData()
    {
        for (int iSeq = 0; iSeq < eMax_PurchaseList; ++iSeq)
        {
            // The same key pattern as GenPurchaseItemKeyString, so entries saved there are found
            // here.
            GCommonValues.swsValue = String.Format("PutchaseItem_{0}", iSeq);

            if (!m_kSaveSystem.IsHaskey(GCommonValues.swsValue))
            {
                continue;
            }
            m_kwSaveDataNode.m_strKey = GCommonValues.swsValue;
            m_kSaveSystem.LoadData(ref m_kwSaveDataNode);
            
            CreatePurchaseItemNode(out m_kwPurchaseItem);
            m_kwPurchaseItem.m_strKey = m_kwSaveDataNode.m_strKey;
            m_kwPurchaseItem.m_strSaveData = m_kwSaveDataNode.m_strValue;


            ArrayList kDataList = null;
            // kDataList is filled from the stored string split at '&'. Field order matches
            // GenPurchaseItemDataString.
            m_kSaveSystem.SaveDataStringParser(ref m_kwPurchaseItem.m_strSaveData, out kDataList, '&');

            int iSubSeq = 0;
            // Each field's meaning comes from its position. Fields past the fourth are ignored,
            // and a bad number throws to the caller.
            foreach (string strValue in kDataList)
            {
                switch (iSubSeq)
                {
                    case 0: 
                        m_kwPurchaseItem.m_ItemID = int.Parse(strValue); 
                        break;
                    case 1: 
                        m_kwPurchaseItem.m_strItemName = strValue; 
                        break;
                    case 2: 
                        GCommonValues.lwsValue = long.Parse(strValue);
                        m_kwPurchaseItem.m_kBuyDate = new DateTime(GCommonValues.lwsValue); 
                        break;
                    case 3: 
                        GCommonValues.lwsValue = long.Parse(strValue);
                        m_kwPurchaseItem.m_kExpirationDate = new DateTime(GCommonValues.lwsValue); 
                        break;
                }
                ++iSubSeq;
            }
            
            // stPurchaseItemNode is a struct, so the Hashtable stores a boxed copy. Later changes
            // to m_kwPurchaseItem do not reach it.
            m_kPurchaseList[m_kwPurchaseItem.m_strKey] = m_kwPurchaseItem;

            // More than four fields means the entry had extra '&' parts. It is still stored, and
            // only a log line marks it.
            if (iSubSeq > 4)
            {
                Debug.Log("--> Error::<LoadSaveData>::PutcharseItem");
            }

            kDataList.Clear();
            kDataList = null;
        }

        SortPurchaseKeyList();

        return true;
    }

    /// <summary>
    /// Rebuilds one buy node from its seven '&amp;' fields in this order: key, type, weapon ID,
    /// count, buy ticks, expiry ticks and slot. It then stores the node in m_kBuyItemList under its
    /// own key, replacing any node with that key.
    /// </summary>
    public bool ParseStringToBuyItem(string strItemData)
    {
        // ------------------------------------------------------
        //  Save Data push to list 
        //      buy item 
        // ------------------------------------------------------
        ArrayList kDataList = null;
        // Field 0 creates the node, so a string with no fields leaves m_kwBuyItemNode as it was
        // before the call.
        m_kSaveSystem.SaveDataStringParser(ref strItemData, out kDataList, '&');

        int iSubSeq = 0;
        foreach (string strValue in kDataList)
        {
            switch (iSubSeq)
            {
                case 0:
                    CreateBuyItemNode(out m_kwBuyItemNode);
                    m_kwBuyItemNode.m_strKey = strValue;
                    m_kwBuyItemNode.m_strSaveData = strItemData;
                    break;
                case 1:
                    m_kwBuyItemNode.m_kGameItem.eItemType = (GGameDataDB.eItemType)(int.Parse(strValue));
                    break;
                case 2:
                    GCommonValues.iwsValue = int.Parse(strValue);
                    // Fills the game item from the weapon ID. A weapon ID of 0 marks the node with
                    // m_bNetCheck, as RegisterFreeItem does.
                    GGameItem.sGenGameItem(ref m_kwBuyItemNode.m_kGameItem, GCommonValues.iwsValue);
                    if (m_kwBuyItemNode.m_kGameItem.m_kWeapon.m_ID == 0)
                    {
                        m_kwBuyItemNode.m_bNetCheck = true;
                    }
                    break;
                case 3:
                    m_kwBuyItemNode.m_iItemCount = int.Parse(strValue);
                    break;
                case 4:
                    GCommonValues.lwsValue = long.Parse(strValue);
                    m_kwBuyItemNode.m_kGameItem.m_kBuyDate = new DateTime(GCommonValues.lwsValue);
                    break;
                case 5:
                    GCommonValues.lwsValue = long.Parse(strValue);
                    m_kwBuyItemNode.m_kGameItem.m_kExpirationDate = new DateTime(GCommonValues.lwsValue);
                    // Expiry is judged against the local clock at load time. An item whose expiry
                    // has passed is flagged here and then unequipped by SetupEquipmentItem.
                    if (DateTime.Now > m_kwBuyItemNode.m_kGameItem.m_kExpirationDate)
                    {
                        m_kwBuyItemNode.m_IsExpiration = true;
                    }
                    break;
                case 6:
                    m_kwBuyItemNode.m_iSlot = int.Parse(strValue);
                    // Any slot other than 100 counts as equipped. For example, slot 2 sets
                    // m_strEqSlot to the third slot key, as ConvertStringFromInventorySlotNumber
                    // maps 2 to Equip_ItemSlot3.
                    if (m_kwBuyItemNode.m_iSlot != 100)
                    {
                        m_kwBuyItemNode.m_IsEquip = true;
                        m_kwBuyItemNode.m_strEqSlot = ConvertStringFromInventorySlotNumber(m_kwBuyItemNode.m_iSlot);
                    }
                    break;
            }
            ++iSubSeq;
        }
        m_kBuyItemList[m_kwBuyItemNode.m_strKey] = m_kwBuyItemNode;

        // Seven is the field count GenBuyItemDataString writes. Other counts are logged, but the
        // node is kept.
        if (iSubSeq != 7)
        {
            Debug.Log("--> Error::<LoadSaveData>::GenBuyItem");
        }
        
        kDataList.Clear();
        kDataList = null;

        // The node now belongs to m_kBuyItemList, so the scratch reference is dropped.
        m_kwBuyItemNode = null;

        return true;
    }
    // 해당 함수 수정시 iwsValue indexing 과 inti 확인할 것 

    public string SaveDateToCloud()
    {
        // Builds the save string: header, level, exp, coins, stage, score, kills, equip slots 1 to
        // 3, free bomb count, language, then one field per buy item. It stores the string under
        // the cloud key and returns it. The field order must match the cases in LoadCloudData.
        string ssSaveData = eKey_Header_Sector;
        ssSaveData += "#" + GPlayerLevelMgr.ms_Inst.m_iCurrentLevel;
        ssSaveData += "#" + GPlayerLevelMgr.ms_Inst.m_ulCurrentExpPoint;
        ssSaveData += "#" + GGamePlaySystem.ms_Inst.m_lRecordCoin;
        ssSaveData += "#" + GGamePlaySystem.ms_Inst.m_iRecordStage;
        ssSaveData += "#" + GGamePlaySystem.ms_Inst.m_lRecordScore;
        ssSaveData += "#" + GGamePlaySystem.ms_Inst.m_lRecordKill;
        ssSaveData += "#" + m_kEquipItemList[eKey_Equip_ItemSlot1];
        ssSaveData += "#" + m_kEquipItemList[eKey_Equip_ItemSlot2];
        ssSaveData += "#" + m_kEquipItemList[eKey_Equip_ItemSlot3];
        ssSaveData += "#" + GGamePlaySystem.ms_Inst.m_kFreeBombItemNode.m_iItemCount;
        ssSaveData += "#" + GLocalLangMgr.ms_Inst.ToString();

        // Buy item strings use '&' inside, so they never add extra '#' fields. Their order follows
        // the Hashtable, which LoadCloudData does not rely on because each item carries its own
        // key.
        foreach (DictionaryEntry kEntry in m_kBuyItemList)
        {
            m_kwBuyItemNode = (GBuyItemNode)kEntry.Value;;
            ssSaveData += "#" + m_kwBuyItemNode.m_strSaveData;
        }

        // The coins saved with the string, spent ones gone, are the floor from now on.
        SaveLocalGameCoin();
        SaveLocalGoogleCloudString(ssSaveData);

        return ssSaveData;

    }
    
    // 구글에서 로딩하는 케이스 
    public bool LoadCloudData(string strSaveData)
    {
        // The flag is set even when the string is then rejected.
        m_bLoadCloud = true;

        // An empty string, such as the value when no cloud key was stored, is reported as a failed
        // load.
        if (strSaveData.Length < 1)
        {
            return false;
        }
        ArrayList kCloudDataList = null;
        // kCloudDataList is filled from the string split at '#'. Each case below reads one
        // position from that list.
        m_kSaveSystem.SaveDataStringParser(ref strSaveData, out kCloudDataList, '#');
        
        int iCnt = 0;
        foreach (string strValue in kCloudDataList)
        {
            switch(iCnt)
            {
                case 0: 
                    // A wrong header stops parsing before any game state is changed.
                    if (!String.Equals(strValue, eKey_Header_Sector))
                    {
                        return false;
                    }
                    break;
                case 1: 
                    GPlayerLevelMgr.ms_Inst.m_iCurrentLevel = int.Parse(strValue); 
                    break;

                case 2: 
                    GPlayerLevelMgr.ms_Inst.m_ulCurrentExpPoint = ulong.Parse(strValue);
                    break;

                case 3:
                    // DB에는 이전의 사용했던 골드 금액 보다 큰 상태인지 체크한다.
                    GGamePlaySystem.ms_Inst.m_lRecordCoin = long.Parse(strValue);
                    // The loaded coins are never allowed below the locally saved amount. For
                    // example, a string holding 500 with a stored floor of 800 leaves 800.
                    if (GGamePlaySystem.ms_Inst.m_lRecordCoin < m_lLocalGameCoin)
                    {
                        GGamePlaySystem.ms_Inst.m_lRecordCoin = m_lLocalGameCoin;
                    }
                    break;
                case 4:
                    GGamePlaySystem.ms_Inst.m_iRecordStage = int.Parse(strValue);
                    break;
                case 5:
                    GGamePlaySystem.ms_Inst.m_lRecordScore = long.Parse(strValue);
                    break;
                case 6:
                    GGamePlaySystem.ms_Inst.m_lRecordKill = long.Parse(strValue);
                    break;

                case 7:
                    m_kEquipItemList[eKey_Equip_ItemSlot1] = strValue;
                    break;
                case 8:
                    m_kEquipItemList[eKey_Equip_ItemSlot2] = strValue;
                    break;
                case 9:
                    m_kEquipItemList[eKey_Equip_ItemSlot3] = strValue;
                    break;
                case 10:
                    GGamePlaySystem.ms_Inst.m_kFreeBombItemNode.m_iItemCount = int.Parse(strValue);
                    break;
                default:
                    // From version 2.0 on, field 11 is the language. In an older store there is no
                    // language field, so field 11 and every later field are buy items.
                    if (iCnt == 11 && m_fStoreFileVersion >= eVersion)
                    {
                        GLocalLangMgr.ms_Inst.SetLanguage(strValue);
                    }
                    else
                    {
                        ParseStringToBuyItem(strValue);
                    }
                    break;
                
            }
            ++iCnt;
        }
        
        // Once every field is read, the post-parse steps rebuild derived state: sorted buy list,
        // player level, inventory equipment, and then the equip slots back from the inventory.
        kCloudDataList.Clear();
        kCloudDataList = null;

        // Buy item List Sort
        SortBuyItemKeyList();
        // Player Level 
        GPlayerLevelMgr.ms_Inst.SetLevel(GPlayerLevelMgr.ms_Inst.m_iCurrentLevel, GPlayerLevelMgr.ms_Inst.m_ulCurrentExpPoint);
        // Setup equipment item
        SetupEquipmentItem();
        
        // Local Save
        UpdateEquipmentItem();

        return true;
    }

    public void InitGameInfo()
    {
        // Coins start at 0 and are then set from the string in LoadCloudData, but not below the
        // floor read below.
        GGamePlaySystem.ms_Inst.m_lRecordCoin = 0;
        m_lLocalGameCoin = GGamePlaySystem.ms_Inst.m_lRecordCoin;
        // The coin floor of LoadCloudData is the value SaveLocalGameCoin last stored.
        if (m_kSaveSystem.IsHaskey(eKey_LocalGameCoin))
        {
            m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
            m_kwSaveDataNode.m_strKey = eKey_LocalGameCoin;
            m_kSaveSystem.LoadData(ref m_kwSaveDataNode);
            // A non-numeric stored value throws here, and on the existing-data path
            // GenSaveGameData catches it.
            m_lLocalGameCoin = long.Parse(m_kwSaveDataNode.m_strValue);
        }
        GGamePlaySystem.ms_Inst.m_iRecordStage = 0;
        GGamePlaySystem.ms_Inst.m_lRecordScore = 0;
        GGamePlaySystem.ms_Inst.m_lRecordKill = 0;
    }
    
    /// <summary>
    /// All four slots get the empty marker. SaveDateToCloud needs slots 1 to 3 to exist as keys.
    /// </summary>
    public void InitEquipItemSlot()
    {
        m_kEquipItemList[eKey_Equip_ItemSlot1] = eEemptySlot;
        m_kEquipItemList[eKey_Equip_ItemSlot2] = eEemptySlot;
        m_kEquipItemList[eKey_Equip_ItemSlot3] = eEemptySlot;
        m_kEquipItemList[eKey_Equip_ItemSlot4] = eEemptySlot;
    }

    /// <summary>
    /// Overwrites the single stored save string. It is the value LoadLocalSaveData reads at the
    /// next startup.
    /// </summary>
    public void SaveLocalGoogleCloudString(string strGoogleSave)
    {
        m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey = eKey_GoogleCloudSaveString;
        m_kwSaveDataNode.m_strValue = strGoogleSave;
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
    }

    /// <summary>
    /// Reads the stored string and runs it through the same parser as a loaded cloud string, so the
    /// local and cloud paths share one format.
    /// </summary>
    public bool LoadLocalSaveData()
    {
        m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey = eKey_GoogleCloudSaveString;
        m_kSaveSystem.LoadData(ref m_kwSaveDataNode);
        return LoadCloudData(m_kwSaveDataNode.m_strValue);
    }

    /// <summary>
    /// Also refreshes m_lLocalGameCoin, so the coin floor in LoadCloudData follows the last saved
    /// amount.
    /// </summary>
    public void SaveLocalGameCoin()
    {
        m_lLocalGameCoin = GGamePlaySystem.ms_Inst.m_lRecordCoin;
        m_kwSaveDataNode.m_eValueType   = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey       = eKey_LocalGameCoin;
        m_kwSaveDataNode.m_strValue     = m_lLocalGameCoin.ToString();
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
    }

    /// <summary>
    /// Writes the stage record under its own key; the save string keeps a separate copy.
    /// </summary>
    public void SaveMaxStage()
    {
        m_kwSaveDataNode.m_eValueType   = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey       = eKey_MaxStage;
        m_kwSaveDataNode.m_strValue     = GGamePlaySystem.ms_Inst.m_iRecordStage.ToString();
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
    }
    
    public void SaveMaxScore()
    {
        m_kwSaveDataNode.m_eValueType   = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey       = eKey_BestScore;
        m_kwSaveDataNode.m_strValue     = GGamePlaySystem.ms_Inst.m_lRecordScore.ToString();
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
    }

    public void SaveMaxKill()
    {
        m_kwSaveDataNode.m_eValueType   = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey       = eKey_MaxKill;
        m_kwSaveDataNode.m_strValue     = GGamePlaySystem.ms_Inst.m_lRecordKill.ToString();
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
    }

    /// <summary>
    /// Saves the language under its own key.
    /// </summary>
    public void SaveLocalLanguage()
    {
        m_kwSaveDataNode.m_eValueType   = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey       = eLocal_Lang_Type;
        m_kwSaveDataNode.m_strValue     = GLocalLangMgr.ms_Inst.ToString();
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);
        // The language is read back from field 11 of the save string, so that is rewritten too.
        SaveDateToCloud();
    }

    // 구입한 아이템의 Key 값을 생성 시킴. 
    public bool GenBuyItemKeyString(ref string strOutKey)
    {
        // Picks the lowest free BuyItem_n index, checking only m_kBuyItemList. For example, with
        // BuyItem_0 and BuyItem_1 taken, it returns BuyItem_2. When all ten are taken, strOutKey
        // is unchanged and the method returns false.
        bool bFound = false;
        for(int iSeq = 0; iSeq < eMax_BuyItemCnt; ++iSeq)
        {
            GCommonValues.swsValue = String.Format("BuyItem_{0}", iSeq);
            if (!m_kBuyItemList.ContainsKey(GCommonValues.swsValue))
            {
                bFound = true;
                strOutKey = GCommonValues.swsValue;
                strOutKey.ToLower();
                break;
            }
        }

        if (!bFound)
        {
            Debug.Log("Error::<GSaveGameData>::Gen Item Key");
        }
        return bFound;
    }
    /// <summary>
    /// Encodes a buy node as seven '&amp;' fields in the order ParseStringToBuyItem reads.
    /// Non-weapon types write weapon ID 0 and count 0.
    /// </summary>
    public string GenBuyItemDataString(GBuyItemNode kBuyItemNode, bool IsNewGen)
    {
        int iWeaponID = 0;
        int iInventoryCount = 0;
        switch (kBuyItemNode.m_kGameItem.eItemType)
        {
            case GGameDataDB.eItemType.eType_Weapon:
            {
                iWeaponID = kBuyItemNode.m_kGameItem.m_kWeapon.m_ID;
                // A new item starts with its full magazine count; otherwise the node's current
                // count is kept.
                if (IsNewGen)
                {
                    iInventoryCount = kBuyItemNode.m_kGameItem.m_kWeapon.m_iMagazineCount;
                }
                else
                {
                    iInventoryCount = kBuyItemNode.m_iItemCount;
                }
                break;
            }
        }
        // Dates are written as raw Ticks, and ParseStringToBuyItem rebuilds them with new
        // DateTime(ticks).
        GCommonValues.swsValue = String.Format("{0}&{1}&{2}&{3}&{4}&{5}&{6}",
            kBuyItemNode.m_strKey,
            (int)kBuyItemNode.m_kGameItem.eItemType,
            iWeaponID,
            iInventoryCount,
            kBuyItemNode.m_kGameItem.m_kBuyDate.Ticks,
            kBuyItemNode.m_kGameItem.m_kExpirationDate.Ticks,
            kBuyItemNode.m_iSlot
            );
        GCommonValues.swsValue.ToLower();

        return GCommonValues.swsValue;
    }
    
    // Purchase Key Gen List 
    public bool GenPurchaseItemKeyString(ref string strOutKey)
    {
        // Same search as GenBuyItemKeyString over PutchaseItem_0..14 in m_kPurchaseList. Because
        // eviction frees a key first, GenPurchaseBuyItem reuses the freed index.
        bool bFound = false;
        for (int iSeq = 0; iSeq < eMax_PurchaseList; ++iSeq)
        {
            GCommonValues.swsValue = String.Format("PutchaseItem_{0}", iSeq);
            if (!m_kPurchaseList.ContainsKey(GCommonValues.swsValue))
            {
                bFound = true;
                strOutKey = GCommonValues.swsValue;
                strOutKey.ToLower();
                break;
            }
        }

        if (!bFound)
        {
            Debug.Log("Error::<GSaveGameData>::Gen Purchase Item Key");
        }
        return bFound;
    }

    public string GenPurchaseItemDataString(ref stPurchaseItemNode kItemNode)
    {
        // Four '&' fields in the order LoadPurchaseSaveData reads them back.
        GCommonValues.swsValue = String.Format("{0}&{1}&{2}&{3}",
            kItemNode.m_ItemID,
            kItemNode.m_strItemName,
            kItemNode.m_kBuyDate.Ticks,
            kItemNode.m_kExpirationDate.Ticks
            );
            GCommonValues.swsValue.ToLower();

        return GCommonValues.swsValue;
    }

    /// <summary>
    /// Maps slot numbers 0 to 3 to the four slot keys. Any other value, including the unequipped
    /// 100, falls back to the first slot key.
    /// </summary>
    public string ConvertStringFromInventorySlotNumber(int iSlot)
    {
        GCommonValues.swsValue = eKey_Equip_ItemSlot1;
        
        switch (iSlot)
        {
            case 0:
                GCommonValues.swsValue = eKey_Equip_ItemSlot1; 
                break;
            case 1:
                GCommonValues.swsValue = eKey_Equip_ItemSlot2;
                break;
            case 2:
                GCommonValues.swsValue = eKey_Equip_ItemSlot3;
                break;
            case 3:
                GCommonValues.swsValue = eKey_Equip_ItemSlot4;
                break;
        }

        return GCommonValues.swsValue;
    }

    /// <summary>
    /// kOutBuyItemNode is left as it was when the key is absent, so callers must check the return
    /// value before using it.
    /// </summary>
    public bool GetBuyItemNode(string strKey, ref GBuyItemNode kOutBuyItemNode)
    {
        if (!m_kBuyItemList.ContainsKey(strKey))
        {
            return false;
        }
        kOutBuyItemNode = (GBuyItemNode)m_kBuyItemList[strKey];
        return true;
    }

    /// <summary>
    /// Counts through the Hashtable in its own key order, which is not the sorted order of
    /// m_kSortBuyItemKeyList.
    /// </summary>
    public string GetBuyItemKeyFromIndex(int iSeq)
    {
        int iCnt = 0;
        foreach (string strKey in m_kBuyItemList.Keys)
        {
            if (iCnt == iSeq)
            {
                GCommonValues.swsValue = strKey;
                break;
            }
            ++iCnt;
        }
        // If iSeq is negative or not below the item count, no key matches, and whatever
        // GCommonValues.swsValue last held is returned.
        return GCommonValues.swsValue;
    }

    /// <summary>
    /// Expects m_strEqSlot to be set already; UpdateEquipmentItem sets it just before calling this.
    /// </summary>
    public void InsertEquipmentItem(ref GBuyItemNode kBuyItemNode)
    {
        m_kEquipItemList[kBuyItemNode.m_strEqSlot] = kBuyItemNode.m_strKey; 
        kBuyItemNode.m_strSaveData = GenBuyItemDataString(kBuyItemNode, false);
    }

    /// <summary>
    /// Empties the slot first, then resets the item that was in it to unequipped and re-encodes its
    /// save string.
    /// </summary>
    public void ReleaseEquipmentItem(int iSlot)
    {
        string strSlot = ms_Inst.ConvertStringFromInventorySlotNumber(iSlot);
        string strKey = m_kEquipItemList[strSlot];
        // The slot is cleared even when its key names no buy item, for example when it already
        // held the empty marker.
        m_kEquipItemList[strSlot] = eEemptySlot;
        
        if (!GetBuyItemNode(strKey, ref m_kwBuyItemNode))
        {
            return;
        }
        m_kwBuyItemNode.m_IsEquip = false;
        m_kwBuyItemNode.m_iSlot = 100;
        m_kwBuyItemNode.m_strEqSlot = String.Empty;
        m_kwBuyItemNode.m_strSaveData = GenBuyItemDataString(m_kwBuyItemNode, false);
    }

    /// <summary>
    /// Resets the inventory's empty slots, then walks equip slots 1 to 3, the same three the save
    /// string carries. Expired items are unequipped; the rest are put into the inventory.
    /// </summary>
    public void SetupEquipmentItem()
    {
        // GInventory에 정리가 된 것을 사용해서 넣어주기
        GInventory.ms_Inst.SetEmptySlotList();
        string[] ssItemSlot = 
        {
            eKey_Equip_ItemSlot1,
            eKey_Equip_ItemSlot2,
            eKey_Equip_ItemSlot3,
            eKey_Equip_ItemSlot4
        };

        // Slot 4 is not part of the save string, so the loop visits indices 0 to 2.
        for (int iIdx = 0; iIdx < 3; ++iIdx)
        {
            if (!GetBuyItemNode(m_kEquipItemList[ssItemSlot[iIdx]], ref m_kwBuyItemNode))
            {
                continue;
            }
            // A slot entry whose node says it is unequipped is skipped and left untouched.
            if (m_kwBuyItemNode.m_iSlot == 100)
            {
                continue;
            }

            // 유통 기한 확인 
            if (m_kwBuyItemNode.m_IsExpiration)
            {
                // 제거 
                ReleaseEquipmentItem(iIdx);
            }
            else
            {
                // The false argument is passed through to GInventory, whose handling is defined
                // there.
                GInventory.ms_Inst.InsertEquipmentItemFromBuyIitem(m_kwBuyItemNode.m_strKey, false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the equip slots from the inventory's equipment list. It packs found items into
    /// slots 0, 1, 2 in list order, so a gap left by a missing node closes up.
    /// </summary>
    public void UpdateEquipmentItem()
    {
        InitEquipItemSlot();
        int iSeq = 0;
        foreach (GBuyItemNode kEqItem in GInventory.ms_Inst.m_kEquipmentSlot)
        {
            if (!GetBuyItemNode(kEqItem.m_strKey, ref m_kwBuyItemNode))
            {
                continue;
            }
            m_kwBuyItemNode.m_IsEquip = true;
            // iSeq rises only for found nodes, so each found item gets the next free slot number.
            m_kwBuyItemNode.m_iSlot = iSeq;
            m_kwBuyItemNode.m_strEqSlot = ConvertStringFromInventorySlotNumber(iSeq);
            m_kwBuyItemNode.m_strSaveData = GenBuyItemDataString(m_kwBuyItemNode, false);
            InsertEquipmentItem(ref m_kwBuyItemNode);
            ++iSeq;
        }
    }

    /// <summary>
    /// Creates a new weapon buy item with a full magazine and an expiry m_iExpiredDay days after
    /// now. For example, a 7 from today gives a week's validity. It also appends an entry to the
    /// purchase log. The item lives only in memory here and reaches storage through
    /// SaveDateToCloud.
    /// </summary>
    public bool GenBuyItem(ref GGameDataDB.stWeaponItem m_kItemWP)
    {
        CreateBuyItemNode(out m_kwBuyItemNode);

        // All ten buy keys are taken, so the player gets a message and nothing is created.
        if (!GenBuyItemKeyString(ref m_kwBuyItemNode.m_strKey))
        {
            GInfoStringBox.ms_Inst.SetString("Does not exist in the empty slot.", 2.0f, true);
            return false;
        }

        m_kwBuyItemNode.m_bNetCheck = true;
        m_kwBuyItemNode.m_kGameItem.eItemType = GGameDataDB.eItemType.eType_Weapon;
        m_kwBuyItemNode.m_kGameItem.m_kWeapon = m_kItemWP;
        m_kwBuyItemNode.m_iItemCount = m_kwBuyItemNode.m_kGameItem.m_kWeapon.m_iMagazineCount;
        m_kwBuyItemNode.m_kGameItem.m_kBuyDate = DateTime.Now;
        m_kwBuyItemNode.m_kGameItem.m_kExpirationDate = m_kwBuyItemNode.m_kGameItem.m_kBuyDate.AddDays(m_kItemWP.m_iExpiredDay);

        m_kwBuyItemNode.m_strSaveData = GenBuyItemDataString(m_kwBuyItemNode, true);

        m_kBuyItemList[m_kwBuyItemNode.m_strKey] = m_kwBuyItemNode;
        SortBuyItemKeyList();

        // Passes the node's game item so the purchase entry copies its ID, name and dates.
        GenPurchaseBuyItem(ref m_kwBuyItemNode.m_kGameItem);
        SortPurchaseKeyList();

        return true;
    }

    /// <summary>
    /// Unequips the item through the inventory, rebuilds the slots, and then drops it from the
    /// list. The unequip must come first, while the node still gives its slot.
    /// </summary>
    public bool DeleteBuyItem(string kBuyItemKey )
    {
        if(!GetBuyItemNode(kBuyItemKey, ref m_kwBuyItemNode))
        {
            return false;
        }
        
        // The inventory is released first so that UpdateEquipmentItem rebuilds the slots without
        // this item.
        if (m_kwBuyItemNode.m_IsEquip)
        {
            GInventory.ms_Inst.ReleaseEquipmentItem(m_kwBuyItemNode.m_iSlot, true);
            ms_Inst.UpdateEquipmentItem();
        }
        
        m_kBuyItemList.Remove(kBuyItemKey);
        m_kwBuyItemNode = null;
        SortBuyItemKeyList();
        return true;
    }

    //  sorting movement project 
    public class GSortBuyItemNodeComparered : IComparer
    {
        public GSortBuyItemNodeComparered()
        {

        }
        /// <summary>
        /// Orders nodes by buy date, newest first. For example, x at 200 ticks and y at 100 gives
        /// 100.CompareTo(200), which is negative, so x sorts ahead.
        /// </summary>
        public int Compare(object x, object y)
        {
            GBuyItemNode kX = (GBuyItemNode)x;
            GBuyItemNode kY = (GBuyItemNode)y;

            long lX = kX.m_kGameItem.m_kBuyDate.Ticks;

            return kY.m_kGameItem.m_kBuyDate.Ticks.CompareTo(lX);
        }
    }

    /// <summary>
    /// Copies all buy nodes and sorts them. The name says keys, but the list holds nodes.
    /// </summary>
    public void SortBuyItemKeyList()
    {
        m_kSortBuyItemKeyList.Clear();
        m_kSortBuyItemKeyList.AddRange(m_kBuyItemList.Values);
        m_kSortBuyItemKeyList.Sort(m_kSortBuyItemNodeCompare);
    }

    //  sorting movement project 
    public class GSortPurchaseItemNodeComparered : IComparer
    {
        public GSortPurchaseItemNodeComparered()
        {

        }
        /// <summary>
        /// Same newest-first order as the buy comparer, applied to boxed purchase structs.
        /// </summary>
        public int Compare(object x, object y)
        {
            stPurchaseItemNode kX = (stPurchaseItemNode)x;
            stPurchaseItemNode kY = (stPurchaseItemNode)y;

            long lX = kX.m_kBuyDate.Ticks;

            return kY.m_kBuyDate.Ticks.CompareTo(lX);
        }
    }

    /// <summary>
    /// The last element after sorting is the oldest purchase, which GenPurchaseBuyItem relies on
    /// for eviction.
    /// </summary>
    public void SortPurchaseKeyList()
    {
        m_kSortPurchaseKeyList.Clear();
        m_kSortPurchaseKeyList.AddRange(m_kPurchaseList.Values);
        m_kSortPurchaseKeyList.Sort(m_kSortPurchaseItemNodeCompare);
    }

    /// <summary>
    /// Adds one purchase log entry and writes it to the store. When the log is full, it first
    /// removes the oldest entry from both the table and the store.
    /// </summary>
    public bool GenPurchaseBuyItem(ref GGameItem.stGameItem kGameItem)
    {
        if (m_kPurchaseList.Count >= eMax_PurchaseList)
        {
            // Relies on m_kSortPurchaseKeyList being current. GenBuyItem and LoadPurchaseSaveData
            // re-sort after each change.
            m_kwPurchaseItem = (stPurchaseItemNode)m_kSortPurchaseKeyList[m_kSortPurchaseKeyList.Count - 1];
            m_kPurchaseList.Remove(m_kwPurchaseItem.m_strKey);
            m_kSaveSystem.DeleteData(m_kwPurchaseItem.m_strKey);
        }

        CreatePurchaseItemNode(out m_kwPurchaseItem);

        // The free key is written into the shared GCommonValues.swsValue.
        if (!GenPurchaseItemKeyString(ref GCommonValues.swsValue))
        {
            return false;
        }

        m_kwPurchaseItem.m_ItemID = kGameItem.m_kWeapon.m_ID;
        // The key must be copied out here, because GenPurchaseItemDataString below overwrites
        // GCommonValues.swsValue with the encoded data.
        m_kwPurchaseItem.m_strKey = GCommonValues.swsValue;
        m_kwPurchaseItem.m_strItemName = kGameItem.m_kWeapon.m_strName;
        m_kwPurchaseItem.m_kBuyDate = kGameItem.m_kBuyDate;
        m_kwPurchaseItem.m_kExpirationDate = kGameItem.m_kExpirationDate;
        m_kwPurchaseItem.m_strSaveData = GenPurchaseItemDataString(ref m_kwPurchaseItem);

        m_kPurchaseList[m_kwPurchaseItem.m_strKey] = m_kwPurchaseItem;

        // Local Save
        m_kwSaveDataNode.m_eValueType = GSaveDataSystem.eValueType.eValue_String;
        m_kwSaveDataNode.m_strKey = m_kwPurchaseItem.m_strKey;
        m_kwSaveDataNode.m_strValue = m_kwPurchaseItem.m_strSaveData;
        // Each entry is stored under its own PutchaseItem_n key, which LoadPurchaseSaveData probes
        // at startup.
        m_kSaveSystem.SaveData(ref m_kwSaveDataNode);

        return true;
    }

    public bool IsCheckBuyItemLimitCount()
    {
        return (m_kBuyItemList.Count >= eMax_BuyItemCnt);
    }

    /// <summary>
    /// True when the counter in m_iCheckItemSeq equals the number of buy items.
    /// </summary>
    public bool IsAllCheckBuyItems()
    {
        return (m_iCheckItemSeq == m_kBuyItemList.Count);
    }

    //=================================================================

    public class GBuyItemNode
    {
        public bool m_bNetCheck;
        public string m_strPaymentSeq = String.Empty;
        public bool m_IsExpiration;                         // fales 기간만료 안됨.
        /// <summary>
        /// 100 marks an unequipped item; 0 to 3 are slot numbers.
        /// </summary>
        public int m_iSlot = 100;                           // 장착 슬롯
        public bool m_IsEquip;                              // 장착상태인가?
        public string m_strEqSlot = String.Empty;

        public int m_iItemCount;
        public string m_strKey = String.Empty;
        public string m_strSaveData = String.Empty;

        public GGameItem.stGameItem m_kGameItem;

        public GBuyItemNode() { }

        /// <summary>
        /// Adds to the count but caps it at the magazine size. For example, 3 plus 5 with a
        /// magazine of 6 gives 6.
        /// </summary>
        public void IncreaseItem(int iCount)
        {
            m_iItemCount += iCount;
            if (m_iItemCount > m_kGameItem.m_kWeapon.m_iMagazineCount)
            {
                m_iItemCount = m_kGameItem.m_kWeapon.m_iMagazineCount;
            }
        }
    }

    /// <summary>
    /// Value type, so copies pass in and out of the Hashtable by value. Changing a field of a
    /// stored entry means writing the struct back.
    /// </summary>
    public struct stPurchaseItemNode
    {
        public string m_strKey;
        public string m_strSaveData;
        public int m_ItemID;
        public string m_strItemName;
        public DateTime m_kBuyDate;
        public DateTime m_kExpirationDate;
    }
}
