/*
 * Play wraps a level's life. Fresh restarts at the start screen, seeds the random generator with
 * the level, sets the tutorial step and wins every earlier level with one star. Load then reaches
 * the level through the map and its dialog, or writes the given rows into the saved layout and
 * loads PlayScene directly, and Begin taps away the intro. Shoot aims at a visible bubble of the
 * loaded colour. The tests use these with fixed host-time waits to cover shooting, winning,
 * losing, each mode, the props and pausing.
 */
using System.Collections;
using UnityEngine;
using Xunit;

static class Play
{
	public static ArrayList Board { get { return BubbleGenerate.Instance.allBubbleScriptsArr; } }
	public static PubbleColorType Loaded { get { return StrikeManager.Instance.GetCurrentBubbleType(); } }
	public static PubbleColorType Next { get { return Jobs.F("SecondPosition").GetComponentInChildren<BubbleBaseScript>().baseBubbleType; } }
	public static int Score { get { return PlayUIScript.Instance.GetPlayerScore(); } }

	// Level i from a fresh start with the levels before it won and the tutorials done, started from
	// the map through the pre-level dialog; rows (bottom first) instead load a layout of their own.
	public static void Open(int level, params string[] rows)
	{
		Fresh(level);
		Load(level, rows);
	}

	public static void Fresh(int level)
	{
		Jobs.StartScreen();
		// Seeding with the level makes each level's generated board repeat from run to run.
		UnityEngine.Random.seed = level;
		// 3 is the step the map tutorial saves once it is done.
		PlayerPrefs.SetInt("tuitionIndex", 3);
		for (int i = 0; i < level; i++)
			Jobs.Win(i, 1);
	}

	public static void Load(int level, params string[] rows)
	{
		if (rows.Length == 0)
		{
			Jobs.ToMap();
			// Map buttons count from 1, so level 0 is guanka/1.
			Jobs.Send("guanka/" + (level + 1), "BarrButtonAction");
			Host.RunFrames(1);
			StartFromDialog();
			return;
		}
		Jobs.User.SetChooseIndex(level);
		for (int i = 0; i < rows.Length; i++)
			Jobs.User.PubbleAllRowInfo[i] = new PubbleRowInfo(rows[i].Split(' '));
		// Removes saved rows from rows.Length upward until one is missing, so no row from a longer
		// layout stays; with two given rows, rows 2, 3 and so on are removed.
		for (int i = rows.Length; Jobs.User.PubbleAllRowInfo.Remove(i); i++) { }
		Application.LoadLevel("PlayScene");
		Host.RunSeconds(3);
	}

	public static void StartFromDialog()
	{
		Jobs.Send("StartPanel(Clone)", "StartButtonAction");
		Host.RunSeconds(4);
	}

	public static void Begin(int level, params string[] rows)
	{
		Open(level, rows);
		Begin();
	}

	// The tap that ends the intro; play starts a second later.
	public static void Begin()
	{
		Host.Tap(Vector3.zero);
		Host.RunSeconds(2);
	}

	// Clears the board, then waits for the leftover shots and the win dialog.
	public static void Win()
	{
		Clear();
		Host.RunSeconds(8);
	}

	public static void Touch(Vector3 point)
	{
		Host.Tap(point);
		Host.RunSeconds(1);
	}

	// Fires at the lowest bubble of the loaded colour that the launcher sees, as a player would.
	public static void Shoot()
	{
		// Aims straight up when no bubble qualifies; 99 starts above any bubble height.
		Vector3 from = Jobs.F("StrikeObject").transform.position, aim = new Vector3(0, 3, 0);
		float lowest = 99;
		foreach (BubbleBaseScript b in Board)
		{
			Vector3 at = b.transform.position;
			// A bubble qualifies only if the first hit of a 20-unit ray on layer 8 toward it is
			// that bubble; the lowest bubble that qualifies is chosen.
			RaycastHit[] hits = Physics.RaycastAll(from, at - from, 20, 1 << 8);
			if (b.baseBubbleType == Loaded && at.y < lowest && hits.Length > 0 && hits[0].collider.gameObject == b.gameObject)
			{
				aim = at;
				lowest = at.y;
			}
		}
		Touch(aim);
	}

	public static void Clear()
	{
		for (int i = 0; i < 40 && Board.Count > 0; i++)
			Shoot();
	}
}

public class PlayJobsTests
{
	[Fact]
	public void PlayBuildsTheBoardAndATouchShootsScoresAndSwaps()
	{
		Play.Open(0);
		Assert.Equal(30, Play.Board.Count);
		Assert.NotNull(Jobs.F("mubiaokuang(Clone)"));
		// Before the intro tap the board holds 30 bubbles, the target panel is shown and the top
		// UI sits at local y 100.
		Assert.Equal(100f, Jobs.F("TopUIMoveParent").transform.localPosition.y, 0);
		Play.Begin();
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());

