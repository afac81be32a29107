/*
 * Exercises the three boss levels through the Play and Jobs helpers. Each test begins a level,
 * runs host time until the boss has attacked, then checks the board's bubble scripts, the blood
 * bar and the console text that Jobs.Output captures. Burst imitates a matched landing: it marks
 * chosen bubbles and calls the generator's fall-or-burst check directly, so a test decides exactly
 * which bubbles go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>
	/// Zero-based level indices as Play.Begin takes them; level - 6 turns 7, 8 and 9 into the 1, 2
	/// and 3 of the BOSS1 to BOSS3 attack names.
	/// </summary>
	const int Boss1 = 7, Boss2 = 8, Boss3 = 9;

	/// <summary>
	/// Copies the generator's ArrayList into a new list on each call, so a list taken earlier keeps
	/// its contents while the board changes.
	/// </summary>
	static List<BubbleBaseScript> Board() { return BubbleGenerate.Instance.allBubbleScriptsArr.Cast<BubbleBaseScript>().ToList(); }
	static List<BubbleBaseScript> OfType(PubbleColorType t) { return Board().Where(b => b.baseBubbleType == t).ToList(); }
	// Play begins 2.5 s after the tap that ends the intro, and the boss attacks every bossShootTime of play.
	static string Attack() { return Jobs.Output(() => Host.RunSeconds(Configuration.GetExtraInfoByBarrIndex(Jobs.User.GetChooseBarrIndex()).bossShootTime + 1)); }
	static float Blood() { return Jobs.F("BossBlood/BloodSprite").GetComponent<UISprite>().fillAmount; }

	// The burst that follows a landing which matched these bubbles.
	static void Burst(IEnumerable<BubbleBaseScript> bubbles)
	{
		foreach (BubbleBaseScript b in bubbles)
			b.isMarkBurst = true;
		// The marked count is set to limitBurstCount, not to the number of marked bubbles, so the
		// check sees a match at the limit however few bubbles were marked.
		BubbleGenerate.Instance.markBurstAccount = BubbleGenerate.limitBurstCount;
		BubbleGenerate.Instance.CheckAllBubbleFallOrBurst();
		Host.RunSeconds(1);
	}

	[Fact]
	public void BossLevelsShowBloodAttackAndAreWonByShootingTheBossDead()
	{
		foreach (int level in new[] { Boss1, Boss2, Boss3 })
		{
			Assert.Contains("plays BOSS_APPEAR_TYPE", Jobs.Output(() => Play.Begin(level)));
			Assert.True(Jobs.F("BossBlood").activeSelf);
			Assert.Equal(1f, Blood());
			Assert.Contains("plays BOSS" + (level - 6) + "_ATTACK_TYPE", Attack());
		}
		// Fires at most 20 shots and stops as soon as the boss is dead; the blood must then be
		// empty and the win dialog up within 5 s.
		for (int i = 0; i < 20 && BossController.Instance.isBossLiveState(); i++)
			Play.Shoot();
		Assert.Equal(0f, Blood());
		Host.RunSeconds(5);
		Assert.NotNull(Jobs.F("WinDlg(Clone)"));
	}

	[Fact]
	public void BloodFallsWithTheScoreAndTheLevelIsWonAtZero()
	{
		Play.Begin(Boss1);
		Burst(Board().Skip(Board().Count - 3));
		int score = PlayUIScript.Instance.GetPlayerScore();
		Assert.True(score > 0);
		// The bar falls with score out of 200, checked to three decimals: a score of 50 would
		// leave 150/200 = 0.75.
		Assert.Equal((200 - score) / 200f, Blood(), 3);
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());

		// The top row stays, so the board is not cleared: the boss's death alone wins.
		string output = Jobs.Output(() => Burst(Board().Skip(Board().Count - 9)));
		Assert.Contains("plays BOSS_DEAD_TYPE", output);
		Assert.Equal(0f, Blood());
		Assert.False(BossController.Instance.isBossLiveState());
		Assert.False(SlidePlayPanel.Instance.IsCanShootBubbleState());
		Assert.Equal(100, SlidePlayPanel.Instance.extraAddScore);

		// Limit mode has no boss, and its win check must not count that as a dead boss.
		Play.Begin(2);
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());
	}

	[Fact]
	public void FrozenBubbleThawsWhenANeighbourBursts()
	{
		Play.Begin(Boss1);
		Dictionary<BubbleBaseScript, PubbleColorType> colours = Board().ToDictionary(b => b, b => b.baseBubbleType);
		Attack();
		List<BubbleBaseScript> frozen = OfType(PubbleColorType.PUBBLE_BOSS1_SNOW_TYPE);
		// Boss 1's attack turns exactly two bubbles into the snow type.
		Assert.Equal(2, frozen.Count);
		// A plain neighbour beside or below, so that the frozen bubble stays hung.
		Func<BubbleBaseScript, BubbleBaseScript> beside = f => new[] { 0, 3, 4, 5 }.Select(i => f.adjacentPlayObjects[i])
			.FirstOrDefault(b => b != null && b.baseBubbleType <= PubbleColorType.PUBBLE_RED_TYPE);
		// ice is the first frozen bubble with such a neighbour, and other is the remaining one of
		// the two.
		BubbleBaseScript ice = frozen.First(f => beside(f) != null), other = frozen.Single(f => f != ice), neighbour = beside(ice);
		Burst(new[] { neighbour });
		Assert.Equal(colours[ice], ice.baseBubbleType);
		// The other frozen bubble only has to stay frozen when it does not share the burst
		// neighbour.
		if (!other.adjacentPlayObjects.Contains(neighbour))
			Assert.Equal(PubbleColorType.PUBBLE_BOSS1_SNOW_TYPE, other.baseBubbleType);
	}

	[Fact]
	public void AddedRowMovesTheBoardDown()
	{
		Play.Begin(Boss2);
		List<BubbleBaseScript> before = Board();
		Dictionary<BubbleBaseScript, float> heights = before.ToDictionary(b => b, b => b.transform.position.y);
		float top = before.Max(b => b.transform.localPosition.y);
		Attack();
		Host.RunSeconds(2);
		List<BubbleBaseScript> added = Board().Except(before).ToList();
		// Exactly one row is added, one markMoveUnit above the old top in local space, while every
		// older bubble drops more than 0.1 in world space, so the whole board moved down.
		Assert.Equal(BubbleGenerate.rowPubbleNum, added.Count);
		Assert.All(added, b => Assert.Equal(top + BubbleGenerate.Instance.markMoveUnit, b.transform.localPosition.y, 3));
		Assert.All(before, b => Assert.True(b.transform.position.y < heights[b] - 0.1f));
	}

	[Fact]
	public void CloudedBubbleClearsBesideALanding()
	{
		Play.Begin(Boss3);
		Dictionary<BubbleBaseScript, PubbleColorType> colours = Board().ToDictionary(b => b, b => b.baseBubbleType);
		Attack();
		Assert.Equal(2, OfType(PubbleColorType.PUBBLE_BOSS3_CLOD_TYPE).Count);
		// A clouded bubble with a free cell below it, where a shot can land.
		BubbleBaseScript cloud;
		// Attacks again until some clouded bubble has no neighbour at index 4, which the comment
		// above takes as the cell below.
		while ((cloud = OfType(PubbleColorType.PUBBLE_BOSS3_CLOD_TYPE).FirstOrDefault(b => b.adjacentPlayObjects[4] == null)) == null)
			Attack();
		GameObject shot = UnityEngine.Object.Instantiate(BubbleGenerate.Instance.pubbleKindPrefabs[6]) as GameObject;
		shot.transform.parent = BubbleGenerate.Instance.transform;
		// Places the shot a little below and left of the cloud, then waits a frame so the new
		// object's scripts start before the collision call.
		shot.transform.localPosition = cloud.transform.localPosition + new Vector3(-0.2f, -0.5f, 0);
		Host.RunFrames(1);
		BubbleBaseScript landed = shot.GetComponent<BubbleBaseScript>();
		// Calls the collision handler directly with an upward direction instead of flying the
		// shot.
		landed.ICollideOtherBubble(cloud.gameObject, new Vector3(0, 1, 0), shot.transform.position);
		Assert.Contains(cloud, landed.adjacentPlayObjects);
		// The landing restores the cloud's colour from before the attack, and no bubble still
		// clouded lists the landed shot as a neighbour.
		Assert.Equal(colours[cloud], cloud.baseBubbleType);
		Assert.All(OfType(PubbleColorType.PUBBLE_BOSS3_CLOD_TYPE), b => Assert.DoesNotContain(landed, b.adjacentPlayObjects));
	}
}
