/*
 * Drives whole rounds through the Play, Jobs and Host helpers and checks the game rules by what
 * they leave behind: where a shot lands and what it links to, which groups burst or fall, how the
 * step and time counters run down and revive, which colour is loaded next, and what a win saves.
 * Each test starts its own round with Play.Begin, then feeds touches and simulated seconds in
 * order, reading Play.Board, Play.Score and label text after each step.
 */
using UnityEngine;
using Xunit;

public class PlayRulesTests
{
	const string Null10 = "24 24 24 24 24 24 24 24 24 24";

	/// <summary>
	/// Reads the newest board entry, which the tests treat as the bubble that just landed; it
	/// throws if the board is empty.
	/// </summary>
	static BubbleBaseScript Last { get { return (BubbleBaseScript)Play.Board[Play.Board.Count - 1]; } }

	/// <summary>
	/// Two bubbles count as linked only when each holds the other in opposite slots of its six-slot
	/// neighbour array: slot i on one side must be answered by slot (i + 3) % 6 on the other, so
	/// slot 1 pairs with 4 and slot 5 pairs with 2.
	/// </summary>
	static bool Linked(BubbleBaseScript a, BubbleBaseScript b)
	{
		for (int i = 0; i < 6; i++)
			if (a.adjacentPlayObjects[i] == b)
				return b.adjacentPlayObjects[(i + 3) % 6] == a;
		return false;
	}

	[Fact]
	public void ALandingSnapsToAGridCellAndLinksItsNeighbours()
	{
		Play.Begin(0, "1 2 1 2 24 24 1 2 1 2");
		BubbleBaseScript right = (BubbleBaseScript)Play.Board[3];
		Play.Touch(new Vector3(0, 3, 0));
		Assert.Equal(9, Play.Board.Count);
		// The shot snaps exactly onto the stored top-row position at index 5 and is linked both
		// ways with the bubble at board index 3.
		Assert.Equal(BubbleGenerate.Instance.markTopPubblePostion[5], Last.transform.localPosition);
		Assert.True(Linked(Last, right));

		// Count - 2 is the entry just before the shot that landed.
		BubbleBaseScript first = (BubbleBaseScript)Play.Board[Play.Board.Count - 2];
		Play.Touch(first.transform.position);
		Vector3 cell = Last.transform.localPosition - first.transform.localPosition;
		// Aiming straight at a bubble lands the shot one row below it and half a cell to one side:
		// y drops by markMoveUnit and x moves by 0.365 either way, both checked to three decimals.
		Assert.Equal(-BubbleGenerate.Instance.markMoveUnit, cell.y, 3);
		Assert.Equal(0.365f, Mathf.Abs(cell.x), 3);
		Assert.True(Linked(Last, first));
	}

	[Fact]
	public void ThreeOfAColourBurstTwoDoNotAndWhatHangsFromThemDrops()
	{
		Play.Begin(0, "24 24 24 24 11 24 24 24 24 24", "24 24 24 24 1 24 24 24 24 1");
		BubbleBaseScript top = (BubbleBaseScript)Play.Board[1], snow = (BubbleBaseScript)Play.Board[2];
		Assert.Equal(PubbleColorType.PUBBLE_SNOW_TYPE, snow.baseBubbleType);
		// Aiming 0.85 left of the top bubble lands the shot beside it; two of a colour do not
		// burst, so the board grows to four and the score stays 0.
		Play.Touch(top.transform.position + new Vector3(-0.85f, 0, 0));
		Assert.Equal(4, Play.Board.Count);
		Assert.True(Linked(Last, top));
		Assert.Equal(0, Play.Score);

		// The next shot makes three of a colour and the group bursts, leaving one entry; the Unity
		// null check shows top was destroyed, and the snow bubble is handed to physics because its
		// rigidbody is no longer kinematic.
		Play.Touch(Last.transform.position);
		Assert.Single(Play.Board);
		Assert.True(top == null);
		Assert.False(snow.rigidbody.isKinematic);
	}

