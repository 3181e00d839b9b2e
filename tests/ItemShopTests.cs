// Issue: the item shop - tabs, buying, equipping, expiry, history and the way back.
using System;
using BubbleGumHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing the "Player" collection with the other player tests keeps xUnit from running these tests
/// at the same time as those, which matters because every test drives the same game statics.
/// </summary>
[Collection("Player")]
public class ItemShopTests
{
	/// <summary>
	/// Slot key for a slot that holds no bought item; three of these give a save with nothing
	/// equipped.
	/// </summary>
	const string Empty = "Does not exist";

	/// <summary>A save string as SaveDateToCloud writes it: coins, the three slot keys, then the items.</summary>
	static string Save(long lCoin, string[] slots, params string[] items)
	{
		// Fields are joined by '#', with the coin count fourth and the three slot keys after three
		// zeros. The item records get a leading '#' only when there are any, so Save(1234, three
		// Empty) ends in "#3#Eng" with no trailing separator.
		return "BubbleGumSaveDataHeader#1#0#" + lCoin + "#0#0#0#" + string.Join("#", slots) + "#3#Eng"
			+ (items.Length > 0 ? "#" + string.Join("#", items) : "");
	}

	/// <summary>Item record BuyItem_n: a weapon, bought n minutes after 2020 (the newest is listed first).</summary>
	static string Item(int n, int iWeapon, int iCount, bool bExpired = false, int iSlot = 100)
	{
		// Buy time grows with n, so Item(1, ...) counts as bought after Item(0, ...). The TabsList
		// test relies on this when it expects Time+60 (n = 1) above T Bomb (n = 0).
		long lBuy = new DateTime(2020, 1, 1).AddMinutes(n).Ticks;
		// An expired item ends at the start of 2021, which is already past. Any other item ends
		// ten years from the moment the record is built.
		long lEnd = bExpired ? new DateTime(2021, 1, 1).Ticks : DateTime.Now.AddYears(10).Ticks;
		// Record fields are joined by '&': key, 2, weapon, count, buy ticks, end ticks, slot. The
		// default slot 100 is the value the expiry test expects on an item that is not in a slot.
		return string.Join("&", "BuyItem_" + n, 2, iWeapon, iCount, lBuy, lEnd, iSlot);
	}

	/// <summary>From the menu into the shop, with the save string Java hands over first.</summary>
	static Player Shop(string strData, string strSave, string strButton = "\"ItemShop\"")
	{
		// Coming through the main menu first means a LoadCloudSaveData sent here replaces whatever
		// the player loaded from the data folder.
		Player p = Game.ToMainMenu(strData);
		// A null save skips the send, so a second Shop on the same folder shows only what the
		// first run wrote to disk.
		if (strSave != null) p.Run("send GameApp LoadCloudSaveData " + strSave);
		// The default button text keeps its quotes so Control matches the label "ItemShop" itself.
		// Without them it could match any line that merely contains the word.
		p.Click(strButton);
		return p;
	}

	/// <summary>
	/// Only one frame passes before the screen dump, so the returned text holds the click's printed
	/// output and the message it puts up.
	/// </summary>
	static string Tap(Player p, int id) { return p.Run("click " + id, "frames 1", "screen"); }

	/// <summary>The button of a list row is drawn just before its description box.</summary>
	static int Row(Player p, string strText) { return p.Control(strText) - 1; }

	/// <summary>
	/// Looks the record up by the same "BuyItem_n" key that Item writes, so tests can check a
	/// node's equip state and slot after clicks.
	/// </summary>
	static GSaveGameData.GBuyItemNode Node(int n) { return (GSaveGameData.GBuyItemNode)GSaveGameData.ms_Inst.m_kBuyItemList["BuyItem_" + n]; }

	[Fact]
	public void ShopOpensWithItsObjectsTheCoinsAndThreeEmptySlots()
	{
		Player p = Shop(Game.NewData(), Save(1234, new[] { Empty, Empty, Empty }));
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_ItemShop, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.NotNull(GameObject.Find("-ItemShopRes"));
		string screen = p.Run("screen");
		Assert.Contains("Label \"1,234\" [GameCoinChar]", screen);
		// Split on a text gives one more piece than it has matches, so three empty-slot buttons
		// give four pieces.
		Assert.Equal(3, screen.Split("[ShopEquipmentSlot] <ItemIcon_Empty>").Length - 1);
	}

