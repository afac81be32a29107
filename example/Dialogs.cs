/*
 * Registers builder functions with Host under resource-style prefab paths, so that asking for one
 * of these paths yields a GameObject assembled in code. Each builder makes an unparented root
 * object that carries the dialog script, then fills that script's public fields with children made
 * through Build. Several builders size their item lists by asking Configuration.Instance for index
 * 1, 2 and so on until it returns null. Their item count therefore follows the configuration as it
 * stands when the builder runs.
 */
using UnityEngine;

static class Dialogs
{
	/// <summary>
	/// This prefix is shared by most registered paths; the LoadingScene and Prefabs/Tip paths are
	/// registered without it.
	/// </summary>
	const string Dlg = "Animal_FunctionDialogue/";

	public static void Register()
	{
		Host.RegisterPrefab("LoadingScene/LoadPanel", () => Root<LoadingScene>("LoadPanel").gameObject);
		Host.RegisterPrefab(Dlg + "new_shangdian/keepResourece/ShopPerfab", Shop);
		Host.RegisterPrefab(Dlg + "LoginAwardDialog/keepResource/LoginAwardDialog", LoginAward);
		Host.RegisterPrefab(Dlg + "new_shuoming/keepResource/shuoming", Explain);
		Host.RegisterPrefab(Dlg + "new_bangzhuguanyu/bangzhu", () => Root<DocumentDialog>("bangzhu").gameObject);
		Host.RegisterPrefab(Dlg + "new_bangzhuguanyu/guanyu", () => Root<DocumentDialog>("guanyu").gameObject);
		Host.RegisterPrefab(Dlg + "new_tankuang/keepResourece/tishikuang_tili", () => Root<BuyPowerTipScript>("tishikuang_tili").gameObject);
		Host.RegisterPrefab(Dlg + "new_tankuang/keepResourece/WordTipDlg", WordTip);
		Host.RegisterPrefab(Dlg + "new_shezhi/keepResourece/SettingDialog", Setting);
		// Gift registers two paths per panel, one per channel suffix. For example, "BigGiftPanel"
		// yields ".../keepResourece/BigGiftPanelMM" and ".../keepResourece/BigGiftPanel_AI", and
		// both get SHOP_BIG_GIFT_TYPE.
		Gift("BigGiftPanel", SHOP_PROP_TYPE.SHOP_BIG_GIFT_TYPE);
		Gift("SmallGiftPanel", SHOP_PROP_TYPE.SHOP_SMALL_GIFT_TYPE);
		Gift("OneGiftPanel", SHOP_PROP_TYPE.SHOP_ONE_GIFT_TYPE);
		Host.RegisterPrefab(Dlg + "new_baoxiangUI/baoxiang_UI", StarBox);
		Host.RegisterPrefab("Prefabs/Tip/GoodsTipPrefab", GoodsTip);
		Host.RegisterPrefab(Dlg + "new_guankaxuanze/keepResourece/StartPanel", BarrFront);
		Host.RegisterPrefab(Dlg + "new_xinshou/keepResourece/TuitionPanel", Tuition);
	}

	/// <summary>
	/// Go is called without a parent, so the root keeps its default position and scale and is
	/// placed wherever the caller puts it.
	/// </summary>
	static T Root<T>(string name) where T : Component
	{
		return Build.Add<T>(Build.Go(name));
	}

	static void Gift(string name, SHOP_PROP_TYPE type)
	{
		foreach (string channel in new[] { "MM", "_AI" })
		{
			// This is a fresh local on each pass, so each registered lambda keeps its own prefab
			// name and shop type when it is invoked later.
			string prefab = name + channel;
			Host.RegisterPrefab(Dlg + "new_libao/keepResourece/" + prefab, () =>
			{
				GiftScript gift = Root<GiftScript>(prefab);
				gift.shopPropType = type;
				return gift.gameObject;
			});
		}
	}

	static GameObject Shop()
	{
		ShopPanel shop = Root<ShopPanel>("ShopPerfab");
		GameObject go = shop.gameObject;
		shop.propSelectSp = Build.Go("propSelect", go);
		shop.moneySelectSp = Build.Go("moneySelect", go);
		shop.propListObject = Build.Go("propList", go);
		shop.moneyListObject = Build.Go("moneyList", go);
		// Indexing starts at 1 and stops at the first index with no info. With entries for 1 to 5
		// and null at 6, the list gets Item1 to Item5; a null in the middle ends the list there.
		for (int i = 1; Configuration.Instance.GetShopPropInfoByIndex(i) != null; i++)
			ShopItem(shop.propListObject, i, true);
		for (int i = 1; Configuration.Instance.GetShopMoneyInfoByIndex(i) != null; i++)
			ShopItem(shop.moneyListObject, i, false);
		return go;
	}

	static void ShopItem(GameObject list, int index, bool prop)
	{
		ShopPropItem item = Build.Child<ShopPropItem>(list, "Item" + index);
		GameObject go = item.gameObject;
		item.isPropList = prop;
		item.iconSprite = Build.Sprite(go, "icon");
		// The count label nests under its own numBg sprite, so each item holds icon, numBg/num,
		// desc and price.
		item.numLabel = Build.Label(Build.Sprite(go, "numBg").gameObject, "num");
		item.descLabel = Build.Label(go, "desc");
		item.priceLabel = Build.Label(go, "price");
	}