	[Fact]
	public void StepsCountDownTheLevelFailsAtNoneAndABoughtReviveAddsSteps()
	{
		// Level index 1 counts steps, starting at 25, and each shot takes one.
		Play.Begin(1, "1 24 1 24 1 24 1 24 1 24");
		Assert.Equal("25", Jobs.Text("SurpStepLabel"));
		Play.Touch(new Vector3(0, 3, 0));
		Assert.Equal("24", Jobs.Text("SurpStepLabel"));
		// Setting the remaining steps to 1 lets the next shot reach 0 without firing 24 shots.
		PlayModelLogic.Instance.step_SurplusStepNum = 1;
		Play.Touch(new Vector3(0, 3, 0));
		Assert.Equal("0", Jobs.Text("SurpStepLabel"));
		// The fail dialog appears only after a second of simulated time, with the tip sprite the
		// test expects.
		Host.RunSeconds(1);
		Assert.NotNull(Jobs.F("FailTipPerfab(Clone)"));
		Assert.Equal("wenzi_zengjiangbushu", Jobs.F("TipSprite").GetComponent<UISprite>().spriteName);

		// Confirming without an owned step prop buys the revive: money ends at 280, five steps
		// return, shooting is allowed again and a new shot is loaded.
		Jobs.Send("FailTipPerfab(Clone)", "SureButtonAction");
		Assert.Equal(280, Jobs.User.GetPlayerMoney());
		Assert.Equal("5", Jobs.Text("SurpStepLabel"));
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());
		Assert.NotNull(Jobs.F("StrikeObject").GetComponentInChildren<BubbleBaseScript>());
		Play.Touch(new Vector3(0, 3, 0));
		Assert.Equal("4", Jobs.Text("SurpStepLabel"));
	}

	[Fact]
	public void TimeCountsDownWarnsFailsAtZeroAndAnOwnedReviveAddsTime()
	{
		// Level index 4 is timed, starting at 01:28 (88 seconds), and the label follows simulated
		// seconds.
		Play.Begin(4, "1 24 1 24 1 24 1 24 1 24");
		Assert.Equal("01:28", Jobs.Text("SurpStepLabel"));
		Host.RunSeconds(10);
		Assert.Equal("01:18", Jobs.Text("SurpStepLabel"));
		// At 73 seconds gone (15 left) there is no warning yet; at 74 seconds (14 left) it
		// appears.
		Host.RunSeconds(63);
		Assert.Null(Jobs.F("shijianshengyu(Clone)"));
		Host.RunSeconds(1);
		Assert.NotNull(Jobs.F("shijianshengyu(Clone)"));
		// Sixteen more seconds bring the clock to 00:00, and one second later exactly one fail
		// dialog exists.
		Host.RunSeconds(16);
		Assert.Equal("00:00", Jobs.Text("SurpStepLabel"));
		Host.RunSeconds(1);
		Assert.NotNull(Jobs.F("FailTipPerfab(Clone)"));
		Assert.Single(Object.FindObjectsOfType<FailTipDlg>());

		// With an add-time prop owned, the revive spends the prop instead of money, which stays
		// 300, and the clock restarts at 15 seconds and keeps counting down.
		Jobs.User.AddKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE, 1);
		Jobs.Send("FailTipPerfab(Clone)", "SureButtonAction");
		Assert.Equal(300, Jobs.User.GetPlayerMoney());
		Assert.Equal(0, Jobs.User.GetKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE));
		Assert.Equal("00:15", Jobs.Text("SurpStepLabel"));
		Host.RunSeconds(5);
		Assert.Equal("00:10", Jobs.Text("SurpStepLabel"));
	}

	[Fact]
	public void TheLoadedColourIsAlwaysOneLeftOnTheBoard()
	{
		Play.Begin(0, "1 2 1 2 24 24 1 2 1 2", "2 1 2 1 24 24 2 1 2 1");
		// Ten shots are aimed at x = -2, -1, 0, 1, 2 in turn, and before each one the loaded
		// colour must match a bubble still on the board.
		for (int i = 0; i < 10; i++)
		{
			bool onBoard = false;
			foreach (BubbleBaseScript b in Play.Board)
				onBoard |= b.baseBubbleType == Play.Loaded;
			Assert.True(onBoard);
			Play.Touch(new Vector3(i % 5 - 2, 3, 0));
		}
	}

	[Fact]
	public void AWinSavesTheStarsItScoredAndOpensTheNextLevel()
	{
		Play.Begin(0, "1 1 1 24 24 24 24 24 24 24");
		// Touching the first of three same-coloured bubbles clears the whole board.
		Play.Touch(((BubbleBaseScript)Play.Board[0]).transform.position);
		Assert.Empty(Play.Board);
		// Eight seconds let the win sequence finish before the score and saved data are read.
		Host.RunSeconds(8);
		// The board's 100 points reach two stars, and two stars bring eight leftover shots of 50.
		Assert.Equal(500, Play.Score);
		// The win saves three stars for level 0, raises the max index to 1 and marks level 1 open.
		Assert.Equal(3, Jobs.User.LevelData[0].star);
		Assert.Equal(1, Jobs.User.GetMaxIndex());
		Assert.Equal(1, Jobs.User.LevelData[1].open);
	}
}