	[Fact]
	public void TabsListOwnedItemsWeaponsForSaleAndHistoryAndScroll()
	{
		Player p = Shop(Game.NewData(), Save(0, new[] { Empty, Empty, Empty }, Item(0, 4, 3), Item(1, 6, 7)));
		string mine = p.Run("screen");
		Assert.Contains("Box \"<T Bomb>\n\nCount: 3 / 3\nEffect: Top explosion\"", mine);
		Assert.Contains("Box \"<Time+60>\n\nCount: 7 / 10\nEffect: +60 sec\"", mine);
		Assert.Contains("Label \"2 / 10\" [SysInfoStr]", mine);
		Assert.True(mine.IndexOf("<Time+60>") < mine.IndexOf("<T Bomb>"));
		// One press of the down button moves the list by 60, which is one row.
		Assert.Contains("ScrollView \"(0.0, 60.0)\"", p.Run("click " + p.Control("ScrolldnButton"), "frames 1", "screen"));

		string buy = Tap(p, p.Control("\"Purchase\""));
		for (int i = 1; i <= 7; ++i) Assert.Contains("<ItemIcon_" + i + ">", buy);
		Assert.DoesNotContain("<ItemIcon_0>", buy);
		// Rows on the Purchase tab list a price after the effect. Row(p, "200G") later depends on
		// that price text to find this D Bomb row.
		Assert.Contains("Box \"<D Bomb>\n\nCount: 2 / 2\nEffect: Bottom explosion\n200G\"", buy);
		Assert.Contains("Label \"8 / 8\" [SysInfoStr]", buy);
		// Changing tab puts the list back at the top, even though My Items was just scrolled down.
		Assert.Contains("ScrollView \"(0.0, 0.0)\"", buy);

		string history = Tap(p, p.Control("\"History\""));
		Assert.Contains("Label \"0 / 15\" [SysInfoStr]", history);
		Assert.Contains("ScrollView \"(0.0, 60.0)\"", p.Run("click " + p.Control("ScrolldnButton"), "frames 1", "screen"));
		Assert.Contains("ScrollView \"(0.0, 0.0)\"", p.Run("click " + p.Control("ScrollupButton"), "frames 1", "screen"));
	}

	[Fact]
	public void YesBuysTheItemIntoMyItemsAndHistoryAndTheBuySurvivesARestart()
	{
		string d = Game.NewData();
		Player p = Shop(d, Save(1000, new[] { Empty, Empty, Empty }));
		Tap(p, p.Control("\"Purchase\""));
		// Clicking a row only asks Java for a confirmation box. Nothing is bought until
		// OnResponseYes is sent in the next step.
		Assert.Contains("[java] GenMessageBox(Purchase, Do you want to buy an D Bomb item?, 1)", p.Run("click " + Row(p, "200G"), "frames 1"));
		Assert.Contains("\"Purchased the D Bomb item.\"", p.Run("send GameApp OnResponseYes", "frames 1", "screen"));
		Assert.Equal(800, GGamePlaySystem.ms_Inst.m_lRecordCoin);
		// Quitting and starting again on folder d checks that the coins and the new item were
		// written to disk.
		p.Quit();

		p = Shop(d, null);
		string mine = p.Run("screen");
		Assert.Contains("Label \"800\" [GameCoinChar]", mine);
		Assert.Contains("<D Bomb>\n\nCount: 2 / 2", mine);
		Assert.Contains("Label \"1 / 10\" [SysInfoStr]", mine);
		string history = Tap(p, p.Control("\"History\""));
		string strDay = DateTime.Now.ToString("yyyy-MM-dd");
		Assert.Contains("Box \"<D Bomb>\n\nPeriod of use\n " + strDay + " / ", history);
		// A bought item's period runs 5000 days from today.
		Assert.Contains(" ~ " + DateTime.Now.AddDays(5000).ToString("yyyy-MM-dd") + " / ", history);
		Assert.Contains("Label \"1 / 15\" [SysInfoStr]", history);
	}

