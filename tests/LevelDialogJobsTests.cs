/*
 * Drives the pre-level dialog and the tutorial panels by sending UI messages to objects found by
 * hierarchy path, running host time between steps so that timed tips, dialogs and scene loads
 * complete. The first test follows one prop through locking, buying, choosing, its return on close
 * and its carry into play. The other two follow the tutorial step saved in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class LevelDialogJobsTests
{
	const string Dlg = "StartPanel(Clone)";
	const string Tuition = "TuitionPanel(Clone)";

	static void OpenLevel1()
	{
		// Map buttons count from 1, so guanka/1 opens level index 0; one frame lets the dialog
		// appear.
		Jobs.Send("guanka/1", "BarrButtonAction");
		Host.RunFrames(1);
	}

	static bool TipShown()
	{
		return Jobs.F("TipGroundTexture").GetComponent<UITexture>().enabled;
	}

	[Fact]
	public void PreLevelDialogChoosesBuysTipsStartsAndCloses()
	{
		const SHOP_PROP_TYPE Line = SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE;
		Jobs.StartScreen();
		// The unlock key is set before the map loads, so prop3 shows no lock while prop1 stays
		// locked and only shows a tip for about two seconds.
		PlayerPrefs.SetInt("UnLockShootLine", 1);
		Jobs.ToMap();
		OpenLevel1();
		Assert.Equal("1", Jobs.Text(Dlg + "/barrLabel"));
		Assert.NotNull(Jobs.F("prop1/lock"));
		Assert.Null(Jobs.F("prop3/lock"));
		Jobs.Send("prop1", "PropButtonAction");
		Assert.True(TipShown());
		Host.RunSeconds(2.1f);
		Assert.False(TipShown());

		int money = Jobs.User.GetPlayerMoney();
		Jobs.Send("prop3", "BuyButtonAction");
		Assert.Equal(money - Configuration.Instance.GetBarrFrontInfoByIndex(3).itemPrice, Jobs.User.GetPlayerMoney());
		Assert.Equal("x1", Jobs.Text("prop3/num"));
		// Choosing the prop takes it out of the stock and marks it used; closing the dialog hands
		// it back.
		Jobs.Send("prop3", "PropButtonAction");
		Assert.True(Jobs.User.IsUsedKindProp(Line));
		Assert.Equal(0, Jobs.User.GetKindPropNum(Line));
		Jobs.Send(Dlg, "CloseButtonAction");
		Host.RunFrames(1);
		Assert.Null(Jobs.F(Dlg));
		Assert.False(Jobs.User.IsUsedKindProp(Line));
		Assert.Equal(1, Jobs.User.GetKindPropNum(Line));

		OpenLevel1();
		Jobs.Send("prop3", "PropButtonAction");
		// With power at 0 the start button only raises the power offer and the scene stays; once
		// power is restored, starting costs one of the five.
		Jobs.User.AddPlayerPower(-5);
		Jobs.Send(Dlg, "StartButtonAction");
		Host.RunFrames(1);
		Assert.NotNull(Jobs.F("tishikuang_tili(Clone)"));
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Jobs.User.AddPlayerPower(5);
		Jobs.Send(Dlg, "StartButtonAction");
		Assert.Equal(4, Jobs.User.GetPlayerPower());
		Host.RunSeconds(1);
		Assert.Equal("PlayScene", Application.loadedLevelName);
		Assert.True(Jobs.User.IsUsedKindProp(Line));
	}

	[Fact]
	public void MapTutorialShowsItsStepAndSavesIt()
	{
		Jobs.StartScreen();
		PlayerPrefs.SetInt("tuitionIndex", 2);
		PlayerPrefs.SetInt("ChooseIndex", 1);
		PlayerPrefs.SetInt("MaxIndex", 1);
		Jobs.ToMap();
		Assert.Equal("点击关卡开始新的挑战", Jobs.Text(Tuition + "/desc"));
		Jobs.Send(Tuition, "OnClick");
		Host.RunFrames(1);
		Assert.Null(Jobs.F(Tuition));
		Assert.Equal(3, TuitionManager.GetTuitionIndex());

		// Restarts through TestGame.Relaunch rather than Jobs.StartScreen's TestGame.Fresh; the
		// panel must stay away, so step 3 has to persist across the restart.
		Host.Quit();
		TestGame.Relaunch();
		ExampleGame.Start();
		Host.RunSeconds(0.5f);
		Jobs.ToMap();
		Assert.Null(Jobs.F(Tuition));
	}

	[Fact]
	public void PlayTutorialsHandOutBubblesThenGrantThePropAndOpenTheWinDialog()
	{
		const SHOP_PROP_TYPE Fire = SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE;
		Jobs.StartScreen();
		Jobs.ToMap();
		OpenLevel1();
		Jobs.Send(Dlg, "StartButtonAction");
		Host.RunSeconds(4);
		Host.Tap(Vector3.zero);
		Host.RunSeconds(3);
		Assert.Equal("点击屏幕发射泡泡", Jobs.Text(Tuition + "/desc"));
		Assert.Equal(PubbleColorType.PUBBLE_YELLOW_TYPE, Play.Loaded);
		Play.Shoot();
		// Level 1's board starts with 30 bubbles, so a smaller count means the guided shot burst
		// some.
		Assert.True(Play.Board.Count < 30);
		Assert.Equal(PubbleColorType.PUBBLE_ORANGE_TYPE, Play.Loaded);
		Assert.Equal(PubbleColorType.PUBBLE_CYAN_TYPE, Play.Next);
		Play.Shoot();
		Assert.Equal(PubbleColorType.PUBBLE_CYAN_TYPE, Play.Loaded);
		// Two clicks step through and close the panel, after which normal shooting resumes.
		Jobs.Send(Tuition, "OnClick");
		Jobs.Send(Tuition, "OnClick");
		Host.RunFrames(1);
		Assert.Null(Jobs.F(Tuition));
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());
		int left = Play.Board.Count;
		Play.Shoot();
		Assert.True(Play.Board.Count < left);

		// Calls CheckUnLockProp directly; the clicks after it grant three fire props, leave the
		// saved step at 2 and open the win dialog, whose level button leads to the map tutorial.
		SlidePlayPanel.Instance.CheckUnLockProp();
		Assert.Equal("shop_huoqiu", Jobs.F(Tuition + "/prop").GetComponent<UISprite>().spriteName);
		Assert.Null(Jobs.F("WinDlg(Clone)"));
		Jobs.Send(Tuition, "OnClick");
		Jobs.Send(Tuition, "OnClick");
		Assert.Equal(3, Jobs.User.GetKindPropNum(Fire));
		Host.RunFrames(1);
		Assert.True(TuitionManager.Instance.PropIsUnlock(Fire));
		Assert.Equal(2, TuitionManager.GetTuitionIndex());
		Assert.NotNull(Jobs.F("WinDlg(Clone)"));
		Jobs.Send("WinDlg(Clone)", "LevelBtnClick");
		Host.RunSeconds(10);
		Assert.Equal("点击关卡开始新的挑战", Jobs.Text(Tuition + "/desc"));
	}
}
