/*
 * Jobs gathers the helpers every test file shares: finding objects by path, sending UI messages,
 * reading labels, capturing console output, restarting at the start screen, going to the map and
 * saving a won level. MapJobsTests uses them on the level map to check its labels and markers, the
 * shop, gift packs, the power offer, sign-in, the star box and the back button. Purchase results
 * follow Host.Paid, which only the gift test sets, and it clears it again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

static class Jobs
{
	public static UserInstanse User { get { return UserInstanse.GetInstance(); } }
	public static GameObject F(string path) { return GameObject.Find(path); }
	/// <summary>
	/// GameObject.Find returns null for a missing path, so Send then throws NullReferenceException.
	/// </summary>
	public static void Send(string path, string method) { GameObject.Find(path).SendMessage(method); }
	public static string Text(string path) { return F(path).GetComponent<UILabel>().text; }

	public static void StartScreen()
	{
		TestGame.Fresh();
		ExampleGame.Start();
		Host.RunSeconds(0.5f);
	}

	public static void ToMap()
	{
		Send("StartPanel", "StartBtnClick");
		Host.RunSeconds(2);
	}

	public static string Output(Action action)
	{
		// Console.Out is swapped for a StringWriter and put back in finally, so it is restored
		// even if action throws; the result is everything written while action ran.
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	// A won level, as PlayScene saves it.
	public static void Win(int level, int stars)
	{
		// The level is selected first so that SuccessSaveCurrentLevel saves the stars against it.
		User.SetChooseIndex(level);
		User.SuccessSaveCurrentLevel(stars, 0);
	}
}

public class MapJobsTests
{
	const SHOP_PROP_TYPE Fire = SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE;

	[Fact]
	public void MapShowsMoneyPowerLevelsMarkerAndBoxes()
	{
		Jobs.StartScreen();
		Jobs.ToMap();
		Assert.Equal(Jobs.User.GetPlayerMoney().ToString(), Jobs.Text("MoneyLabel"));
		// A fresh save holds 5 power, which the restore label reports as full.
		Assert.Equal("5", Jobs.Text("PowerLabel"));
		Assert.Equal("体力已满", Jobs.Text("RestoreLabel"));
		Assert.Equal("daditu_xuanguan1", Jobs.F("guanka/1").GetComponent<UISprite>().spriteName);
		Assert.NotNull(Jobs.F("guanka/1/hui3"));
		Assert.Null(Jobs.F("guanka/1/hui1/xing1"));
		Assert.Null(Jobs.F("guanka/2/hui1"));
		Assert.Equal("boss_hui", Jobs.F("guanka/8").GetComponent<UISprite>().spriteName);
		Assert.Equal(Jobs.F("guanka/1").transform.localPosition, Jobs.F("head").transform.localPosition);
		Assert.Equal("0/30", Jobs.Text("baoxiang0/open/StarLabel"));
		Assert.Null(Jobs.F("LoginAwardDialog(Clone)"));

		// Level 2 is still locked, so its button leaves the choice at index 0.
		Jobs.Send("guanka/2", "BarrButtonAction");
		Assert.Equal(0, Jobs.User.GetChooseBarrIndex());

		// Winning level 0 with 2 stars, spending a power and reloading the map makes the head
		// marker travel from level 1 to level 2 within two seconds.
		Jobs.Win(0, 2);
		Jobs.User.AddPlayerPower(-1);
		PlayerPrefs.SetInt("OneGift", 1);
		Application.LoadLevel("LevelScene");
		Host.RunFrames(1);
		Assert.Equal(Jobs.F("guanka/1").transform.localPosition, Jobs.F("head").transform.localPosition);
		Host.RunSeconds(2);
		Assert.Equal(Jobs.F("guanka/2").transform.localPosition, Jobs.F("head").transform.localPosition);
		Assert.NotNull(Jobs.F("guanka/1/hui2/xing2"));
		Assert.Null(Jobs.F("guanka/1/hui3/xing3"));
		Assert.NotNull(Jobs.F("guanka/2/hui1"));
		Assert.Equal("4", Jobs.Text("PowerLabel"));
		// Just after the spend, the timer reads 29:00 to 29:59 or exactly 30:00.
		Assert.Matches(@"^00:(29:[0-5]\d|30:00)$", Jobs.Text("RestoreLabel"));
		Assert.Equal("2/30", Jobs.Text("baoxiang0/open/StarLabel"));
		Assert.Null(Jobs.F("OneGiftButton"));
		Jobs.Send("guanka/2", "BarrButtonAction");
		Assert.Equal(1, Jobs.User.GetChooseBarrIndex());

		// PowerTime is set 1799.2 s back; against the 30:00 interval, 0.8 s remain and the label
		// reads 00:00:01, so the remainder rounds up and no power has come back yet.
		PlayerPrefs.SetString("PowerTime", DateTime.Now.AddSeconds(-1799.2).Ticks.ToString());
		Application.LoadLevel("LevelScene");
		Host.RunFrames(1);
		Assert.Equal("00:00:01", Jobs.Text("RestoreLabel"));
		Assert.Equal("4", Jobs.Text("PowerLabel"));
	}

	[Fact]
	public void ShopBuysPropsForCoinsAndSwitchesToCoinsWhenShort()
	{
		Jobs.StartScreen();
		Jobs.ToMap();
		Jobs.Send("LevelSceneUI", "ShopButtonAction");
		Host.RunSeconds(0.2f);
		// The shop opens on the prop list and, on this channel, shows no gift panel.
		Assert.Null(Jobs.F("moneyList"));
		Assert.Null(Jobs.F("BigGiftPanel_AI(Clone)"));
		ShopItemInfo item = Configuration.Instance.GetShopPropInfoByIndex(1);
		int money = Jobs.User.GetPlayerMoney();
		Jobs.Send("propList/Item1", "BuyButtonAction");
		Host.RunFrames(2);
		Assert.Equal(money - item.itemPrice, Jobs.User.GetPlayerMoney());
		Assert.Equal((money - item.itemPrice).ToString(), Jobs.Text("MoneyLabel"));
		Assert.Equal(item.itemNumber, Jobs.User.GetKindPropNum(item.shopPropType));
		Assert.Equal("x" + item.itemNumber, Jobs.Text("propList/Item1/numBg/num"));
		Assert.Equal(item.itemNumber.ToString(), Jobs.Text("GoodsTipPrefab(Clone)/tip"));

		// With no money, buying a prop switches to the coin list and grants nothing; a coin pack
		// then fails because Host.Paid is not set.
		Jobs.User.UsePlayerMoney(Jobs.User.GetPlayerMoney());
		Jobs.Send("propList/Item2", "BuyButtonAction");
		Host.RunFrames(1);
		Assert.Null(Jobs.F("propList"));
		Assert.NotNull(Jobs.F("moneyList/Item4"));
		Assert.Null(Jobs.F("moneyList/Item1/numBg"));
		Assert.Equal(0, Jobs.User.GetKindPropNum(Configuration.Instance.GetShopPropInfoByIndex(2).shopPropType));
		Assert.Contains("PayGoods(0) answers PayResultFailMethod", Jobs.Output(() => Jobs.Send("moneyList/Item1", "BuyButtonAction")));
		Assert.Equal(0, Jobs.User.GetPlayerMoney());

		Jobs.Send("ShopPerfab(Clone)", "deleteBtnClick");
		Host.RunFrames(1);
		Assert.Null(Jobs.F("ShopPerfab(Clone)"));
		Jobs.Send("LevelSceneUI", "MoneyButtonAction");
		Host.RunSeconds(0.2f);
		Assert.NotNull(Jobs.F("moneyList"));
		Assert.Null(Jobs.F("propList"));
	}

	[Fact]
	public void GiftPacksGoToBillingAndGrantOnlyWhenPaid()
	{
		Jobs.StartScreen();
		Jobs.ToMap();
		Jobs.Send("LevelSceneUI", "BigGiftButtonAction");
		Jobs.Send("BigGiftPanel_AI(Clone)", "BuyButtonAction");
		// Unpaid, the gift pack grants nothing; once paid it gives 5 fire props, raises
		// powerConstant from 5 to 10 and shows a goods tip.
		Assert.Equal(0, Jobs.User.GetKindPropNum(Fire));
		Assert.Equal(5, Jobs.User.powerConstant);

		Host.Paid = true;
		Jobs.Send("BigGiftPanel_AI(Clone)", "BuyButtonAction");
		Host.RunFrames(2);
		Assert.Equal(5, Jobs.User.GetKindPropNum(Fire));
		Assert.Equal(10, Jobs.User.powerConstant);
		Assert.NotNull(Jobs.F("GoodsTipPrefab(Clone)"));
		Jobs.Send("BigGiftPanel_AI(Clone)", "CloseButton");

		Jobs.Send("LevelSceneUI", "OneGiftButtonAction");
		Jobs.Send("OneGiftPanel_AI(Clone)", "BuyButtonAction");
		Host.RunFrames(1);
		Assert.Null(Jobs.F("OneGiftButton"));
		Assert.Null(Jobs.F("OneGiftPanel_AI(Clone)"));
		Host.Paid = false;

		// The channel is static, so finally puts it back for later tests; on the MM channel the
		// shop button opens the gift panel.
		RechargeInstanse.Current_Channel_Type = RECHARGE_CHANNEL_TYPE.RECHARGE_MM_TYPE;
		try
		{
			Jobs.Send("LevelSceneUI", "ShopButtonAction");
			Assert.NotNull(Jobs.F("BigGiftPanel_AI(Clone)"));
		}
		finally { RechargeInstanse.Current_Channel_Type = RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE; }
	}

	[Fact]
	public void PowerTipsWhenFullAndOtherwiseOffersToBuy()
	{
		Jobs.StartScreen();
		Jobs.ToMap();
		Jobs.Send("LevelSceneUI", "PowerButtonAction");
		// At full power the button only shows a tip that closes after about two seconds; below
		// full it offers power, and an unpaid purchase closes the offer with power still at 4.
		Assert.Equal("体力已满", Jobs.Text("WordTipDlg(Clone)/title"));
		Assert.Null(Jobs.F("tishikuang_tili(Clone)"));
		Host.RunSeconds(2.1f);
		Assert.Null(Jobs.F("WordTipDlg(Clone)"));

		Jobs.User.AddPlayerPower(-1);
		Jobs.Send("LevelSceneUI", "PowerButtonAction");
		Assert.Contains("PayGoods(4) answers PayResultFailMethod", Jobs.Output(() => Jobs.Send("tishikuang_tili(Clone)", "BuyButtonAction")));
		Host.RunFrames(1);
		Assert.Null(Jobs.F("tishikuang_tili(Clone)"));
		Assert.Equal(4, Jobs.User.GetPlayerPower());
	}

	[Fact]
	public void SignInClaimsOpenDaysOnce()
	{
		Jobs.StartScreen();
		Jobs.User.SetChooseIndex(1);
		// Two login days, the last one yesterday, make item3 show denglu_kuang02 and item4
		// unclaimable, while item1 pays 50 coins once.
		PlayerPrefs.SetInt("LoginDays", 2);
		PlayerPrefs.SetString("LoginDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
		Jobs.ToMap();
		Assert.Equal("denglu_kuang02", Jobs.F("item3").GetComponent<UISprite>().spriteName);
		int money = Jobs.User.GetPlayerMoney();

		Jobs.Send("item4", "LoginItemAction");
		Assert.Equal("不可领取", Jobs.Text("tipAward/tip"));
		Jobs.Send("item1", "LoginItemAction");
		Assert.Equal(money + 50, Jobs.User.GetPlayerMoney());
		Assert.Equal((money + 50).ToString(), Jobs.Text("MoneyLabel"));
		Assert.NotNull(Jobs.F("item1/mark"));
		Jobs.Send("item1", "LoginItemAction");
		Assert.Equal("已领取", Jobs.Text("tipAward/tip"));
		Assert.Equal(money + 50, Jobs.User.GetPlayerMoney());

		// Signing through item3 grants one fire prop, sets day index 2 to state 2 and leaves
		// nothing to claim; the dialog closes after about a second.
		Jobs.Send("item3", "LoginItemAction");
		Jobs.Send("LoginAwardDialog(Clone)", "SignButtonAction");
		Assert.Equal(1, Jobs.User.GetKindPropNum(Fire));
		Assert.Equal(2, LoginInstance.Instance().GetIndexDayState(2));
		Assert.False(LoginInstance.Instance().CheckCanGetAward());
		Host.RunSeconds(1.1f);
		Assert.Null(Jobs.F("LoginAwardDialog(Clone)"));
	}

	[Fact]
	public void StarBoxCellsGrantPropsAndPowerThenBoxShowsStars()
	{
		Jobs.StartScreen();
		// Four levels at 3 stars give the box its 12 stars: cells 1 to 4 are claimable and cell 5
		// stays grey.
		for (int i = 0; i < 4; i++)
			Jobs.Win(i, 3);
		Jobs.User.SetChooseIndex(0);
		Jobs.ToMap();
		Assert.NotNull(Jobs.F("baoxiang0/touch"));
		Jobs.Send("baoxiang0", "TouchBoxAction");
		Host.RunFrames(1);
		Assert.Equal("12/30", Jobs.Text("LevelSceneUI/baoxiang_UI(Clone)/starNum"));
		Assert.NotNull(Jobs.F("cell4/getButton"));
		Assert.NotNull(Jobs.F("cell5/gray"));

		int money = Jobs.User.GetPlayerMoney();
		for (int i = 1; i <= 4; i++)
			Jobs.Send("cell" + i, "GetButtonAction");
		Assert.NotNull(Jobs.F("cell1/got"));
		Assert.Equal(2, Jobs.User.GetKindPropNum(Fire));
		Assert.Equal(money + 100, Jobs.User.GetPlayerMoney());
		// The four cells give 2 fire props, 100 coins and power up to 7, above the full 5.
		Assert.Equal("7", Jobs.Text("PowerLabel"));
		Host.RunSeconds(1);
		Assert.Null(Jobs.F("baoxiang0/touch"));
		Assert.Equal("12/30", Jobs.Text("baoxiang0/open/StarLabel"));
		Jobs.Send("baoxiang_UI(Clone)", "CloseDlgAction");
		Host.RunFrames(1);
		Assert.Null(Jobs.F("baoxiang_UI(Clone)"));
	}

	[Fact]
	public void BackReturnsToStartKeepingTheManager()
	{
		Jobs.StartScreen();
		SoundManager sound = SoundManager.Instance;
		Jobs.ToMap();
		Jobs.Send("LevelSceneUI", "BackButtonAction");
		Host.RunSeconds(0.5f);
		Assert.Equal("StartScene", Application.loadedLevelName);
		Assert.NotNull(Jobs.F("StartPanel"));
		Assert.Same(sound, SoundManager.Instance);
		// Unity's overloaded != is false for a destroyed object, which Assert.Same cannot see, so
		// this shows the manager survived the scene change.
		Assert.True(sound != null);
	}
}