	[Fact]
	public void NoTooFewCoinsAndTenItemsBuyNothing()
	{
		Player p = Shop(Game.NewData(), Save(250, new[] { Empty, Empty, Empty }, Item(0, 1, 2)));
		Tap(p, p.Control("\"Purchase\""));
		// Answering No to the confirmation leaves the coins, the owned list and the purchase
		// history as they were.
		p.Run("click " + Row(p, "200G"), "frames 1", "send GameApp OnResponseNo", "frames 1");
		Assert.Equal(250, GGamePlaySystem.ms_Inst.m_lRecordCoin);
		Assert.Single(GSaveGameData.ms_Inst.m_kBuyItemList);
		Assert.Empty(GSaveGameData.ms_Inst.m_kPurchaseList);

		// With 250 coins a 300G item fails before Java is asked, so no GenMessageBox line is
		// printed.
		string poor = p.Run("click " + Row(p, "300G"), "frames 1", "screen");
		Assert.DoesNotContain("[java] GenMessageBox", poor);
		Assert.Contains("\"There is not enough G Coin.\"", poor);

		string[] ten = new string[10];
		for (int i = 0; i < 10; ++i) ten[i] = Item(i, 1, 2);
		// Loading a save while the shop is open replaces the owned list with ten items. The buy is
		// then refused at the 10-item limit even with 5000 coins.
		p.Run("send GameApp LoadCloudSaveData " + Save(5000, new[] { Empty, Empty, Empty }, ten), "frames 1");
		string full = p.Run("click " + Row(p, "200G"), "frames 1", "screen");
		Assert.DoesNotContain("[java] GenMessageBox", full);
		Assert.Contains("\"You can not buy right now,\nExceed the purchase limit.\"", full);
		Assert.Equal(5000, GGamePlaySystem.ms_Inst.m_lRecordCoin);
	}

	[Fact]
	public void ClicksEquipIntoThreeSlotsAndUnequipByItemOrSlotAndAreSaved()
	{
		string d = Game.NewData();
		Player p = Shop(d, Save(0, new[] { Empty, Empty, Empty }, Item(0, 1, 2), Item(1, 4, 3), Item(2, 6, 10), Item(3, 7, 10)));
		// A key that no bought item has equips nothing and reports so.
		Assert.False(GInventory.ms_Inst.InsertEquipmentItemFromBuyIitem("BuyItem_9", true));
		// Nothing is in a slot yet, because all four records name slot 100 and every slot key is
		// Empty.
		Assert.Empty(GInventory.ms_Inst.m_kEquipmentSlot);
		Tap(p, Row(p, "<Freeze+20>"));
		Tap(p, Row(p, "<Time+60>"));
		string three = Tap(p, Row(p, "<T Bomb>"));
		Assert.Contains("Button \"10 / 10\" [ShopEquipmentSlot] <ItemIcon_7>", three);
		Assert.Contains("Button \"3 / 3\" [ShopEquipmentSlot] <ItemIcon_4>", three);
		Assert.Contains("\"Mounting 3slot.\"", three);
		// A fourth item finds no free slot and stays unequipped.
		Assert.Contains("\"Does not exist in the empty slot.\"", Tap(p, Row(p, "<D Bomb>")));
		Assert.False(Node(0).m_IsEquip);

		// The first control that shows icon 7 is the Freeze slot button. Clicking it releases slot
		// 1, and the message numbers slots from 1.
		p.Run("click " + p.Control("<ItemIcon_7>"), "frames 1");
		Assert.Contains("\"Released from the 1slot.\"", p.Run("screen"));
		Tap(p, Row(p, "<T Bomb>"));
		Assert.Single(GInventory.ms_Inst.m_kEquipmentSlot);
		// After the release and T Bomb's second click takes it back out, Time+60 is the only item
		// still equipped, in slot index 0.
		Assert.Equal(0, Node(2).m_iSlot);
		p.Quit();

		p = Shop(d, null);
		string back = p.Run("screen");
		Assert.Contains("Button \"10 / 10\" [ShopEquipmentSlot] <ItemIcon_6>", back);
		Assert.Equal(2, back.Split("<ItemIcon_Empty>").Length - 1);
		Assert.Contains("Button \"Clear\" [InventorItemButton] <ItemIcon_6>", back);
	}