		// A drag draws 8 guide points, or 24 while the shoot-line prop is in use.
		Jobs.Send("TouchManager", "OnMouseDrag");
		Assert.Equal(8, Jobs.F("DrawLinePoint").GetComponentsInChildren<SpriteRenderer>().Length);
		Jobs.User.AddKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE, 1);
		Jobs.User.UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE, true);
		Jobs.Send("TouchManager", "OnMouseDrag");
		Assert.Equal(24, Jobs.F("DrawLinePoint").GetComponentsInChildren<SpriteRenderer>().Length);

		PubbleColorType loaded = Play.Loaded, next = Play.Next;
		// A tap at this point swaps the loaded and next bubbles instead of shooting.
		Host.Tap(new Vector3(-1.4f, -5.1f, 0));
		Assert.Equal(next, Play.Loaded);
		Assert.Equal(loaded, Play.Next);

		Play.Shoot();
		// Firing clears the guide points; four shots in all earn the first star.
		Assert.Empty(Jobs.F("DrawLinePoint").GetComponentsInChildren<SpriteRenderer>());
		Assert.NotEqual(30, Play.Board.Count);
		Assert.True(Play.Score > 0);
		for (int i = 0; i < 3; i++)
			Play.Shoot();
		Assert.True(Jobs.F("Star1").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void WinFiresTheLeftoverShotsSavesAndOffersBackAgainAndNext()
	{
		Play.Begin(0);
		Play.Clear();
		Host.RunSeconds(1);
		int cleared = Play.Score;
		// The win dialog is not up a second after the board clears; the leftover shots then add
		// score within 7 s, and the dialog shows the final score and +1.
		Assert.Null(Jobs.F("WinDlg(Clone)"));
		Host.RunSeconds(7);
		Assert.True(Play.Score > cleared);
		Assert.Equal(Play.Score.ToString(), Jobs.Text("WinDlg(Clone)/ScoreLabel"));
		Assert.Equal("+1", Jobs.Text("HeartLabel"));

		// Next opens level 2's dialog; after that, Again returns to level 1's dialog and Back
		// returns to the map with no dialog.
		Jobs.Send("WinDlg(Clone)", "LevelBtnClick");
		WaitFor("StartPanel(Clone)", 10);
		Assert.Equal("2", Jobs.Text("StartPanel(Clone)/barrLabel"));
		Jobs.Send("StartPanel(Clone)", "CloseButtonAction");

		Jobs.Send("guanka/1", "BarrButtonAction");
		Host.RunFrames(1);
		Play.StartFromDialog();
		Play.Begin();
		Play.Win();
		Jobs.Send("WinDlg(Clone)", "AgianBtnClick");
		Host.RunSeconds(3);
		Assert.Equal("1", Jobs.Text("StartPanel(Clone)/barrLabel"));

		Play.StartFromDialog();
		Play.Begin();
		Play.Win();
		Jobs.Send("WinDlg(Clone)", "BackLevelScene");
		Host.RunSeconds(3);
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Null(Jobs.F("StartPanel(Clone)"));
	}

	/// <summary>
	/// Polls in half-second steps until the object exists or the time runs out, then asserts that
	/// it exists.
	/// </summary>
	static void WaitFor(string path, float seconds)
	{
		for (float t = 0; t < seconds && Jobs.F(path) == null; t += 0.5f)
			Host.RunSeconds(0.5f);
		Assert.NotNull(Jobs.F(path));
	}

	[Fact]
	public void TheDieLineLosesACrushBoughtRevivesAndTheLoseDialogOffersAgainAndLevel()
	{
		Play.Begin(0);
		// Up to 90 s lets the falling board reach the die line; the fail tip then offers a coin
		// revive with the launcher empty.
		WaitFor("FailTipPerfab(Clone)", 90);
		Assert.Equal("wenzi_chongjibo", Jobs.F("TipSprite").GetComponent<UISprite>().spriteName);
		Assert.NotNull(Jobs.F("FailTipPerfab(Clone)/MoneyLabel"));
		Assert.Null(Jobs.F("StrikeObject").GetComponentInChildren<BubbleBaseScript>());
		float boardY = BubbleGenerate.Instance.transform.position.y;
		// Accepting the revive leaves 280 coins and no crush prop, pushes the board up more than 4
		// units and allows shooting again.
		Jobs.Send("FailTipPerfab(Clone)", "SureButtonAction");
		Host.RunSeconds(3);
		Assert.Null(Jobs.F("FailTipPerfab(Clone)"));
		Assert.Equal(280, Jobs.User.GetPlayerMoney());
		Assert.Equal("280", Jobs.Text("TopUIMoveParent/MoneyLabel"));
		Assert.Equal(0, Jobs.User.GetKindPropNum(SHOP_PROP_TYPE.SHOP_CRUSH_TYPE));
		Assert.True(BubbleGenerate.Instance.transform.position.y > boardY + 4);
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());

		// The second failure is declined: closing the tip opens the lose dialog, whose Again leads
		// to level 1's dialog and whose level button leads to the map.
		WaitFor("FailTipPerfab(Clone)", 90);
		Jobs.Send("FailTipPerfab(Clone)", "CloseTipDialog");
		Host.RunFrames(1);
		Jobs.Send("FailDlg(Clone)", "AgianBtnClick");
		Host.RunSeconds(3);
		Assert.Equal("1", Jobs.Text("StartPanel(Clone)/barrLabel"));
		Play.StartFromDialog();
		Play.Begin();
		WaitFor("FailTipPerfab(Clone)", 90);
		Jobs.Send("FailTipPerfab(Clone)", "CloseTipDialog");
		Host.RunFrames(1);
		Jobs.Send("FailDlg(Clone)", "LevelBtnClick");
		Host.RunSeconds(3);
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Null(Jobs.F("StartPanel(Clone)"));
	}

	static float TopRowY()
	{
		float top = -99;
		foreach (BubbleBaseScript b in Play.Board)
			top = Mathf.Max(top, b.transform.localPosition.y);
		return top;
	}

	[Fact]
	public void EachModePlaysByItsOwnRules()
	{
		// The step or time label each level shows, or null where its mode shows none.
		string[] labels = { null, "25", null, "20", "01:28", "25", "01:28", "25", "01:30" };
		for (int level = 0; level < 9; level++)
		{
			Play.Begin(level);
			PlayModelLogic mode = PlayModelLogic.Instance;
			// Mode numbers run one ahead of level indices; only levels 0 to 2 have a die line, and
			// only 7 and up are boss levels.
			Assert.Equal(level + 1, (int)mode.playModeType);
			Assert.Equal(labels[level] != null, Jobs.F("SurpStepLabel") != null);
			if (labels[level] != null)
				Assert.Equal(labels[level], Jobs.Text("SurpStepLabel"));
			Assert.Equal(level < 3, Jobs.F("DieLine") != null);
			Assert.Equal(level >= 7, mode.IsBossType());
			float bottom = ManageBottomBubble.Instance.GetBottomPosition().y;
			Host.RunSeconds(5);
			float moved = bottom - ManageBottomBubble.Instance.GetBottomPosition().y;
			// Over 5 s the board's bottom falls more than 0.4 on levels 0 to 2 and stays put on
			// the rest.
			Assert.True(level < 3 ? moved > 0.4f : moved < 0.01f);
			if (mode.playModeType == PlayModelStyle.PLAY_LIMIT_STYLE)
			{
				float top = TopRowY();
				for (int shot = 0; shot < 4; shot++)
					Play.Shoot();
				Assert.True(TopRowY() > top + 1);
			}
		}

		Play.Begin(5);
		Assert.Equal("0/2", Jobs.Text("HelpNumLabel"));
		// Level 5 counts help bubbles: hammering two HELP_1 bubbles and one HELP_2 bubble turns
		// 0/2 into 1/1 and wins within 8 s.
		Jobs.User.AddKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, 3);
		foreach (PubbleColorType help in new[] { PubbleColorType.PUBBLE_HELP_1_TYPE, PubbleColorType.PUBBLE_HELP_1_TYPE, PubbleColorType.PUBBLE_HELP_2_TYPE })
		{
			Jobs.User.UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, true);
			foreach (BubbleBaseScript b in Play.Board)
				if (b.baseBubbleType == help)
				{
					Play.Touch(b.transform.position);
					break;
				}
		}
		Assert.Equal("1/1", Jobs.Text("HelpNumLabel"));
		WaitFor("WinDlg(Clone)", 8);
	}

	[Fact]
	public void PropsBurnCrossHammerBrushAndLockLineRefundingMissesAndBuyingWhenOut()
	{
		const SHOP_PROP_TYPE Fire = SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE, Cross = SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE, Hammer = SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, Brush = SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE;
		Play.Fresh(0);
		// Unlock keys and stock are set between Fresh and Load, so they are in place before the
		// map and the level read them; the brush stays at 0.
		foreach (string prop in new[] { "Fire", "Cross", "Hammar", "Brush", "LockLine" })
			PlayerPrefs.SetInt("UnLock" + prop, 1);
		foreach (SHOP_PROP_TYPE type in new[] { Fire, Cross, Hammer, SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE })
			Jobs.User.AddKindPropNum(type, 1);
		Play.Load(0);
		Play.Begin();

		Jobs.Send("FireButton", "BottomPropAction");
		Assert.Equal(PubbleColorType.PUBBLE_FIRE_TYPE, Play.Loaded);
		Assert.Equal("1", Jobs.Text("FireButton/NumLabel"));
		Play.Touch(new Vector3(0, 0, 0));
		Assert.Equal("0", Jobs.Text("FireButton/NumLabel"));
		Assert.Equal(0, Jobs.User.GetKindPropNum(Fire));
		Assert.True(Play.Board.Count < 25);

		int count = Play.Board.Count;
		Jobs.Send("CrossButton", "BottomPropAction");
		Play.Touch(new Vector3(-2.7f, 3, 0));
		Assert.True(Play.Board.Count < count - 1);
		Assert.Equal(0, Jobs.User.GetKindPropNum(Cross));
		Assert.Empty(Object.FindObjectsOfType<BubblePropScript>());

		Jobs.Send("HammarButton", "BottomPropAction");
		Assert.True(Jobs.User.IsUsedKindProp(Hammer));
		// A hammer touch on an empty spot refunds it: it is no longer in use and 1 is still in
		// stock.
		Play.Touch(new Vector3(0, -2, 0));
		Assert.False(Jobs.User.IsUsedKindProp(Hammer));
		Assert.Equal(1, Jobs.User.GetKindPropNum(Hammer));
		Jobs.Send("HammarButton", "BottomPropAction");
		BubbleBaseScript target = (BubbleBaseScript)Play.Board[Play.Board.Count - 1];
		Play.Touch(target.transform.position);
		// == null uses Unity's check for destroyed objects, so it holds once the hammer has
		// destroyed the target.
		Assert.True(target == null);
		Assert.Equal(0, Jobs.User.GetKindPropNum(Hammer));

		Jobs.Send("BrushButton", "BottomPropAction");
		// With no brush in stock the button still puts it in use, leaving 285 coins.
		Assert.Equal(285, Jobs.User.GetPlayerMoney());
		Assert.True(Jobs.User.IsUsedKindProp(Brush));
		target = (BubbleBaseScript)Play.Board[0];
		Play.Touch(target.transform.position);
		foreach (BubbleBaseScript b in Play.Board)
			if (Mathf.Abs(b.transform.position.y - target.transform.position.y) < 0.1f)
				Assert.Equal(target.baseBubbleType, b.baseBubbleType);

		Jobs.Send("LockLineButton", "BottomPropAction");
		PubbleColorType colour = target.baseBubbleType;
		Play.Touch(target.transform.position);
		// The lock-line touch removes every bubble of the touched colour.
		foreach (BubbleBaseScript b in Play.Board)
			Assert.NotEqual(colour, b.baseBubbleType);
		Assert.Equal(0, Jobs.User.GetKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE));
	}

	[Fact]
	public void PauseStopsTheBoardAndContinuesSetsGoesAgainOrHome()
	{
		Play.Begin(0);
		Jobs.Send("UILayer", "PauseButtonAction");
		// A pause stops shooting and board movement; Continue and closing the settings dialog both
		// return to play.
		Assert.False(SlidePlayPanel.Instance.IsCanShootBubbleState());
		float boardY = BubbleGenerate.Instance.transform.position.y;
		Host.RunSeconds(2);
		Assert.Equal(boardY, BubbleGenerate.Instance.transform.position.y);
		Jobs.Send("ContinueButton", "OnClick");
		Host.RunFrames(1);
		Assert.Null(Jobs.F("GamePausePerfab(Clone)"));
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());

		Jobs.Send("UILayer", "PauseButtonAction");
		Jobs.Send("GamePausePerfab(Clone)", "PopSetDialog");
		Jobs.Send("SettingDialog(Clone)", "CloseDialog");
		Host.RunFrames(1);
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());

		Jobs.Send("UILayer", "PauseButtonAction");
		// Again reopens level 1's dialog, and Home returns to the map without it.
		Jobs.Send("AgainButton", "OnClick");
		Host.RunSeconds(3);
		Assert.Equal("1", Jobs.Text("StartPanel(Clone)/barrLabel"));
		Play.StartFromDialog();
		Play.Begin();
		Jobs.Send("UILayer", "PauseButtonAction");
		Jobs.Send("HomeButton", "OnClick");
		Host.RunSeconds(3);
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Null(Jobs.F("StartPanel(Clone)"));
	}
}