	static GameObject LoginAward()
	{
		LoginDialog dialog = Root<LoginDialog>("LoginAwardDialog");
		GameObject go = dialog.gameObject;
		dialog.tipAwardSp = Build.Sprite(go, "tipAward").gameObject;
		Build.Label(dialog.tipAwardSp, "tip");
		dialog.awardEffect = Build.Go("awardEffect", go);
		dialog.awardSprite = Build.Sprite(dialog.awardEffect, "award");
		// There are always seven day items, item1 to item7. Each carries its own UISprite frame
		// set to denglu_kuang01, plus icon and mark children.
		for (int i = 1; i <= 7; i++)
		{
			LoginItem item = Build.Child<LoginItem>(go, "item" + i);
			item.itemSprite = Build.Add<UISprite>(item.gameObject);
			item.itemSprite.spriteName = "denglu_kuang01";
			item.iconSprite = Build.Sprite(item.gameObject, "icon");
			item.markObject = Build.Sprite(item.gameObject, "mark").gameObject;
		}
		return go;
	}

	static GameObject Explain()
	{
		GameObject go = Root<DocumentDialog>("shuoming").gameObject;
		for (int i = 1; Configuration.Instance.GetExplainInfoByIndex(i) != null; i++)
		{
			DocumentItem item = Build.Child<DocumentItem>(go, "item" + i);
			item.iconSprite = Build.Sprite(item.gameObject, "icon");
			item.nameLabel = Build.Label(item.gameObject, "name");
			item.descLabel = Build.Label(item.gameObject, "desc");
		}
		return go;
	}

	static GameObject WordTip()
	{
		WordTipDlg tip = Root<WordTipDlg>("WordTipDlg");
		tip.titleLabel = Build.Label(tip.gameObject, "title");
		return tip.gameObject;
	}

	static GameObject Setting()
	{
		SettingScript setting = Root<SettingScript>("SettingDialog");
		setting.musicSlider = Build.Child<UISlider>(setting.gameObject, "musicSlider");
		setting.audioSlider = Build.Child<UISlider>(setting.gameObject, "audioSlider");
		// Slider changes are bound by method name, so they call ChangeMusicVolume and
		// ChangeAudioVolume on this SettingScript.
		setting.musicSlider.onChange.Add(new EventDelegate(setting, "ChangeMusicVolume"));
		setting.audioSlider.onChange.Add(new EventDelegate(setting, "ChangeAudioVolume"));
		return setting.gameObject;
	}

	static GameObject StarBox()
	{
		PassBarrDlg dlg = Root<PassBarrDlg>("baoxiang_UI");
		GameObject go = dlg.gameObject;
		dlg.barrIndexLabel = Build.Label(go, "barrIndex");
		dlg.starNumLabel = Build.Label(go, "starNum");
		// There are seven cells, named cell1 to cell7 and stored at indices 0 to 6 of cellList.
		dlg.cellList = new CellGiftDlg[7];
		for (int i = 0; i < 7; i++)
		{
			CellGiftDlg cell = Build.Child<CellGiftDlg>(go, "cell" + (i + 1));
			GameObject c = cell.gameObject;
			cell.starSprite = Build.Sprite(c, "star");
			cell.starNumLabel = Build.Label(cell.starSprite.gameObject, "starNum");
			cell.awardSprites = new UISprite[AwardSlots];
			cell.awardLabels = new UILabel[AwardSlots];
			for (int k = 0; k < AwardSlots; k++)
			{
				// Each award slot starts inactive, together with its icon and num children.
				GameObject slot = Build.Go("award" + (k + 1), c, false);
				cell.awardSprites[k] = Build.Sprite(slot, "icon");
				cell.awardLabels[k] = Build.Label(slot, "num");
			}
			cell.grayGetObject = Build.Go("gray", c);
			cell.getButtonObject = Build.Go("getButton", c);
			cell.markGotObject = Build.Go("got", c);
			dlg.cellList[i] = cell;
		}
		return go;
	}

	/// <summary>
	/// A const may be declared after its use inside the class; StarBox sizes both award arrays and
	/// the slot loop with it.
	/// </summary>
	const int AwardSlots = 3;

	static GameObject GoodsTip()
	{
		GoodsTipScript tip = Root<GoodsTipScript>("GoodsTipPrefab");
		tip.propSprite = Build.Sprite(tip.gameObject, "prop");
		tip.labelTip = Build.Label(tip.gameObject, "tip");
		return tip.gameObject;
	}

	static GameObject BarrFront()
	{
		BarrFrontDlg dlg = Root<BarrFrontDlg>("StartPanel");
		GameObject go = dlg.gameObject;
		dlg.barrLabel = Build.Label(go, "barrLabel");
		GameObject props = Build.Go("props", go);
		for (int i = 1; Configuration.Instance.GetBarrFrontInfoByIndex(i) != null; i++)
		{
			PropItem item = Build.Child<PropItem>(props, "prop" + i);
			GameObject p = item.gameObject;
			item.iconSp = Build.Add<UISprite>(p);
			Build.Add<UIButton>(p);
			Build.Add<UIButtonScale>(p);
			item.prop_Num_Label = Build.Label(p, "num");
			item.selectMarkObject = Build.Go("select", p);
			item.lockMarkObject = Build.Go("lock", p);
			item.buyButtonObject = Build.Go("buy", p);
			// The price text reads the same configuration entry a second time, formatted with the
			// current culture's ToString.
			item.priceObject = Build.Label(p, "price", Configuration.Instance.GetBarrFrontInfoByIndex(i).itemPrice.ToString()).gameObject;
		}
		UITexture tip = Build.Child<UITexture>(go, "TipGroundTexture");
		// Only the texture and label components are disabled; their GameObjects stay active and
		// still show up in the hierarchy.
		tip.enabled = false;
		Build.Label(tip.gameObject, "tip").enabled = false;
		return go;
	}

	static GameObject Tuition()
	{
		TuitionPanel panel = Root<TuitionPanel>("TuitionPanel");
		panel.descLabel = Build.Label(panel.gameObject, "desc");
		panel.propSprite = Build.Sprite(panel.gameObject, "prop");
		return panel.gameObject;
	}
}
