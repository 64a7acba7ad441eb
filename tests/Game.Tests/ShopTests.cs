/*
 * Tests for the shop, enchant, evolve, skin, skill and goods-exchange panels in the Menu scene.
 * Guest cases set balances with SetBalance before the menu loads. Signed-in cases first sign in
 * through the title's server sync and then adjust the balances; setting
 * GameServer.GameServerStandIn.ForceErrorCode makes later server requests fail. Paths are absolute
 * from the UI anchor. Click asserts that every click is accepted, so an unexpected refusal fails
 * at that exact step. Results are read through GameTest's unmasked balance properties, the storage
 * lists and the on-screen labels.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	const string Anchor = "UI Root/Camera/Anchor/";
	const string Left = Anchor + "PanelMain/LeftAnchor/";
	const string Shop = Anchor + "PanelMain/RightAnchor/PanelItemShop(Clone)/";
	const string Enchant = Anchor + "PanelMain/CenterAnchor/PanelEnchant(Clone)/";
	const string Evolve = Anchor + "PanelEvolveEffect(Clone)/";
	const string Skill = Anchor + "PanelMain/RightAnchor/PanelSkill(Clone)/";
	const string Skin = Anchor + "PanelMain/RightAnchor/PanelSkin(Clone)/";
	const string Goods = Anchor + "PanelInapp(Clone)/";
	const string Popup = Anchor + "PanelMain/CenterAnchor/PanelPopup(Clone)/";

	void StartMenu(int gold, int blackSoul, int redSoul)
	{
		SetBalance(gold, blackSoul, redSoul);
		StartMenu();
	}

	// Signed in through the title's sync with the server stand-in, then given the balances.
	void StartSignedInMenu(int blackSoul, int redSoul)
	{
		SetDefine(DefineType.Prologue, "clear");
		SetDefine(DefineType.FirstPlay, 1);
		Host.Start();
		// Eight seconds reaches the title's next button, and ten more finish the sync and load
		// Menu. GuestMode "false" confirms that the player is signed in.
		Host.Wait(8);
		Assert.Null(Host.Click("Button (next_scene)"));
		Host.Wait(10);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("false", Define(DefineType.GuestMode).ToString());
		// The sync sets the balances, so only the difference is added. For example, wanting 1000
		// with 300 synced adds 700.
		GIS.AddBlackSoul(blackSoul - BlackSoul);
		GIS.AddRedSoul(redSoul - RedSoul);
	}

	static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	static bool Active(string path)
	{
		return GameObject.Find(path).activeInHierarchy;
	}

	void Click(params string[] paths)
	{
		// Each click must be accepted; Host.Click returns a reason string for a refused one.
		foreach (string path in paths)
			Assert.Null(Host.Click(path));
	}

	[Fact]
	public void BuyWeaponAndAngelLevelsSpendsTheTablePriceAndSurvivesRestart()
	{
		StartMenu(0, 10000, 0);
		Click(Shop + "ButtonNextItem", Shop + "Button (buy)");
		// The first purchase of weapon 1 costs 1800 black souls and sets its level to 1.
		Assert.Equal(10000 - 1800, BlackSoul);
		Assert.Equal(1, GIS.GetWeaponList(CharacterType.AMOS)[1]);

		Click(Shop + "Button (buy)");
		// Buying an owned weapon opens the enchant panel at 1 > 2. Enchanting costs another 1800,
		// for 3600 in total, which leaves 6,400.
		Assert.Contains("1 > 2", Text(Enchant + "Label (Level)"));
		Click(Enchant + "Button (enchant)");
		Assert.Equal(10000 - 3600, BlackSoul);
		Assert.Equal(2, GIS.GetWeaponList(CharacterType.AMOS)[1]);
		Assert.Equal("6,400", Text(Anchor + "PanelMain/RightAnchor/PanelTop/Label (BlackSoul)"));
		Click(Enchant + "Button (close)");

		Click(Shop + "Button (Angel)", Shop + "ButtonNextItem", Shop + "Button (buy)", Shop + "Button (buy)", Enchant + "Button (enchant)");
		// The same buy and enchant on angel 1 costs 4800 in total, on top of the 3600 already
		// spent.
		Assert.Equal(10000 - 3600 - 4800, BlackSoul);
		Assert.Equal(2, GIS.GetAngelList()[1]);

		Restart();
		StartMenu(0, 0, 0);
		// After a restart on the same data file, both levels are still 2, so the purchases were
		// saved.
		Assert.Equal(2, GIS.GetWeaponList(CharacterType.AMOS)[1]);
		Assert.Equal(2, GIS.GetAngelList()[1]);
	}

	[Fact]
	public void TiersSixToEightCostRedSoulsAndLightTheMarkerAndTheStartingWeaponCostsBlackSouls()
	{
		SetDefine(DefineType.WeaponAmos, "1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 5");
		StartMenu(0, 1000, 250);
		// With 250 red souls on hand, the equip-tab marker is lit as the menu opens.
		Assert.True(UIEffect.GetSharedInstance().eff_EquipTab.activeSelf);
		Click(Shop + "ButtonNextItem");
		Assert.Equal("Icon_RedSoul", GameObject.Find(Shop + "ItemInfo/Sprite (price_type)").GetComponent<UISprite>().spriteName);
		Assert.Equal("[f0ebdc]200", Text(Shop + "ItemInfo/Label (price)"));
		Click(Shop + "Button (buy)", Popup + "ButtonOk");
		// Weapon 6 is paid in red souls only: 250 − 200 leaves 50, and black souls stay at 1000.
		Assert.Equal(new[] { 1000, 50 }, new[] { BlackSoul, RedSoul });
		Assert.Equal(1, GIS.GetWeaponList(CharacterType.AMOS)[6]);

		// Six steps back reach weapon 0. Its enchant costs 600 black souls (1000 → 400) and raises
		// its level from 1 to 2.
		for (int i = 0; i < 6; i++)
			Click(Shop + "ButtonBackItem");
		Click(Shop + "Button (buy)", Enchant + "Button (enchant)");
		Assert.Equal(400, BlackSoul);
		Assert.Equal(2, GIS.GetWeaponList(CharacterType.AMOS)[0]);
		AssertNoException();
	}

	[Fact]
	public void TooFewSoulsShowTheNotEnoughPopupAndChangeNothing()
	{
		StartMenu(0, 1000, 100);
		Click(Shop + "ButtonNextItem", Shop + "Button (buy)");
		// Weapon 1 costs more than the 1000 black souls held. The not-enough popup appears, and
		// neither the balance nor the weapon level changes.
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.EnoughBlackSoul), Text(Popup + "LabelMessage"));
		Assert.Equal(1000, BlackSoul);
		Assert.Equal(0, GIS.GetWeaponList(CharacterType.AMOS)[1]);

		// Weapon 5 costs 140 red souls.
		for (int i = 0; i < 4; i++)
			Click(Shop + "ButtonNextItem");
		Click(Shop + "Button (buy)");
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.EnoughRedSoul), Text(Popup + "LabelMessage"));
		// OK on the red-soul shortage popup opens the goods shop on its red-soul tab.
		Click(Popup + "ButtonOk");
		Assert.Equal(GoodsShopPanelManager.GoodsType.RedSoul, GameObject.Find(Goods).GetComponent<GoodsShopPanelManager>()._currentGoodsType);
		Assert.Equal(100, RedSoul);
		Assert.Equal(0, GIS.GetWeaponList(CharacterType.AMOS)[5]);
		AssertNoException();
	}

	[Fact]
	public void EquippingShowsTheWeaponAndAngelAndRaisesTheStatusAttack()
	{
		StartMenu(0, 5000, 0);
		Click(Left + "Button (Status)");
		int before = int.Parse(Text(Anchor + "PanelMain/CenterAnchor/PanelStatus(Clone)/Attack/Label (Value)"));
		Click(Anchor + "PanelMain/CenterAnchor/PanelStatus(Clone)/Button (close)");

		Click(Shop + "ButtonNextItem", Shop + "Button (buy)", Shop + "Button (equip)");
		Click(Shop + "Button (Angel)", Shop + "ButtonNextItem", Shop + "Button (buy)", Shop + "Button (equip)");
		Assert.Equal(1, GIS.GetEquipmentWeapon(CharacterType.AMOS));
		Assert.Equal(1, GIS.GetEquipmentAngel());

		// Reopening the shop tab refreshes the models: AmosW02 for weapon 1 and Angel1 for angel
		// 1.
		Click(Left + "Button (Shop)");
		Assert.True(Active("Amos/AmosW02"));
		Assert.False(Active("Amos/AmosW01"));
		Assert.True(Active("Angels/Angel1"));
		Assert.False(Active("Angels/Angel0"));

		Click(Left + "Button (Status)");
		int after = int.Parse(Text(Anchor + "PanelMain/CenterAnchor/PanelStatus(Clone)/Attack/Label (Value)"));
		// The status panel shows the stored attack value after equipping, and it is higher than
		// before.
		Assert.Equal(GIS.GetCharacterInfo(CharacterType.AMOS).nAttack, after);
		Assert.True(after > before);
	}

	[Fact]
	public void EvolveNeedsItsMissionThenPaysGoldAndShowsTheEvolvedWeapon()
	{
		StartMenu(6000, 0, 0);
		Click(Shop + "Button (evolve)");
		Assert.Equal("Defeat 100 Imps", Text(Evolve + "Label (Mission)"));
		// Until the evolve mission is complete, the panel's evolve button is disabled.
		Assert.Equal("disabled: " + Evolve + "Button (evolve)", Host.Click(Evolve + "Button (evolve)"));
		Click(Evolve + "Button (close)");

		// Progress 100 completes the mission. Evolving then costs 5000 gold (6000 → 1000) and
		// stores weapon 0 as 1001, shown by the C model.
		GIS.SetAmosEvolveWeaponProgress(0, 100);
		Click(Shop + "Button (evolve)", Evolve + "Button (evolve)");
		Assert.Equal(1000, Gold);
		Assert.Equal(1001, GIS.GetWeaponList(CharacterType.AMOS)[0]);
		Assert.True(Active("Amos/AmosW01C"));
		Assert.False(Active("Amos/AmosW01"));
		Assert.False(Active(Shop + "Button (evolve)"));
		AssertNoException();
	}

	[Fact]
	public void BuyAndWearASkin()
	{
		StartMenu(0, 0, 250);
		Click(Left + "Button (Skin)", Skin + "Button (buy)");
		// The skin costs 200 red souls (250 → 50) and stores 1000 for the Amos skin. The buy
		// button's label then switches to label 186.
		Assert.Contains("200", Text(Popup + "LabelMessage"));
		Click(Popup + "ButtonOk");
		Assert.Equal(50, RedSoul);
		Assert.Equal(1000, (int)Define(DefineType.SkinsAmosCharacter));
		Assert.Equal(ScriptManager.Instance.GetLabel(186), Text(Skin + "Button (buy)/Label"));

		Click(Skin + "Button (buy)");
		// Clicking the same button again stores 2000, and reopening the skin tab shows the skin
		// model in place of the weapon model.
		Assert.Equal(2000, (int)Define(DefineType.SkinsAmosCharacter));
		Click(Left + "Button (Skin)");
		Assert.True(Active("Amos/AmosWSkin01"));
		Assert.False(Active("Amos/AmosW01"));
	}

	[Fact]
	public void GuestBuysAndUpgradesASkillButNotPastLevelTen()
	{
		SetDefine(DefineType.SkillAmos, "0, 10, 0");
		StartMenu(0, 3500, 0);
		// The first level of skill 0 costs 1000 (3500 → 2500) and the next costs 2500 (→ 0), which
		// brings it to level 2.
		Click(Left + "Button (Skill)", Skill + "Button (buy)", Popup + "ButtonOk");
		Assert.Equal(2500, BlackSoul);
		Click(Skill + "Button (buy)", Popup + "ButtonOk");
		Assert.Equal(0, BlackSoul);
		Assert.Equal(2, GIS.GetAmosSkillList()[0]);
		Assert.Equal("0", Text(Anchor + "PanelMain/RightAnchor/PanelTop/Label (BlackSoul)"));

		Click(Skill + "ButtonNextItem");
		// The second skill was seeded at 10, so its buy button is disabled.
		Assert.Equal("disabled: " + Skill + "Button (buy)", Host.Click(Skill + "Button (buy)"));
	}

	[Fact]
	public void SignedInSkillPurchaseGoesThroughTheServer()
	{
		StartSignedInMenu(1000, 0);
		// With an error code forced, the purchase shows FailedToConnect after the reply and the
		// 1000 black souls stay.
		GameServer.GameServerStandIn.ForceErrorCode = 1;
		Click(Left + "Button (Skill)", Skill + "Button (buy)", Popup + "ButtonOk");
		Host.Wait(1);
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.FailedToConnect), Text(Popup + "LabelMessage"));
		Assert.Equal(1000, BlackSoul);

		GameServer.GameServerStandIn.ForceErrorCode = 0;
		Click(Popup + "ButtonOk", Skill + "Button (buy)");
		// Confirmed and paged on before the server's reply (a touch here takes a frame, so the
		// confirm is fired directly): the reply buys the skill that was asked for.
		UIEventListener.Get(GameObject.Find(Popup + "ButtonOk")).onClick(null);
		Click(Skill + "ButtonNextItem");
		Host.Wait(1);
		// Only skill 0 is bought, for 1000, even though the page had moved to skill 1 before the
		// reply arrived.
		Assert.Equal(0, BlackSoul);
		Assert.Equal(1, GIS.GetAmosSkillList()[0]);
		Assert.Equal(0, GIS.GetAmosSkillList()[1]);
		AssertNoException();
	}

	[Fact]
	public void GuestExchangesRedSoulsForGoldAndBlackSoulsUntilShort()
	{
		StartMenu(0, 0, 50);
		Click(Anchor + "PanelMain/RightAnchor/PanelTop/Button (Gold)", Goods + "Item_0", Popup + "ButtonOk");
		// Item_0 trades 10 red souls for 3500 gold (50 → 40). Item_1 on the black-soul tab then
		// takes the remaining 40 for 15,960 black souls.
		Assert.Equal(40, RedSoul);
		Assert.Equal(3500, Gold);
		Click(Goods + "Button_Top/Button (BlackSoul)", Goods + "Item_1", Popup + "ButtonOk");
		Assert.Equal(0, RedSoul);
		Assert.Equal(15960, BlackSoul);
		Assert.Equal("15,960", Text(Anchor + "PanelMain/RightAnchor/PanelTop/Label (BlackSoul)"));

		Click(Goods + "Item_0");
		// With no red souls left, Item_0 shows the shortage popup. OK moves to the red-soul tab
		// and changes no balance.
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.EnoughRedSoul), Text(Popup + "LabelMessage"));
		Click(Popup + "ButtonOk");
		Assert.Equal(GoodsShopPanelManager.GoodsType.RedSoul, GameObject.Find(Goods).GetComponent<GoodsShopPanelManager>()._currentGoodsType);
		Assert.Equal(15960, BlackSoul);
	}

	[Fact]
	public void SignedInExchangeGoesThroughTheServer()
	{
		StartSignedInMenu(0, 10);
		GameServer.GameServerStandIn.ForceErrorCode = 1;
		Click(Anchor + "PanelMain/RightAnchor/PanelTop/Button (Gold)", Goods + "Item_0", Popup + "ButtonOk");
		Host.Wait(1);
		// A forced server error shows FailPayment and keeps the 10 red souls.
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.FailPayment), Text(Popup + "LabelMessage"));
		Assert.Equal(10, RedSoul);

		GameServer.GameServerStandIn.ForceErrorCode = 0;
		Click(Popup + "ButtonOk", Goods + "Item_0", Popup + "ButtonOk");
		Host.Wait(1);
		// Retried with no forced error, the exchange goes through: 10 → 0 red souls, 3500 gold.
		Assert.Equal(0, RedSoul);
		Assert.Equal(3500, Gold);
		AssertNoException();
	}

	[Fact]
	public void CashPurchasesAreRefusedUnpaidAndGrantNothing()
	{
		StartMenu(0, 0, 0);
		Click(Anchor + "PanelMain/RightAnchor/PanelTop/Button (RedSoul)", Goods + "Item_0", Popup + "ButtonOk");
		Host.Wait(0.5f);
		// Restart leaves Paid false, so each cash item fails with FailPayment: Item_0 on the
		// red-soul tab and Item_6 on the special tab.
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.FailPayment), Text(Popup + "LabelMessage"));
		Click(Popup + "ButtonOk", Goods + "Button_Top/Button (Special)", Goods + "Item_6");
		Host.Wait(0.5f);
		Assert.Equal(ScriptManager.Instance.GetPopupTextScript(PopupManager.PopupType.FailPayment), Text(Popup + "LabelMessage"));
		// After the failures the progress overlay is hidden, and nothing was granted: no red
		// souls, StarterPack at 0, weapon 3 not owned.
		Assert.False(Active(Anchor + "Progress"));
		Assert.Equal(0, RedSoul);
		Assert.Equal(0, int.Parse(Define(DefineType.StarterPack).ToString()));
		Assert.Equal(0, GIS.GetWeaponList(CharacterType.AMOS)[3]);
		AssertNoException();
	}

	[Fact]
	public void MarkersFollowTheBalanceAsItemsAreViewed()
	{
		StartMenu(0, 0, 40);
		UIEffect effect = UIEffect.GetSharedInstance();
		// With only 40 red souls the equip marker is off and the stage marker is on.
		Assert.False(effect.eff_EquipTab.activeSelf);
		Assert.True(effect.eff_StageTab.activeSelf);
		Click(Anchor + "PanelMain/RightAnchor/PanelTop/Button (Gold)", Goods + "Button_Top/Button (BlackSoul)", Goods + "Item_1", Popup + "ButtonOk");
		Assert.Equal(15960, BlackSoul);
		// After the exchange to 15,960 black souls, the equip, setting and skill markers light.
		Assert.True(effect.eff_EquipTab.activeSelf);
		Assert.True(effect.eff_Setting.activeSelf);
		Assert.True(effect.eff_SkillTab.activeSelf);
		Click(Left + "Button (Skill)", Skill + "ButtonNextItem", Skill + "ButtonNextItem");
		// Viewing two further skill items turns the skill marker off.
		Assert.False(effect.eff_SkillTab.activeSelf);
		Click(Left + "Button (Shop)", Shop + "ButtonNextItem");
		Assert.True(effect.eff_NextItem.activeSelf);
		Click(Shop + "ButtonNextItem", Shop + "ButtonNextItem");
		// The next-item marker lights after the first step and goes out after two more. The
		// equip-tab marker goes out with it.
		Assert.False(effect.eff_NextItem.activeSelf);
		Assert.False(effect.eff_EquipTab.activeSelf);
		Click(Anchor + "PanelMain/RightAnchor/Button (next)");
		// Opening the stage choice turns the stage marker off.
		Assert.False(effect.eff_StageTab.activeSelf);
	}
}
