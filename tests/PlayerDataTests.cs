/*
 * Checks the player state kept by UserInstanse and LoginInstance in PlayerPrefs: power that comes
 * back over time, props taken and returned around a level, stars and unlocking, the seven-day
 * sign-in, and the layout and config tables. Each test starts from TestGame.Fresh, so prefs and
 * singletons are empty, and some call TestGame.Relaunch to show that values survive a reread of
 * the prefs file. Time-based checks rewrite the saved timestamps instead of waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
	private static void PowerSavedAgo(double seconds)
	{
		// Writes the power timestamp as local DateTime ticks from the given number of seconds ago,
		// so the next power read behaves as if that much time has passed.
		PlayerPrefs.SetString("PowerTime", DateTime.Now.AddSeconds(-seconds).Ticks.ToString());
	}

	[Fact]
	public void PowerComesBackOverTimeUpToTheCap()
	{
		TestGame.Fresh();
		UserInstanse user = UserInstanse.GetInstance();
		// A fresh player holds the cap of 5 with no countdown; spending 2 starts an 1800-second
		// countdown to the next point, and the range allows for one second of clock drift.
		Assert.Equal(5, user.GetPlayerPower());
		Assert.Equal(0, user.GetSurpTime());

		user.AddPlayerPower(-2);
		Assert.Equal(3, user.GetPlayerPower());
		Assert.InRange(user.GetSurpTime(), 1799, 1800);

		// For a timestamp 2400 seconds back, the first 1800 seconds return one point, and 600
		// seconds into the next point leave 1200 to go.
		PowerSavedAgo(1800 + 600);
		Assert.Equal(4, user.GetPlayerPower());
		Assert.InRange(user.GetSurpTime(), 1199, 1200);

		// Ten hours is far more than is needed, yet power stops at the cap and the countdown goes
		// back to 0.
		PowerSavedAgo(10 * 3600);
		Assert.Equal(5, user.GetPlayerPower());
		Assert.Equal(0, user.GetSurpTime());

		// A cap raised to 10 is read back after a relaunch, and regeneration then fills power up
		// to the new cap.
		user.powerConstant = 10;
		TestGame.Relaunch();
		user = UserInstanse.GetInstance();
		Assert.Equal(10, user.powerConstant);
		PowerSavedAgo(10 * 3600);
		Assert.Equal(10, user.GetPlayerPower());
	}

	[Fact]
	public void ChosenPropsAreTakenMarkedAndGivenBack()
	{
		TestGame.Fresh();
		UserInstanse user = UserInstanse.GetInstance();
		SHOP_PROP_TYPE hammer = SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE;
		user.AddKindPropNum(hammer, 2);

		// Choosing the hammer before a level takes one from stock at once and marks it both as
		// chosen and as an active touch prop.
		user.UseOrCancleBeforePropNum(hammer, true);
		Assert.Equal(1, user.GetKindPropNum(hammer));
		Assert.True(user.IsUsedKindProp(hammer));
		Assert.True(user.IsUseTouchProp());

		// Cancelling gives it back; a second cancel with nothing chosen changes nothing, so the
		// count cannot rise above the 2 owned.
		user.UseOrCancleBeforePropNum(hammer, false);
		Assert.Equal(2, user.GetKindPropNum(hammer));
		Assert.False(user.IsUseTouchProp());
		user.UseOrCancleBeforePropNum(hammer, false);
		Assert.Equal(2, user.GetKindPropNum(hammer));

		// Using a chosen hammer ends it: the stock stays one lower and the chosen mark clears.
		user.UseOrCancleBeforePropNum(hammer, true);
		user.UseFinishTouchProp(hammer);
		Assert.Equal(1, user.GetKindPropNum(hammer));
		Assert.False(user.IsUsedKindProp(hammer));

		user.AddKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE, 1);
		user.UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE, true);
		user.UseOrCancleBeforePropNum(hammer, true);
		// ResetBeforePropState clears the chosen marks of both props but does not give the taken
		// props back, so both counts end at 0.
		user.ResetBeforePropState();
		Assert.False(user.IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE));
		Assert.False(user.IsUseTouchProp());
		Assert.Equal(0, user.GetKindPropNum(SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE));
		Assert.Equal(0, user.GetKindPropNum(hammer));
	}

	[Fact]
	public void AWinKeepsTheBestStarsAndOpensTheNextLevelOnce()
	{
		TestGame.Fresh();
		UserInstanse user = UserInstanse.GetInstance();
		Assert.Equal(0, user.GetMaxIndex());
		Assert.Equal(0, user.GetBarrInfoByIndex(1).open);

		// Winning level 0 with 2 stars opens level 1, raises the max index and sets the move-head
		// flag; no reward is marked yet.
		user.SuccessSaveCurrentLevel(2, 0);
		Assert.Equal(1, user.GetMaxIndex());
		Assert.Equal(1, user.GetBarrInfoByIndex(1).open);
		Assert.True(user.GetMoveHeadState());
		Assert.Equal(0, user.LevelData[0].getReward);
		user.CloseMoveHeadRequest();

		// A later 3-star win sets getReward, and a 1-star win after it keeps the 3 stars;
		// replaying a cleared level neither raises the max index nor sets the move-head flag
		// again.
		user.SuccessSaveCurrentLevel(3, 0);
		user.SuccessSaveCurrentLevel(1, 0);
		Assert.Equal(3, user.LevelData[0].star);
		Assert.Equal(1, user.LevelData[0].getReward);
		Assert.False(user.GetMoveHeadState());
		Assert.Equal(1, user.GetMaxIndex());

		// OpenPopNextMark selects the next level index, 1, and sets the open-next mark.
		user.OpenPopNextMark();
		Assert.Equal(1, user.GetChooseBarrIndex());
		Assert.True(user.GetOpenNextMark());

		// After a relaunch, stars, reward and open flags all come back from prefs, and
		// GetStarNumber(0, 10) totals 3, which comes only from level 0.
		TestGame.Relaunch();
		user = UserInstanse.GetInstance();
		Assert.Equal(3, user.GetStarNumber(0, 10));
		Assert.Equal(1, user.LevelData[0].getReward);
		Assert.Equal(1, user.LevelData[1].open);
		Assert.Equal(0, user.LevelData[2].open);
		// An index one past the end of the level table returns null rather than throwing.
		Assert.Null(user.GetBarrInfoByIndex(user.LevelData.Length));

		// Winning the last level leaves no next level to open, so the max index stays 1.
		user.SetChooseIndex(user.LevelData.Length - 1);
		user.SuccessSaveCurrentLevel(1, 0);
		Assert.Equal(1, user.GetMaxIndex());
	}

	[Fact]
	public void SignInOpensOneDayEachCalendarDay()
	{
		TestGame.Fresh();
		LoginInstance login = LoginInstance.Instance();
		// Uses the same yyyy-MM-dd form that the test writes into LoginDate, so each time the date
		// is set to yesterday the next read counts as a new calendar day.
		string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
		// By the assertions that follow, day state 1 can be claimed now, 0 is not reached yet and
		// 2 has been claimed.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { 1, 2, 3 }.Select(login.GetIndexDayState));
		Assert.True(login.CheckCanGetAward());

		login.SaveSevGetAwardState(1, 2);
		Assert.False(login.CheckCanGetAward());
		Assert.Equal(0, login.GetIndexDayState(2));

		// Each new day opens one more day as 1, and an unclaimed day stays 1, so after two new
		// days both day 2 and day 3 are open.
		PlayerPrefs.SetString("LoginDate", yesterday);
		Assert.Equal(new[] { 2, 1, 0 }, new[] { 1, 2, 3 }.Select(login.GetIndexDayState));
		PlayerPrefs.SetString("LoginDate", yesterday);
		Assert.Equal(new[] { 2, 1, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(login.GetIndexDayState));

		// Days 4 to 7 open one at a time; with day 7 open and unclaimed, a further new day keeps
		// it at 1 instead of moving on.
		for (int day = 4; day <= 7; day++)
		{
			PlayerPrefs.SetString("LoginDate", yesterday);
			Assert.Equal(1, login.GetIndexDayState(day));
		}
		PlayerPrefs.SetString("LoginDate", yesterday);
		Assert.Equal(1, login.GetIndexDayState(7));
		// Claiming day 7 starts the cycle again: the next new day opens day 1 and leaves day 2
		// closed.
		login.SaveSevGetAwardState(7, 2);
		PlayerPrefs.SetString("LoginDate", yesterday);
		Assert.Equal(new[] { 1, 0 }, new[] { 1, 2 }.Select(login.GetIndexDayState));
	}

	[Fact]
	public void LayoutsComeBottomRowFirstWithEveryColumnFilled()
	{
		TestGame.Fresh();
		UserInstanse user = UserInstanse.GetInstance();
		string[] firstFile = ResourceManager.LoadTxtFile("document/barr1");
		// The values on the first line of the level file become row 0 of the layout, in column
		// order.
		Assert.Equal(firstFile[0].Split(' ').Select(int.Parse), user.PubbleAllRowInfo[0].PubbleRowDic.Values.Select(p => (int)p.ColorType));

		// Every level must give rows with column keys 0 to 9, a fully filled last row, dye cells
		// whose dyeColorIndex is between 1 and 7, and at least as many cells of each help type as
		// LevelData asks for.
		for (int level = 0; level < user.LevelData.Length; level++)
		{
			user.SetChooseIndex(level);
			Dictionary<int, PubbleRowInfo> rows = user.PubbleAllRowInfo;
			Assert.NotEmpty(rows);
			List<PubbleInfo> cells = rows.Values.SelectMany(r => r.PubbleRowDic.OrderBy(c => c.Key).Select(c => c.Value)).ToList();
			Assert.All(rows.Values, r => Assert.Equal(Enumerable.Range(0, 10), r.PubbleRowDic.Keys.OrderBy(k => k)));
			Assert.All(rows[rows.Count - 1].PubbleRowDic.Values, p => Assert.NotEqual(PubbleColorType.PUBBLE_NULL_TYPE, p.ColorType));
			Assert.All(cells.Where(p => p.ColorType == PubbleColorType.PUBBLE_DROP_DYE_TYPE), p => Assert.InRange(p.dyeColorIndex, 1, 7));
			LevelInfo info = user.LevelData[level];
			Assert.True(cells.Count(p => p.ColorType == PubbleColorType.PUBBLE_HELP_1_TYPE) >= info.help_one_num);
			Assert.True(cells.Count(p => p.ColorType == PubbleColorType.PUBBLE_HELP_2_TYPE) >= info.help_two_num);
			Assert.True(cells.Count(p => p.ColorType == PubbleColorType.PUBBLE_HELP_3_TYPE) >= info.help_thr_num);
		}

		PubbleRowInfo random = UserInstanse.GetRandomInfo()[0];
		// A random row fills all ten columns with colour values from 1 to 7.
		Assert.All(Enumerable.Range(0, 10), i => Assert.InRange((int)random.PubbleRowDic[i].ColorType, 1, 7));
	}

	[Fact]
	public void TablesCoverEveryLevel()
	{
		TestGame.Fresh();
		LevelInfo[] levels = UserInstanse.GetInstance().LevelData;
		// Across the level table, every type from 1 to 9 and every boss type from 0 to 3 must
		// appear at least once.
		Assert.Equal(Enumerable.Range(1, 9), levels.Select(l => l.type).Distinct().OrderBy(t => t));
		Assert.Equal(new[] { 0, 1, 2, 3 }, levels.Select(l => l.boss_type).Distinct().OrderBy(t => t));
		for (int level = 0; level < levels.Length; level++)
		{
			ExtraInfo extra = Configuration.GetExtraInfoByBarrIndex(level);
			// For each level, a tutor count needs at least that many speeds, and the star
			// thresholds must rise strictly from star1 to star3.
			Assert.True(extra.tutorNum == 0 || extra.tutorSpeed.Length >= extra.tutorNum);
			Assert.True(levels[level].star1 < levels[level].star2 && levels[level].star2 < levels[level].star3);
		}
		// At least one level must have tutors.
		Assert.Contains(Enumerable.Range(0, levels.Length), i => Configuration.GetExtraInfoByBarrIndex(i).tutorNum > 0);

		StarGiftInfo box = Configuration.GetCorrectGiftInfo(0);
		// Gift box 0 covers every level, with a star total of three per level; 60 levels, for
		// example, give 180.
		Assert.Equal(levels.Length * 3, box.starAllNum);
		Assert.Equal(levels.Length, box.barrEndIndex - box.barrBefIndex + 1);
		// The box's seven award slots must each resolve to a gift cell, the award types and counts
		// of each shop gift must be the same length, and login awards must exist for days 1 to 7.
		Assert.Equal(7, box.awardIndexArr.Length);
		Assert.All(box.awardIndexArr, i => Assert.NotNull(Configuration.GetCellGiftInfo(i)));
		Assert.All(new[] { SHOP_PROP_TYPE.SHOP_BIG_GIFT_TYPE, SHOP_PROP_TYPE.SHOP_SMALL_GIFT_TYPE, SHOP_PROP_TYPE.SHOP_ONE_GIFT_TYPE },
			t => Assert.Equal(Configuration.GetCorrectGiftInfo(t).awardTypes.Length, Configuration.GetCorrectGiftInfo(t).awardNums.Length));
		Assert.All(Enumerable.Range(1, 7), d => Assert.NotNull(Configuration.Instance.GetLoginAwardInfoByIndex(d)));
	}
}
