using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

static class Play
{
	public static ArrayList Board { get { return BubbleGenerate.Instance.allBubbleScriptsArr; } }
	public static PubbleColorType Loaded { get { return StrikeManager.Instance.GetCurrentBubbleType(); } }
	public static PubbleColorType Next { get { return Jobs.F("SecondPosition").GetComponentInChildren<BubbleBaseScript>().baseBubbleType; } }
	public static int Score { get { return PlayUIScript.Instance.GetPlayerScore(); } }

	// Level i from a fresh start, tutorials done; rows (bottom first) replace its layout.
	public static void Open(int level, params string[] rows)
	{
		Jobs.StartScreen();
		PlayerPrefs.SetInt("tuitionIndex", 3);
		Jobs.User.SetChooseIndex(level);
		if (rows.Length > 0)
		{
			Jobs.User.PubbleAllRowInfo = new Dictionary<int, PubbleRowInfo>();
			for (int i = 0; i < rows.Length; i++)
				Jobs.User.PubbleAllRowInfo[i] = new PubbleRowInfo(rows[i].Split(' '));
		}
		Application.LoadLevel("PlayScene");
		Host.RunSeconds(3);
	}

	public static void Begin(int level, params string[] rows)
	{
		Open(level, rows);
		Host.Tap(Vector3.zero);
		Host.RunSeconds(2);
	}

	public static void Touch(Vector3 point)
	{
		Host.Tap(point);
		Host.RunSeconds(1);
	}

	public static BubbleBaseScript Lowest(PubbleColorType type)
	{
		BubbleBaseScript best = null;
		foreach (BubbleBaseScript b in Board)
			if (b.baseBubbleType == type && (best == null || b.transform.position.y < best.transform.position.y))
				best = b;
		return best;
	}

	// Fires at the lowest bubble of the loaded colour, as a player would.
	public static void Shoot()
	{
		BubbleBaseScript target = Lowest(Loaded);
		Touch(target != null ? target.transform.position : new Vector3(0, 3, 0));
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
		Assert.Equal(100f, Jobs.F("TopUIMoveParent").transform.localPosition.y, 0);
		Host.Tap(Vector3.zero);
		Host.RunSeconds(2);
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());

		PubbleColorType loaded = Play.Loaded, next = Play.Next;
		Host.Tap(new Vector3(-1.4f, -5.1f, 0));
		Assert.Equal(next, Play.Loaded);
		Assert.Equal(loaded, Play.Next);

		Play.Shoot();
		Assert.NotEqual(30, Play.Board.Count);
		Assert.True(Play.Score > 0);
		for (int i = 0; i < 3; i++)
			Play.Shoot();
		Assert.True(Jobs.F("Star1").GetComponent<UISprite>().enabled);
	}
}