	[Fact]
	public void AnExpiredItemIsReleasedShownRedNotEquippedAndDeletedOnAClick()
	{
		string d = Game.NewData();
		// Both slot keys point at records, but item 0 is expired, so opening the shop releases it
		// while item 1 stays in its slot.
		Player p = Shop(d, Save(0, new[] { "BuyItem_0", "BuyItem_1", Empty }, Item(0, 1, 2, true, 0), Item(1, 4, 3, false, 1)));
		string screen = p.Run("screen");
		Assert.Contains("Button \"Expiration\" [InventorItemButton] <ItemIcon_1>", screen);
		// The expired row switches the whole InventorItemButton skin style to red, so the check
		// reads the shared style rather than the button.
		Assert.Equal(Color.red, GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("InventorItemButton").normal.textColor);
		Assert.Contains("Button \"3 / 3\" [ShopEquipmentSlot] <ItemIcon_4>", screen);
		Assert.False(Node(0).m_IsEquip);
		Assert.Equal(100, Node(0).m_iSlot);

		string click = Tap(p, Row(p, "<D Bomb>"));
		Assert.Contains("\"The Expiration item has been deleted.\"", click);
		Assert.DoesNotContain("<D Bomb>", p.Run("frames 1", "screen"));
		Assert.Single(GSaveGameData.ms_Inst.m_kBuyItemList);
		// Once the expired item is deleted, item 1 is the first entry in the equipment slots.
		Assert.Same(Node(1), GInventory.ms_Inst.m_kEquipmentSlot[0]);
		p.Quit();

		p = Shop(d, null);
		string back = p.Run("screen");
		Assert.DoesNotContain("<D Bomb>", back);
		Assert.Contains("Button \"3 / 3\" [ShopEquipmentSlot] <ItemIcon_4>", back);
		Assert.Contains("Label \"1 / 10\" [SysInfoStr]", back);
	}

	[Theory]
	[InlineData("click")]
	[InlineData("key")]
	public void BackFromTheMenusShopGoesToTheMenu(string strHow)
	{
		Player p = Shop(Game.NewData(), null);
		if (strHow == "click") p.Click("RebackBut", "wait 3");
		else
		{
			// The back key only asks Java. The next step plays Java's answer by sending
			// ProcessRebackWork back to the game.
			Assert.Contains("[java] ProcessReback(1)", p.Run("key Escape"));
			p.Run("send GameApp ProcessRebackWork 1", "wait 3");
		}
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_MainMenu, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.Contains("sound MainMenuMusic", p.Run("scene"));
	}

	[Theory]
	[InlineData("click")]
	[InlineData("key")]
	public void BackFromTheShopOfStartGameGoesToTheGameAndStopsTheMenuMusic(string strHow)
	{
		Player p = Shop(Game.NewData(), null, "StartGame");
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_ItemShop, GGame_App.ms_Inst.m_eCurrentFrame);
		// Entering through StartGame sets BIT_01, which decides that going back leads into play
		// instead of the menu.
		Assert.True(GGame_App.ms_Inst.m_kBitStatus.IsSetBit(GBitOperator.eBitOP.BIT_01));
		if (strHow == "click") p.Click("RebackBut", "wait 3");
		else Assert.DoesNotContain("ProcessReback", p.Run("key Escape", "wait 3"));
		Assert.Equal(GCommonDefine.eGAME_FRAME.eFrm_Game, GGame_App.ms_Inst.m_eCurrentFrame);
		Assert.False(GGame_App.ms_Inst.m_kBitStatus.IsSetBit(GBitOperator.eBitOP.BIT_01));
		string scene = p.Run("scene");
		Assert.DoesNotContain("sound MainMenuMusic", scene);
	}
}
