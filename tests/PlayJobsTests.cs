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
		Jobs.StartScreen();
		UnityEngine.Random.seed = level;
		PlayerPrefs.SetInt("tuitionIndex", 3);
		for (int i = 0; i < level; i++)
			Jobs.Win(i, 1);
		if (rows.Length == 0)
		{
			Jobs.ToMap();
			Jobs.Send("guanka/" + (level + 1), "BarrButtonAction");
			Host.RunFrames(1);
			StartFromDialog();
			return;
		}
		else
		{
			Jobs.User.SetChooseIndex(level);
			for (int i = 0; i < rows.Length; i++)
				Jobs.User.PubbleAllRowInfo[i] = new PubbleRowInfo(rows[i].Split(' '));
			for (int i = rows.Length; Jobs.User.PubbleAllRowInfo.Remove(i); i++) { }
			Application.LoadLevel("PlayScene");
		}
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

	// Clears the board and waits for the leftover shots and the win dialog.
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
		Vector3 from = Jobs.F("StrikeObject").transform.position, aim = new Vector3(0, 3, 0);
		float lowest = 99;
		foreach (BubbleBaseScript b in Board)
		{
			Vector3 at = b.transform.position;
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

	[Fact]
	public void WinFiresTheLeftoverShotsSavesAndOffersBackAgainAndNext()
	{
		Play.Begin(0);
		Play.Clear();
		Host.RunSeconds(1);
		int cleared = Play.Score;
		Assert.Null(Jobs.F("WinDlg(Clone)"));
		Host.RunSeconds(7);
		Assert.True(Play.Score > cleared);
		Assert.Equal(Play.Score.ToString(), Jobs.Text("WinDlg(Clone)/ScoreLabel"));
		Assert.Equal(3, Jobs.User.LevelData[0].star);
		Assert.Equal("+1", Jobs.Text("HeartLabel"));
		Assert.Equal(1, Jobs.User.GetMaxIndex());

		Jobs.Send("WinDlg(Clone)", "BackLevelScene");
		Host.RunSeconds(3);
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Null(Jobs.F("StartPanel(Clone)"));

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
		Jobs.Send("WinDlg(Clone)", "LevelBtnClick");
		Host.RunSeconds(3);
		Assert.Equal("2", Jobs.Text("StartPanel(Clone)/barrLabel"));
	}
}
