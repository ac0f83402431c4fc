// The shop ("custom" screen): outfit lists on page A, magnet and ski upgrades on page B, a preview
// skier, the buy button and the upgrade info box.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>
	/// The sleeve names are given only for jackets; hats and scarves keep them null.
	/// </summary>
	static ItemInfo Offer(string name, int cost, string sleeveFront = null, string sleeveBack = null)
	{
		ItemInfo info = new ItemInfo();
		info.itemName = name;
		info.coinCost = cost;
		info.itemNameSec = sleeveFront;
		info.itemNameThird = sleeveBack;
		return info;
	}

	static GameObject BuildShop(Transform r, UI ui, UIButton shopButton)
	{
		// A null title gives this panel no title label.
		GameObject panel = Panel("custom", r, null);
		Transform p = panel.transform;

		ShopContent content = panel.AddComponent<ShopContent>();
		// The first entry of each list costs 0. The catalogue below takes the names from these
		// lists in the same order.
		content.headItems = new List<ItemInfo> {
			Offer("ski_0004_hat_default", 0), Offer("ski_0005_hat_red", 100), Offer("ski_0006_hat_wool", 150),
			Offer("ski_0007_hat_viking", 300) };
		content.neckItems = new List<ItemInfo> {
			Offer("ski_0024_fular_default", 0), Offer("ski_0025_fular_red", 80), Offer("ski_0026_fular_striped", 120) };
		content.jacketItems = new List<ItemInfo> {
			Offer("ski_0029_corp_default", 0, "ski_0042_brat_DR_default", "ski_0038_brat_ST_default"),
			Offer("ski_0034_corp_red", 200, "ski_0043_brat_DR_red", "ski_0039_brat_ST_red"),
			Offer("ski_0035_corp_blue", 250, "ski_0044_brat_DR_blue", "ski_0040_brat_ST_blue") };

		ShopManager shop = panel.AddComponent<ShopManager>();
		shop.previewChar = Outfit(At(Make("preview", p), -250, 0));
		shop.coinAvailable = At(Label("coinsAvailable", p), 250, 215);
		shop.coinCostLabel = At(Label("cost", p), 250, -180);
		// The coin icon is a child of the cost label.
		shop.coinIcon = Picture("costIcon", shop.coinCostLabel.transform, "coin");
		// Placed at the cost label's position, 250,-180.
		shop.unlocked = At(Label("unlocked", p), 250, -180);

		ShopAction action = panel.AddComponent<ShopAction>();
		UIButton buy = Button("buy", p, action, "BuyItem");
		shop.buyButon = At(buy.gameObject, 250, -215);
		// Both tweens are built disabled, with their durations set; the buy button's tween scales
		// it to 1.2.
		action.coinAnim = shop.coinAvailable.gameObject.AddComponent<TweenColor>();
		action.coinAnim.duration = 0.3f;
		action.coinAnim.enabled = false;
		action.buyAnim = buy.gameObject.AddComponent<TweenScale>();
		action.buyAnim.to = Vector3.one * 1.2f;
		action.buyAnim.duration = 0.2f;
		action.buyAnim.enabled = false;

		// Page A: three drag lists of outfit items and a catalogue paged three at a time.
		GameObject outfit = Make("outfit", p);
		// The entry template sits under the templates object, not the panel. Its RefContainer icon
		// is what Send's fallback matches a name against.
		GameObject itemTemplate = Make("shopItem", templates);
		RefContainer refs = itemTemplate.AddComponent<RefContainer>();
		refs.icon = Picture("icon", itemTemplate.transform, "");
		refs.status = Picture("status", itemTemplate.transform, "");
		refs.buton = itemTemplate.AddComponent<UIButton>();
		// All three rows share one template and stack 100 pixels apart, at y 100, 0 and -100.
		Transform hats = DragRow<HatDragList>("hats", outfit.transform, itemTemplate, 100);
		Transform necks = DragRow<NeckDragList>("scarves", outfit.transform, itemTemplate, 0);
		Transform jackets = DragRow<JacketDragList>("jackets", outfit.transform, itemTemplate, -100);

		ShopItemList catalog = At(Make("catalog", outfit.transform), 0, -200).AddComponent<ShopItemList>();
		Transform c = catalog.transform;
		catalog.slot_I = Picture("slot1", c, "");
		catalog.slot_II = Picture("slot2", c, "");
		catalog.slot_III = Picture("slot3", c, "");
		catalog.unlockstatus_I = Picture("slot1Status", c, "");
		catalog.unlockstatus_II = Picture("slot2Status", c, "");
		catalog.unlockstatus_III = Picture("slot3Status", c, "");
		catalog.prevBut = Button("itemsPrev", c, catalog, "MoveOneWindowBack");
		catalog.nextBut = Button("itemsNext", c, catalog, "MoveOneWindowForward");
		catalog.realNames = new List<string>();
		// Hats, then scarves, then jackets: 4 + 3 + 3 gives ten names.
		foreach (List<ItemInfo> list in new[] { content.headItems, content.neckItems, content.jacketItems })
			foreach (ItemInfo offer in list)
				catalog.realNames.Add(offer.itemName);
		// Every time the main menu's shop button is clicked, the catalogue is initialised again.
		shopButton.onClick.Add(new EventDelegate(catalog, "Init"));
		// Added after BuyItem, so the catalogue's status check runs after the purchase handler.
		buy.onClick.Add(new EventDelegate(catalog, "ReckeckStatus"));

		// Page B: the magnet and the skis, each with its level, upgrade and info buttons and a
		// window over its levels.
		GameObject equipment = Make("equipment", p);
		MagnetItem magnet = At(Make("magnetItem", equipment.transform), 0, 100).AddComponent<MagnetItem>();
		magnet.levelLabel = Label("magnetLevel", magnet.transform);
		UIButton magnetUpgrade = Button("magnetUpgrade", magnet.transform, magnet, "Upgrade");
		Button("magnetInfo", magnet.transform, magnet, "ShowInfo");
		MagnetUpgrade magnetLevels = At(Make("magnetLevels", equipment.transform), 0, 0).AddComponent<MagnetUpgrade>();
		// The magnet has six levels and the skis eleven, shown three at a time by Levels.
		magnetLevels.levels = new List<int> { 1, 2, 3, 4, 5, 6 };
		Levels(magnetLevels, "magnet", out magnetLevels.label_slot_I, out magnetLevels.label_slot_II, out magnetLevels.label_slot_III);
		// As with buy, the level window rechecks after its item's Upgrade handler has run.
		magnetUpgrade.onClick.Add(new EventDelegate(magnetLevels, "ReckeckStatus"));

		SkiItem ski = At(Make("skiItem", equipment.transform), 0, -100).AddComponent<SkiItem>();
		ski.levelLabel = Label("skiLevel", ski.transform);
		UIButton skiUpgrade = Button("skiUpgrade", ski.transform, ski, "Upgrade");
		Button("skiInfo", ski.transform, ski, "ShowInfo");
		SkiUpgrade skiLevels = At(Make("skiLevels", equipment.transform), 0, -200).AddComponent<SkiUpgrade>();
		skiLevels.levels = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		Levels(skiLevels, "ski", out skiLevels.label_slot_I, out skiLevels.label_slot_II, out skiLevels.label_slot_III);
		skiUpgrade.onClick.Add(new EventDelegate(skiLevels, "ReckeckStatus"));

		GoToogle pages = panel.AddComponent<GoToogle>();
		pages.shopLabel = At(Label("shopTitle", p), 0, 215);
		// Page A holds the outfit lists, page B the equipment.
		pages.set_a = new List<GameObject> { outfit };
		pages.set_b = new List<GameObject> { equipment };
		ShopLines lines = panel.AddComponent<ShopLines>();
		// The up and down buttons shift the rows by this 100 pixel offset.
		lines.moveOffset = new Vector3(0, 100, 0);
		lines.set_a = new[] { hats, necks, jackets, c };
		lines.set_b = new[] { magnet.transform, magnetLevels.transform, ski.transform, skiLevels.transform };
		lines.upBut = Button("up", p, lines, "MoveUp");
		lines.downBut = Button("down", p, lines, "MoveDown");
		UIButton setA = Button("setA", p, pages, "EnableSetA");
		// A click on setA runs EnableSetA, then MakeIndexOne, then the catalogue's Init, in the
		// order they were added.
		setA.onClick.Add(new EventDelegate(lines, "MakeIndexOne"));
		setA.onClick.Add(new EventDelegate(catalog, "Init"));
		Button("setB", p, pages, "EnableSetB").onClick.Add(new EventDelegate(lines, "MakeIndexTwo"));
		Button("back", p, ui, "Back");

		TeckInfo info = panel.AddComponent<TeckInfo>();
		// The info box is registered as a panel but starts hidden.
		info.container = Panel("infoBox", p, null);
		info.container.SetActive(false);
		Transform box = info.container.transform;
		info.descriptionLabel = Label("description", box);
		info.infoLabel = Label("details", box);
		info.mainIcon = Picture("mainIcon", box, "");
		info.secondIcon = Picture("secondIcon", box, "");
		Button("close", box, info, "Close");
		return panel;
	}

	static Transform DragRow<T>(string name, Transform parent, GameObject template, float y) where T : DragList
	{
		// Each row gets its own list type, T, and places copies of the shared template.
		T list = At(Make(name, parent), 0, y).AddComponent<T>();
		list.template = template;
		return list.transform;
	}

	/// <summary>
	/// A window of three level slots (a lock picture and a number each) with prev and next buttons.
	/// </summary>
	static void Levels(ShopList list, string prefix, out UILabel one, out UILabel two, out UILabel three)
	{
		Transform t = list.transform;
		list.slot_I = Picture(prefix + "Slot1", t, "");
		list.slot_II = Picture(prefix + "Slot2", t, "");
		list.slot_III = Picture(prefix + "Slot3", t, "");
		// Each level number is a child of its slot's picture. The labels come back through out
		// parameters because they are fields of the caller's own upgrade type.
		one = Label(prefix + "Level1", list.slot_I.transform);
		two = Label(prefix + "Level2", list.slot_II.transform);
		three = Label(prefix + "Level3", list.slot_III.transform);
		list.prevBut = Button(prefix + "Prev", t, list, "MoveOneWindowBack");
		list.nextBut = Button(prefix + "Next", t, list, "MoveOneWindowForward");
	}
}
