// Issue: the save data - the local store across restarts, Java's cloud save string, the old
// "Version 1.0" store and a damaged one.
using System.Collections.Generic;
using BubbleGumHost;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class SaveDataTests
{
	/// <summary>
	/// Keys under which the store keeps the version header and the whole save string; Load reads
	/// them back after a run.
	/// </summary>
	const string Header = "BubbleGumSaveDataHeader", Cloud = "GoogleCloudSaveString";

	/// <summary>
	/// Each call builds a new store and runs CreateEncrypt before returning it, so SaveData and
	/// LoadData are never used before CreateEncrypt.
	/// </summary>
	static GSaveDataSystem Store()
	{
		GSaveDataSystem s = new GSaveDataSystem();
		s.CreateEncrypt();
		return s;
	}

	/// <summary>A store as an earlier install left it, written before the player starts.</summary>
	static string OldStore(string strHeader, string strCloud)
	{
		// Host is reset and pointed at a fresh folder before any write, so both keys land in the
		// returned folder; PlayerPrefs.Save flushes them so the next Game.Start reads them as an
		// earlier install's store.
		string d = Game.NewData();
		Host.Reset();
		Host.DataFolder = d;
		GSaveDataSystem s = Store();
		foreach (string[] kv in new[] { new[] { Header, strHeader }, new[] { Cloud, strCloud } })
		{
			GSaveDataSystem.stSaveDataNode n = new GSaveDataSystem.stSaveDataNode { m_eValueType = GSaveDataSystem.eValueType.eValue_String, m_strKey = kv[0], m_strValue = kv[1] };
			s.SaveData(ref n);
		}
		PlayerPrefs.Save();
		return d;
	}

	/// <summary>
	/// Reads the string a finished run left under the key, using a new store over the current
	/// folder.
	/// </summary>
	static string Load(string strKey)
	{
		GSaveDataSystem.stSaveDataNode n = new GSaveDataSystem.stSaveDataNode { m_eValueType = GSaveDataSystem.eValueType.eValue_String, m_strKey = strKey };
		Store().LoadData(ref n);
		return n.m_strValue;
	}

	/// <summary>
	/// Keys are sorted so the comparisons don't depend on the list's own order.
	/// </summary>
	static List<string> Owned()
	{
		List<string> a = new List<string>();
		foreach (object k in GSaveGameData.ms_Inst.m_kBuyItemList.Keys) a.Add((string)k);
		a.Sort();
		return a;
	}

	static void AssertRecords(int iStage, long lScore, long lCoin)
	{
		Assert.Equal(iStage, GGamePlaySystem.ms_Inst.m_iRecordStage);
		Assert.Equal(lScore, GGamePlaySystem.ms_Inst.m_lRecordScore);
		Assert.Equal(lCoin, GGamePlaySystem.ms_Inst.m_lRecordCoin);
	}

	[Fact]
	public void CloudStringOnTheFirstRunRestoresAllAndAPurchaseKeepsItAcrossARestart()
	{
		string d = Game.NewData();
		// The first run takes its whole state from the cloud string, including the language, which
		// shows as the Kor button.
		Player p = Trips.MenuWithSave(d);
		Assert.Contains("Button \"Kor\"", p.Run("screen"));
		Assert.Equal(new[] { "BuyItem_0" }, Owned());
		// Buys item 1 in the shop and confirms with OnResponseYes; after Quit, ToMainMenu restarts
		// on the same folder, so every assert below reads the saved local store.
		p.Click("\"ItemShop\"");
		p.Click("Purchase", "frames 1");
		p.Click("<ItemIcon_1>", "frames 1");
		p.Run("send GameApp OnResponseYes");
		p.Quit();

		p = Game.ToMainMenu(d);
		Assert.Contains("Button \"Kor\"", p.Run("screen"));
		AssertRecords(7, 12345, 4800);
		Assert.Equal(3, GGamePlaySystem.ms_Inst.m_lRecordKill);
		// The Record screen shows level 5 from the restored string.
		Assert.Contains("Box \"5\" [LevelBox]", p.Click("Record") + p.Run("screen"));
		Assert.Equal(2, GGamePlaySystem.ms_Inst.m_kFreeBombItemNode.m_iItemCount);
		Assert.Equal(new[] { "BuyItem_0", "BuyItem_1" }, Owned());
		GSaveGameData.GBuyItemNode kEquip = (GSaveGameData.GBuyItemNode)Assert.Single(GInventory.ms_Inst.m_kEquipmentSlot);
		Assert.Equal("BuyItem_0", kEquip.m_strKey);
		Assert.Equal(4, kEquip.m_iItemCount);
		GSaveGameData.stPurchaseItemNode kBought = (GSaveGameData.stPurchaseItemNode)Assert.Single(GSaveGameData.ms_Inst.m_kSortPurchaseKeyList);
		Assert.Equal(1, kBought.m_ItemID);
		// Java's string of an older save has fewer coins: the 4800 saved here stay.
		p.Run("send GameApp LoadCloudSaveData " + Trips.Save.Replace("#5000#", "#300#"));
		Assert.Equal(4800, GGamePlaySystem.ms_Inst.m_lRecordCoin);
	}

	[Fact]
	public void AnEtcRecordIsReadFromTheEtcTableAndStaysEtc()
	{
		// Swapping the two numbers after BuyItem_0 makes the record read as Etc, as the asserts on
		// its item type and Etc name show.
		Trips.MenuWithSave(Game.NewData(), Trips.Save.Replace("BuyItem_0&2&3&", "BuyItem_0&3&2&"));
		GGameItem.stGameItem kItem = ((GSaveGameData.GBuyItemNode)GSaveGameData.ms_Inst.m_kBuyItemList["BuyItem_0"]).m_kGameItem;
		Assert.Equal(GGameDataDB.eItemType.eType_Etc, kItem.eItemType);
		Assert.Equal("Time+60", kItem.m_kEtc.m_strName);
	}

	[Fact]
	public void Version1StoreIsReadAndRewrittenAs2()
	{
		// Version 1.0 has no language field: the bought items follow the free bombs.
		string d = OldStore("Version 1.0", Trips.Save.Replace("#Kor", ""));
		// One start upgrades the store: both the header and the save string are rewritten under
		// Version 2.0.
		Game.Start(d);
		Assert.Equal("Version 2.0", Load(Header));
		Assert.StartsWith(Header + "#5#100#5000#7#12345#3#BuyItem_0#", Load(Cloud));
		// A second start and quit, then a menu run, show the rewritten store loads with the same
		// records and items.
		Game.Start(d).Quit();
		Player p = Game.ToMainMenu(d);
		AssertRecords(7, 12345, 5000);
		Assert.Equal(new[] { "BuyItem_0" }, Owned());
		// The string carries no language field, so the menu shows Eng.
		Assert.Contains("Button \"Eng\"", p.Run("screen"));

		// Java's string in the 2.0 layout, in the run that upgrades: field 11 is the language.
		p = Trips.MenuWithSave(OldStore("Version 1.0", Trips.Save.Replace("#Kor", "")));
		Assert.Contains("Button \"Kor\"", p.Run("screen"));
		Assert.Equal(new[] { "BuyItem_0" }, Owned());
	}

	[Fact]
	public void UnreadableSaveStringIsReplacedUnderThe2Header()
	{
		// A string that can't be parsed must not stop startup.
		string d = OldStore("Version 1.0", "Nothing like a save");
		Game.ToMainMenu(d);
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.Equal("Version 2.0", Load(Header));
		// The unreadable string is replaced by a fresh one under the 2.0 header, whose first field
		// is 1.
		Assert.StartsWith(Header + "#1#", Load(Cloud));
	}

	[Fact]
	public void DamagedSaveStringIsMarkedAndTheGameStillStarts()
	{
		// A non-numeric count sets m_bFalsification, yet the game still reaches the main menu.
		Game.ToMainMenu(OldStore("Version 2.0", Trips.Save.Replace("&4&", "&four&")));
		Assert.True(GSaveGameData.ms_Inst.m_bFalsification);
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
	}
}
