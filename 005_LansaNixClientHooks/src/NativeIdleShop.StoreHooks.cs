/*
 * Adds custom shop categories, commodities and item entries to the game's Lua shop configuration
 * tables, and hooks the native store panel and its commodity widgets. InjectVoteShop and
 * InjectEventShop copy template rows, overwrite their fields, register label text in LanguageKV,
 * and then run each config source's OnInitDatas. StoreOpened and StoreReopened run the injections
 * before the panel initializes. StoreInitialize and SelectRequestedStore share _storeRequestedShop
 * to jump to a requested category once. Widget hooks look up StoreProducts by commodity id to
 * choose between the original handler and the custom purchase flows, while StoreArtViews holds the
 * widgets whose art RefreshStoreArt reapplies.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LuaTable = Obf_R.Obf_ff;
using LuaFunction = Obf_R.Obf_Ef;

namespace LansaNix.ClientHooks;

public static partial class NativeIdleShop
{
	/// <summary>
	/// Returns offer.item unchanged when the offer has no name or there is no item table. Otherwise
	/// it copies the item template keyed 3 and registers it under 99141900 + index, with name and
	/// description text at 99140010800 + index * 2 and the next id. Index 0 therefore uses texts
	/// ...800 and ...801, and index 1 uses ...802 and ...803, so the two never overlap.
	/// </summary>
	static long VoteItem(LuaTable items, LuaTable texts, VoteOfferRow offer, long index)
	{
		if (string.IsNullOrEmpty(offer.name) || items == null)
			return offer.item;
		var id = 99141900 + index;
		var text = 99140010800 + index * 2;
		PassChallenges.Text(texts, text, offer.name);
		PassChallenges.Text(texts, text + 1, offer.description);
		var item = StoreCopy(items.Obf_ruA<long, LuaTable>(3));
		PassChallenges.RawSet(item, "_iID", id);
		PassChallenges.RawSet(item, "_iName", PassChallenges.List(text));
		PassChallenges.RawSet(item, "_iDescription", PassChallenges.List(text + 1));
		PassChallenges.RawSet(item, "_iQuality", 2L);
		// The ".png" suffix is added only when missing, compared without case: "coin" becomes
		// "coin.png", while "Coin.PNG" is kept as is.
		PassChallenges.RawSet(item, "_kIcon", offer.icon + (offer.icon.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "" : ".png"));
		PassChallenges.RawSet(items, id, item);
		return id;
	}

	static void InjectVoteShop()
	{
		var book = _voteBook;
		// Leaves without injecting unless vote points are on, both ids are positive and there is
		// at least one offer; book.offers[0] below depends on this check.
		if (book == null || !book.points || book.shopId <= 0 || book.pointItem <= 0 || book.offers.Length == 0) return;
		var controller = StoreConfig();
		var shops = controller == null ? null : PassChallenges.Values(controller, "m_kCFG_ShopConfig");
		var commodities = controller == null ? null : PassChallenges.Values(controller, "m_kCFG_ShopCommodityConfig");
		var texts = _global?.Obf_RuA<LuaTable>("LanguageKV");
		if (shops == null || commodities == null || texts == null) return;
		var raw = _global.Obf_LuA<LuaFunction>("rawget");
		// rawget reads the tables without metatable lookups. If both the shop row and the first
		// offer's commodity row already exist, the injection is treated as done; later offers are
		// not checked.
		if (((object[])raw.Obf_HuA(shops, (long)book.shopId)).FirstOrDefault() != null &&
			((object[])raw.Obf_HuA(commodities, book.offers[0].id)).FirstOrDefault() != null) return;
		var textId = 99140010900L;
		PassChallenges.Text(texts, textId, "Loja de Votos");
		// The shop row starts as a copy of template 1301, and its id, shop id and class id are all
		// overwritten with the vote shop id.
		var shop = StoreCopy(shops.Obf_ruA<long, LuaTable>(1301));
		foreach (var key in new[] { "_iID", "_iShopId", "_iClassID" })
			PassChallenges.RawSet(shop, key, (long)book.shopId);
		PassChallenges.RawSet(shop, "_iShopName", PassChallenges.List(textId));
		PassChallenges.RawSet(shop, "_iFunctionId", _global.Obf_LuA<object>("enum_FunctionType.Shop"));
		PassChallenges.RawSet(shop, "_kCurrencyDisplay", PassChallenges.List((long)book.pointItem));
		PassChallenges.RawSet(shops, (long)book.shopId, shop);
		// VoteItem receives index before the increment, while _iSortId gets it after. The first
		// offer therefore uses item index 0 and sort order 1.
		long index = 0;
		// If the controller has no item config, items is null and each commodity keeps the offer's
		// own item id.
		var items = PassChallenges.Values(controller, "m_kCFG_ItemConfig");
		foreach (var offer in book.offers)
		{
			var item = StoreCopy(commodities.Obf_ruA<long, LuaTable>(13101));
			PassChallenges.RawSet(item, "_iID", offer.id);
			PassChallenges.RawSet(item, "_iClassID", (long)book.shopId);
			PassChallenges.RawSet(item, "_iItemId", VoteItem(items, texts, offer, index));
			PassChallenges.RawSet(item, "_iItemPerMount", 1L);
			PassChallenges.RawSet(item, "_iSortId", ++index);
			PassChallenges.RawSet(item, "_iIsBuy", 0L);
			PassChallenges.RawSet(item, "_iIsLock", 0L);
			PassChallenges.RawSet(item, "_iDiscount", 0L);
			PassChallenges.RawSet(item, "_iPurchaseNum", offer.limit);
			PassChallenges.RawSet(item, "_iPurchaseTimesLimit", offer.period);
			// The price list pairs the point currency item with the offer's price.
			PassChallenges.RawSet(item, "_kItemPerPrice", PassChallenges.List((long)book.pointItem, offer.price));
			PassChallenges.RawSet(commodities, offer.id, item);
		}
		// OnInitDatas runs only after every row is written, so it sees the new shop and
		// commodities.
		foreach (var name in new[] { "m_kCFG_ShopConfig", "m_kCFG_ShopCommodityConfig" })
		{
			var source = controller.Obf_RuA<LuaTable>(name);
			source?.Obf_RuA<LuaFunction>("OnInitDatas")?.Obf_HuA(source);
		}
		Debug.Log("[LansaNix.VoteShop] loja " + book.shopId + " com " + book.offers.Length + " ofertas");
	}

	/// <summary>
	/// Rebuilds only when the event shop changes, tracked through _eventShopKey. Any exception is
	/// logged as a warning instead of being raised.
	/// </summary>
	internal static void InjectEventShop()
	{
		try
		{
		var book = EventLottery.Shop;
		var controller = StoreConfig();
		var shops = controller == null ? null : PassChallenges.Values(controller, "m_kCFG_ShopConfig");
		var commodities = controller == null ? null : PassChallenges.Values(controller, "m_kCFG_ShopCommodityConfig");
		var texts = _global?.Obf_RuA<LuaTable>("LanguageKV");
		if (shops == null || commodities == null || texts == null) return;
		var raw = _global.Obf_LuA<LuaFunction>("rawget");
		// The key is empty when no event shop is open; otherwise it is shopId:id/price/limit for
		// each offer, for example "900:5/10/2,6/20/1".
		var key = book == null ? "" : book.shopId + ":" + string.Join(",",
			book.offers.Select(o => o.id + "/" + o.price + "/" + o.limit));
		// Skips the rebuild when the key is unchanged and either no shop is open or both the shop
		// row and the first commodity row are still present.
		if (key == _eventShopKey && (book == null || ((object[])raw.Obf_HuA(shops, book.shopId)).FirstOrDefault() != null &&
			((object[])raw.Obf_HuA(commodities, book.offers[0].id)).FirstOrDefault() != null)) return;
		// Commodities from the previous event are set to null before new ones are written, so
		// offers dropped from the event disappear.
		foreach (var id in EventGoods) PassChallenges.RawSet(commodities, id, null);
		EventGoods.Clear();
		_eventShopKey = key;
		if (book != null)
		{
			long textId = 99140010950;
			PassChallenges.Text(texts, textId, string.IsNullOrEmpty(book.name) ? "Loja do Evento" : book.name);
			var shop = StoreCopy(shops.Obf_ruA<long, LuaTable>(1301));
			foreach (var field in new[] { "_iID", "_iShopId", "_iClassID" })
				PassChallenges.RawSet(shop, field, (long)book.shopId);
			PassChallenges.RawSet(shop, "_iShopName", PassChallenges.List(textId));
			PassChallenges.RawSet(shop, "_iFunctionId", _global.Obf_LuA<object>("enum_FunctionType.Shop"));
			PassChallenges.RawSet(shop, "_kCurrencyDisplay", PassChallenges.List(book.pointItem));
			PassChallenges.RawSet(shops, book.shopId, shop);
			long index = 0;
			foreach (var offer in book.offers)
			{
				var item = StoreCopy(commodities.Obf_ruA<long, LuaTable>(13101));
				PassChallenges.RawSet(item, "_iID", offer.id);
				PassChallenges.RawSet(item, "_iClassID", (long)book.shopId);
				PassChallenges.RawSet(item, "_iItemId", offer.item);
				PassChallenges.RawSet(item, "_iItemPerMount", 1L);
				PassChallenges.RawSet(item, "_iSortId", ++index);
				PassChallenges.RawSet(item, "_iIsBuy", 0L);
				PassChallenges.RawSet(item, "_iIsLock", 0L);
				PassChallenges.RawSet(item, "_iDiscount", 0L);
				PassChallenges.RawSet(item, "_iPurchaseNum", offer.limit);
				PassChallenges.RawSet(item, "_iPurchaseTimesLimit", offer.period);
				PassChallenges.RawSet(item, "_kItemPerPrice", PassChallenges.List(book.pointItem, offer.price));
				PassChallenges.RawSet(commodities, offer.id, item);
				EventGoods.Add(offer.id);
				// A custom name text is written only when the offer has a positive text id and a
				// non-empty name.
				if (offer.nameText > 0 && !string.IsNullOrEmpty(offer.name)) PassChallenges.Text(texts, offer.nameText, offer.name);
			}
		}
		foreach (var name in new[] { "m_kCFG_ShopConfig", "m_kCFG_ShopCommodityConfig" })
		{
			var source = controller.Obf_RuA<LuaTable>(name);
			source?.Obf_RuA<LuaFunction>("OnInitDatas")?.Obf_HuA(source);
		}
		Debug.Log("[LansaNix.EventShop] " + (book != null ? "loja " + book.shopId + " (" + book.theme + ") com " + book.offers.Length + " ofertas" : "fechada"));
		}
		catch (Exception err) { Debug.LogWarning("[LansaNix.EventShop] " + err.Message); }
	}

	/// <summary>
	/// Without an open event shop, shows a tip and sends a lottery:ask request. Otherwise it clears
	/// _eventShopKey so InjectEventShop always rebuilds before the native shop opens on the event
	/// id.
	/// </summary>
	internal static void OpenEventShop()
	{
		var book = EventLottery.Shop;
		if (book == null) { VoiceClient.ShowTip("A Loja do Evento não está aberta agora."); Request("lottery:ask"); return; }
		CloseRecharge();
		_eventShopKey = "";
		InjectEventShop();
		OpenOriginalItems(book.shopId);
	}

	// Confirma a moeda exibida depois da abertura nativa, para não repetir o refresh.
	static void EventShopCoin()
	{
		var book = EventLottery.Shop;
		if (book == null || _storeController == null) return;
		try
		{
			// Acts only while the store panel is visible and the open shop is the event shop.
			if (!(_storeController.Obf_RuA<LuaFunction>("IsVisible")?.Obf_HuA(_storeController)?.FirstOrDefault() is true) ||
				LuaPatches.ToLong(_storeController.Obf_RuA<object>("m_iCurOpenShopID")) != book.shopId) return;
			var panel = GameObject.Find("UI_Com_TopCoinPanel(Clone)");
			var coin = panel == null ? null : panel.GetComponentsInChildren<Image>(true)
				.FirstOrDefault(i => i.name == "ResIcon_Img" && i.gameObject.activeInHierarchy);
			// When the visible top-bar icon's sprite is already named "item_" plus the point item
			// id (item 7 gives "item_7"), no refresh is needed.
			if (coin != null && coin.sprite != null && coin.sprite.name == "item_" + book.pointItem) return;
			_storeController.Obf_RuA<LuaFunction>("RefreshCoinPanel")?.Obf_HuA(_storeController, PassChallenges.List(book.pointItem));
		}
		catch (Exception err) { Debug.LogWarning("[LansaNix.EventShop] moeda do topo: " + err.Message); }
	}

	// Mesma confirmação visual para os votos, sem repetir o refresh.
	static void VoteShopCoin()
	{
		var book = _voteBook;
		// Unlike the event shop, this also needs vote points to be enabled.
		if (book == null || !book.points || _storeController == null) return;
		try
		{
			if (!(_storeController.Obf_RuA<LuaFunction>("IsVisible")?.Obf_HuA(_storeController)?.FirstOrDefault() is true) ||
				LuaPatches.ToLong(_storeController.Obf_RuA<object>("m_iCurOpenShopID")) != book.shopId) return;
			var panel = GameObject.Find("UI_Com_TopCoinPanel(Clone)");
			var coin = panel == null ? null : panel.GetComponentsInChildren<Image>(true)
				.FirstOrDefault(i => i.name == "ResIcon_Img" && i.gameObject.activeInHierarchy);
			if (coin != null && coin.sprite != null && coin.sprite.name == "item_" + book.pointItem) return;
			_storeController.Obf_RuA<LuaFunction>("RefreshCoinPanel")?.Obf_HuA(_storeController, PassChallenges.List((long)book.pointItem));
		}
		catch (Exception err) { Debug.LogWarning("[LansaNix.VoteShop] moeda do topo: " + err.Message); }
	}

	static void StoreCategory(LuaTable shops, LuaTable texts, long id, string name)
	{
		// The category name text id is StoreTextBase plus the category id, and the displayed
		// currency is _premiumRuleCurrency.
		var nameId = StoreTextBase + id;
		PassChallenges.Text(texts, nameId, name);
		var shop = StoreCopy(shops.Obf_ruA<long, LuaTable>(1301));
		foreach (var field in new[] { "_iID", "_iShopId", "_iClassID" })
			PassChallenges.RawSet(shop, field, id);
		PassChallenges.RawSet(shop, "_iShopName", PassChallenges.List(nameId));
		PassChallenges.RawSet(shop, "_iFunctionId", _global.Obf_LuA<object>("enum_FunctionType.Shop"));
		PassChallenges.RawSet(shop, "_kCurrencyDisplay", PassChallenges.List((long)_premiumRuleCurrency));
		PassChallenges.RawSet(shops, id, shop);
	}

	static void StoreCommodity(LuaTable commodities, LuaTable items, LuaTable texts,
		StoreOffer offer, int index)
	{
		// Each id is its base plus index. The name text goes at StoreTextBase + index * 2 and the
		// description at the next id.
		var commodityId = StoreCommodityBase + index;
		var itemId = StoreItemBase + index;
		var textId = StoreTextBase + index * 2L;
		// Offer ids starting with "buff-" (any case) go to BuffShopId with quality 2. All other
		// offers go to PremiumShopId with quality 5.
		var buff = offer.id.StartsWith("buff-", StringComparison.OrdinalIgnoreCase);
		PassChallenges.Text(texts, textId, offer.name);
		PassChallenges.Text(texts, textId + 1, offer.description +
			(string.IsNullOrEmpty(offer.status) ? "" : "\n" + offer.status));
		var item = StoreCopy(items.Obf_ruA<long, LuaTable>(3));
		PassChallenges.RawSet(item, "_iID", itemId);
		PassChallenges.RawSet(item, "_iName", PassChallenges.List(textId));
		PassChallenges.RawSet(item, "_iDescription", PassChallenges.List(textId + 1));
		PassChallenges.RawSet(item, "_iQuality", buff ? 2L : 5L);
		PassChallenges.RawSet(item, "_kIcon", offer.icon + (offer.icon.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "" : ".png"));
		PassChallenges.RawSet(items, itemId, item);
		var commodity = StoreCopy(commodities.Obf_ruA<long, LuaTable>(13101));
		PassChallenges.RawSet(commodity, "_iID", commodityId);
		PassChallenges.RawSet(commodity, "_iClassID", buff ? BuffShopId : PremiumShopId);
		PassChallenges.RawSet(commodity, "_iItemId", itemId);
		PassChallenges.RawSet(commodity, "_iSortId", (long)index);
		PassChallenges.RawSet(commodity, "_iIsBuy", 0L);
		PassChallenges.RawSet(commodity, "_iIsLock", 0L);
		PassChallenges.RawSet(commodity, "_iPurchaseNum", 1L);
		PassChallenges.RawSet(commodity, "_iPurchaseTimesLimit", 4L);
		// The price is at least 1: an offer with 0 crystals is listed at 1.
		PassChallenges.RawSet(commodity, "_kItemPerPrice", PassChallenges.List((long)_premiumRuleCurrency, (long)Math.Max(1, offer.crystals)));
		PassChallenges.RawSet(commodities, commodityId, commodity);
		// Records the offer under its commodity id; WidgetOffer reads this mapping back.
		StoreProducts[commodityId] = offer;
	}

	static StoreOffer WidgetOffer(LuaTable self)
	{
		// Returns the offer only for commodity ids registered by StoreCommodity, and null for
		// native goods or a widget without cfg.
		var cfg = self.Obf_RuA<LuaTable>("m_kCommodityData")?.Obf_RuA<LuaTable>("cfg");
		return cfg != null && StoreProducts.TryGetValue(LuaPatches.ToLong(cfg.Obf_RuA<object>("_iID")), out var offer)
			? offer : null;
	}

	static void StoreOpened(LuaTable self, object initData, object jumpParam)
	{
		// The injections run before StoreInitialize and the original handler, so the panel is
		// built from the updated tables.
		InjectVoteShop();
		InjectStore();
		EnsureSupplyMana();
		StoreInitialize(self);
		// When a category was requested, the original handler gets no init data or jump parameter
		// and relies on the m_kJumpParam set by StoreInitialize.
		if (_storeRequestedShop > 0) _storeOpened.Obf_HuA(self);
		else _storeOpened.Obf_HuA(self, initData, jumpParam);
		_storeController = self;
		Send("premium:catalog");
	}

	static void StoreReopened(LuaTable self)
	{
		InjectVoteShop();
		InjectStore();
		EnsureSupplyMana();
		StoreInitialize(self);
		_storeReopened?.Obf_HuA(self);
		Send("premium:catalog");
	}

	static void StoreInitialize(LuaTable self)
	{
		_storeController = self;
		// Without a requested category, only the controller is stored. Otherwise init data is
		// cleared and the jump parameter becomes the NormalShop type followed by the requested id
		// twice.
		if (_storeRequestedShop <= 0) return;
		var normalShop = _global.Obf_LuA<object>("enum_ShopType.NormalShop");
		PassChallenges.RawSet(self, "m_kInitData", null);
		PassChallenges.RawSet(self, "m_kJumpParam", PassChallenges.List(normalShop, _storeRequestedShop, _storeRequestedShop));
		Debug.Log("[LansaNix.PremiumShop] painel inicializado para loja=" + _storeRequestedShop);
	}

	static void SelectRequestedStore()
	{
		// Waits until a category is requested and the panel is visible with its title widget
		// present.
		if (_storeRequestedShop <= 0 || _storeController == null ||
			!(_storeController.Obf_RuA<LuaFunction>("IsVisible")?.Obf_HuA(_storeController)?.FirstOrDefault() is true) ||
			_storeController.Obf_RuA<object>("m_PanTitleWidget") == null) return;
		var shop = _storeRequestedShop;
		// The request is cleared before the toggle is selected, so later calls do nothing.
		_storeRequestedShop = 0;
		PassChallenges.RawSet(_storeController, "m_iCurOpenShopID", shop);
		PassChallenges.RawSet(_storeController, "m_iCurOpenSubShopID", shop);
		_storeController.Obf_RuA<LuaFunction>("SelectShopTypeToggle")
			.Obf_HuA(_storeController, _global.Obf_LuA<object>("enum_ShopType.NormalShop"), true);
		Debug.Log("[LansaNix.PremiumShop] categoria selecionada=" + shop);
	}

	static void StoreClosed(LuaTable self)
	{
		CloseStoreBuyTips();
		// If CloseSelf is missing, the exception leaves _storeController and _storeRequestedShop
		// unchanged.
		var close = self.Obf_RuA<LuaFunction>("CloseSelf")
			?? throw new InvalidOperationException("Fechamento da loja original indisponível.");
		close.Obf_HuA(self);
		_storeController = null;
		_storeRequestedShop = 0;
		Debug.Log("[LansaNix.PremiumShop] loja original fechada");
	}

	static void StoreWidgetRefresh(LuaTable self)
	{
		var offer = WidgetOffer(self);
		if (offer != null)
		{
			var info = self.Obf_RuA<LuaTable>("m_kCommodityData");
			var buyed = info?.Obf_RuA<LuaTable>("shopBuyedInfo");
			var cfg = info?.Obf_RuA<LuaTable>("cfg");
			if (buyed != null)
				PassChallenges.RawSet(buyed, cfg.Obf_RuA<object>("_iID"), offer.available ? 0L : 1L);
		}
		_storeWidgetRefresh.Obf_HuA(self);
		// The limited label shows the offer's status only when the offer is unavailable.
		if (offer != null) StoreText(self, "m_kTTXT_Limited", offer.available ? "" : offer.status);
		TrackStoreArt(self);
	}

	static void StoreBuy(LuaTable self)
	{
		var offer = WidgetOffer(self);
		// Native goods go to the original buy handler; custom offers go to BuyStoreOffer.
		if (offer == null) { _storeBuy.Obf_HuA(self); return; }
		BuyStoreOffer(offer);
	}

	static void StoreBuyInit(LuaTable self)
	{
		_storeBuyInit.Obf_HuA(self);
		if (WidgetOffer(self) != null) TrackStoreArt(self);
	}

	static void StoreCardClick(LuaTable self)
	{
		// Only custom offers with a positive cash amount go to BuyMonthlyCash; everything else
		// uses the original click handler.
		if (WidgetOffer(self) is { amountCents: > 0 } offer)
		{
			BuyMonthlyCash(offer);
			return;
		}
		_storeCardClick.Obf_HuA(self);
	}

	static void RefreshNativeStore()
	{
		if (_storeController?.Obf_RuA<LuaFunction>("IsVisible")?.Obf_HuA(_storeController)?.FirstOrDefault() is true)
		{
			var currentShop = _storeController.Obf_RuA<object>("m_iCurOpenShopType");
			if (currentShop != null)
				_storeController.Obf_RuA<LuaFunction>("SelectShopTypeToggle").Obf_HuA(_storeController, currentShop, true);
			BetaBanner(_storeController);
		}
	}

	static void StoreItemsRefresh(LuaTable self, LuaTable config)
	{
		_storeItemsRefresh?.Obf_HuA(self, config);
		BetaBanner(self);
	}

	static void BetaBanner(LuaTable self)
	{
		var shop = LuaPatches.ToLong(self.Obf_RuA<object>("m_iCurOpenShopID"));
		// Shown only on the premium and buff categories. The text prefers delivered, then
		// qualified, then level progress, for example "Beta: Nível Base 3/10".
		if (_betaReward == null || shop != PremiumShopId && shop != BuffShopId) return;
		var state = _betaReward.delivered ? "Pacote do beta enviado pelo correio"
			: _betaReward.qualified ? "Pacote do beta garantido para o lançamento"
			: "Beta: Nível Base " + _betaReward.currentLevel + "/" + _betaReward.requiredLevel;
		StoreText(self, "m_kTTXT_Countdown", state + " • " + _betaReward.summary);
	}

	static void StoreText(LuaTable self, string field, string text)
	{
		var widget = self.Obf_RuA<LuaTable>("View")?.Obf_RuA<object>(field);
		// The field may be a Lua widget with SetText or a TMP_Text; any other value is left alone.
		if (widget is LuaTable table) table.Obf_RuA<LuaFunction>("SetText")?.Obf_HuA(table, text);
		else if (widget is TMP_Text tmp) tmp.text = text;
	}

	static void CloseStoreBuyTips()
	{
		var manager = _global?.Obf_RuA<LuaTable>("Lua_UIManagerNewIns");
		manager?.Obf_RuA<LuaFunction>("ClosePanel")?.Obf_HuA(manager, _global.Obf_LuA<object>("UILayers.POPUP"),
			_global.Obf_LuA<object>("UINames.UI_Com_Shop_BuyTipsPanel"));
	}

	static void StoreTip(string message)
	{
		if (!string.IsNullOrEmpty(message)) _global?.Obf_LuA<LuaFunction>("LC_TipHelper.PopCommonTips")?.Obf_HuA(message);
	}

	static void TrackStoreArt(LuaTable self)
	{
		// A widget is added only once, but its art is applied on every call.
		if (!StoreArtViews.Contains(self)) StoreArtViews.Add(self);
		ApplyStoreArt(self);
	}

	static void RefreshStoreArt()
	{
		// Iterates over a copy so that widgets can be removed during the loop. A widget is dropped
		// when its rect is gone or throws, and inactive ones are kept but skipped.
		foreach (var self in StoreArtViews.ToArray())
		{
			try
			{
				var rect = MarketWidgetRect(self);
				if (rect == null) StoreArtViews.Remove(self);
				else if (rect.gameObject.activeInHierarchy) ApplyStoreArt(self);
			}
			catch (Exception) { StoreArtViews.Remove(self); }
		}
		RefreshNativePrices();
	}

	static void ApplyStoreArt(LuaTable self)
	{
		var widget = MarketWidgetRect(self);
		var offer = WidgetOffer(self);
		if (widget == null) return;
		// The illustration is applied even to native goods, with a null offer, before the method
		// returns for them.
		ApplyProductIllustration(widget, offer);
		if (offer == null) return;
		// Cash offers hide the currency icons and show the formatted amount in the completed and
		// original price labels. Crystal offers keep the icons visible.
		var money = offer.amountCents > 0;
		if (money) StoreText(self, "m_kTTXT_Completed", Money(offer.amountCents));
		foreach (var image in widget.GetComponentsInChildren<Image>(true)
			.Where(i => i.name == "Currency_Img"))
			image.gameObject.SetActive(!money);
		foreach (var text in widget.GetComponentsInChildren<TMP_Text>(true))
		{
			if (money && text.name == "OriginalPrice_TTxt") text.text = Money(offer.amountCents);
			if (text.name == "Name_TTxt")
			{
				text.text = offer.name;
				text.enableAutoSizing = true;
				text.fontSizeMin = 20f;
				text.fontSizeMax = 30f;
				text.enableWordWrapping = true;
				text.maxVisibleLines = 2;
			}
			// The sold-out label reads "Ativo" when activeUntil is positive, and "Bloqueado"
			// otherwise.
			if (text.name == "Txt_SoldOut") text.text = offer.activeUntil > 0 ? "Ativo" : "Bloqueado";
		}
	}
}
