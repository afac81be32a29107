/*
 * Plays real PlayScene levels and checks what each special bubble does to the board: thunder,
 * snow, light, energy, money, ice, tutors, assimilate, breed, dye and fire. Play loads a level
 * from fresh prefs with the hammer unlocked and two hammers in stock, waits past the opening and
 * checks that shooting is allowed. Shoot skips aiming by placing a bubble of the chosen colour
 * beside a target and calling its collision handler directly. Results are read from
 * BubbleGenerate's bubble array, by type or by local grid position.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialBubblesTests
{
	static BubbleGenerate Board { get { return BubbleGenerate.Instance; } }
	/// <summary>
	/// Copies BubbleGenerate's bubble array again on each read, so each lookup sees the board as it
	/// is now.
	/// </summary>
	static BubbleBaseScript[] All { get { return Board.allBubbleScriptsArr.Cast<BubbleBaseScript>().ToArray(); } }

	// The chosen level's PlayScene, past the goal banner, ready to shoot.
	static void Play(int level)
	{
		TestGame.Fresh();
		ExampleGame.Start();
		// Unlocking and stocking the hammer lets HammerAt work on any level.
		PlayerPrefs.SetInt("UnLockHammar", 1);
		UserInstanse.GetInstance().AddKindPropNum(Hammer, 2);
		UserInstanse.GetInstance().SetChooseIndex(level);
		Application.LoadLevel("PlayScene");
		// Four seconds for the scene, a tap at the origin, then three more seconds before the
		// shooter is checked.
		Host.RunSeconds(4);
		Host.Tap(Vector3.zero);
		Host.RunSeconds(3);
		Assert.True(SlidePlayPanel.Instance.IsCanShootBubbleState());
	}

	const SHOP_PROP_TYPE Hammer = SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE;

	/// <summary>
	/// Presses the hammer button, taps the point to strike, then gives the effect one second to
	/// play out.
	/// </summary>
	static void HammerAt(Vector3 point)
	{
		GameObject.Find("HammarButton").SendMessage("BottomPropAction");
		Host.Tap(point);
		Host.RunSeconds(1);
	}

	static BubbleBaseScript Cell(float x, float y)
	{
		// Matches a bubble within 0.1 of the point on both axes, or returns null; grid cells are
		// at least 0.365 apart on an axis, so at most one cell matches.
		return All.FirstOrDefault(b => Mathf.Abs(b.transform.localPosition.x - x) < 0.1f && Mathf.Abs(b.transform.localPosition.y - y) < 0.1f);
	}

	/// <summary>
	/// Returns the first bubble of a type, or null once none is left, which is how the tests see
	/// that a type has been cleared.
	/// </summary>
	static BubbleBaseScript Of(PubbleColorType type) { return All.FirstOrDefault(b => b.baseBubbleType == type); }

	// A shot of this colour landing below-left of the target, as StrikeObject lands it.
	static BubbleBaseScript Shoot(BubbleBaseScript target, PubbleColorType color)
	{
		// The prefab index is the colour value minus one, so colour value 1 uses index 0.
		GameObject shot = (GameObject)Object.Instantiate(Board.pubbleKindPrefabs[(int)color - 1]);
		// One frame lets the new bubble's start-up code run before it is placed and collided.
		Host.RunFrames(1);
		shot.transform.parent = Board.transform;
		// The offset (-0.3, -0.6) puts the shot below-left of the target, and the collision is
		// given an upward direction and the shot's world position.
		shot.transform.localPosition = target.transform.localPosition + new Vector3(-0.3f, -0.6f, 0);
		BubbleBaseScript script = shot.GetComponent<BubbleBaseScript>();
		script.ICollideOtherBubble(target.gameObject, new Vector3(0, 1, 0), shot.transform.position);
		return script;
	}

	[Fact]
	public void AShotFromTheMapAtTheThunderBurstsItsRow()
	{
		// Enters level 1 through Play.Begin; tapping the thunder shoots at it, and four seconds
		// later no bubble is left on the row at y 0 and the score has risen.
		global::Play.Begin(1);
		BubbleBaseScript thunder = Of(PubbleColorType.PUBBLE_THUNDER_TYPE);
		Host.Tap(thunder.transform.position);
		Host.RunSeconds(4);
		Assert.True(thunder == null);
		Assert.DoesNotContain(All, b => b.transform.localPosition.y < 0.1f);
		Assert.True(PlayUIScript.Instance.GetPlayerScore() > 0);
	}

	[Fact]
	public void ThunderBurstsItsRow()
	{
		Play(1);
		BubbleBaseScript thunder = Of(PubbleColorType.PUBBLE_THUNDER_TYPE);
		float rowY = thunder.transform.localPosition.y;
		int before = All.Length;
		Shoot(thunder, PubbleColorType.PUBBLE_RED_TYPE);
		// The strike spawns two ThunderControll effects; four seconds later they are gone, along
		// with the thunder's whole row, ten bubbles fewer.
		Assert.Equal(2, Object.FindObjectsOfType<ThunderControll>().Length);
		Host.RunSeconds(4);
		Assert.Empty(Object.FindObjectsOfType<ThunderControll>());
		Assert.True(thunder == null);
		Assert.DoesNotContain(All, b => Mathf.Abs(b.transform.localPosition.y - rowY) < 0.1f);
		Assert.Equal(before - 10, All.Length);
	}

	[Fact]
	public void SnowStopsTheBoardForAWhile()
	{
		Play(1);
		Transform board = Board.transform;
		// Bursting the snow stops the timer and holds the board's height; 1.5 seconds later timing
		// resumes, and within another second the board has moved down.
		Shoot(Of(PubbleColorType.PUBBLE_SNOW_TYPE), PubbleColorType.PUBBLE_RED_TYPE);
		float y = board.position.y;
		Host.RunSeconds(4);
		Assert.Null(Of(PubbleColorType.PUBBLE_SNOW_TYPE));
		Assert.False(SlidePlayPanel.Instance.IsCanCountTime());
		Assert.Equal(y, board.position.y);
		Host.RunSeconds(1.5f);
		Assert.True(SlidePlayPanel.Instance.IsCanCountTime());
		Host.RunSeconds(1);
		Assert.True(board.position.y < y);
	}

	[Fact]
	public void LightBurstsTheShotColourAndEnergyTwoRings()
	{
		Play(2);
		// A blue shot on light bursts the light and every blue bubble but leaves other colours,
		// such as purple.
		Shoot(Of(PubbleColorType.PUBBLE_LIGHT_TYPE), PubbleColorType.PUBBLE_BLUE_TYPE);
		Host.RunSeconds(2);
		Assert.Null(Of(PubbleColorType.PUBBLE_LIGHT_TYPE));
		Assert.Null(Of(PubbleColorType.PUBBLE_BLUE_TYPE));
		Assert.NotNull(Of(PubbleColorType.PUBBLE_PURPLE_TYPE));

		BubbleBaseScript energy = Of(PubbleColorType.PUBBLE_ENERGY_TYPE);
		Vector3 at = energy.transform.localPosition;
		Shoot(energy, PubbleColorType.PUBBLE_RED_TYPE);
		Host.RunSeconds(2);
		// Cell centres are 0.73 apart, so the first two rings around the energy lie within 1.5,
		// and the third, from about 1.9 to 2.2, must still hold bubbles.
		Assert.DoesNotContain(All, b => Vector3.Distance(b.transform.localPosition, at) < 1.5f);
		Assert.Contains(All, b => Vector3.Distance(b.transform.localPosition, at) < 2.2f);
	}

	[Fact]
	public void HammeredMoneyGivesCoinsAndIceThawsToTheBurstColour()
	{
		Play(3);
		int money = UserInstanse.GetInstance().GetPlayerMoney();
		// Hammering one money bubble adds 4 to both the saved money and the money label, and
		// exactly one money bubble is left.
		HammerAt(Of(PubbleColorType.PUBBLE_MONEY_TYPE).transform.position);
		Assert.Equal(money + 4, UserInstanse.GetInstance().GetPlayerMoney());
		Assert.Equal((money + 4).ToString(), GameObject.Find("MoneyLabel").GetComponent<UILabel>().text);
		Assert.Equal(1, All.Count(b => b.baseBubbleType == PubbleColorType.PUBBLE_MONEY_TYPE));

		BubbleBaseScript ice = Of(PubbleColorType.PUBBLE_DROP_ICE_TYPE);
		Vector3 at = ice.transform.localPosition;
		// A cyan shot at the cell 0.73 to the right of the ice leaves no ice, and the ice's cell
		// now holds a cyan bubble.
		Shoot(Cell(at.x + 0.73f, at.y), PubbleColorType.PUBBLE_CYAN_TYPE);
		Host.RunSeconds(1);
		Assert.Null(Of(PubbleColorType.PUBBLE_DROP_ICE_TYPE));
		Assert.Equal(PubbleColorType.PUBBLE_CYAN_TYPE, Cell(at.x, at.y).baseBubbleType);
	}

	[Fact]
	public void TutorsWalkStopWhenHitAndRunOffWhenHammered()
	{
		// A device whose culture writes decimals with a comma still reads the tables' 0.5 and 0.8.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		// The comma culture is set only while Play loads the tables, and finally puts the original
		// back for the rest of the test and for later tests.
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try { Play(3); }
		finally { CultureInfo.CurrentCulture = culture; }
		TutorAnimScript[] tutors = Object.FindObjectsOfType<TutorAnimScript>();
		// Level 3 has two tutors; in half a second the first one moves between 0.2 and 0.41 along
		// x.
		Assert.Equal(2, tutors.Length);
		float x = tutors[0].transform.position.x;
		Host.RunSeconds(0.5f);
		Assert.InRange(Mathf.Abs(tutors[0].transform.position.x - x), 0.2f, 0.41f);

		// Frames run until the first tutor is within 1 of x = 0, with a cap of 2000 frames so the
		// loop always ends.
		for (int i = 0; i < 2000 && Mathf.Abs(tutors[0].transform.position.x) > 1; i++)
			Host.RunFrames(1);
		// A tap stops the tutor: after 60 frames its x holds for 4.5 seconds, and it moves again
		// within the next second.
		Host.Tap(tutors[0].transform.position);
		Host.RunFrames(60);
		x = tutors[0].transform.position.x;
		Host.RunSeconds(4.5f);
		Assert.Equal(x, tutors[0].transform.position.x);
		Host.RunSeconds(1);
		Assert.NotEqual(x, tutors[0].transform.position.x);

		// Hammering just below the second tutor spends the hammer and clears its chosen mark,
		// removes the tutor's collider at once and destroys it within five seconds, while the
		// first tutor lives on.
		HammerAt(tutors[1].transform.position - new Vector3(0, 0.35f, 0));
		Assert.Equal(1, UserInstanse.GetInstance().GetKindPropNum(Hammer));
		Assert.False(UserInstanse.GetInstance().IsUsedKindProp(Hammer));
		Assert.Null(tutors[1].GetComponent<BoxCollider>());
		Host.RunSeconds(5);
		Assert.True(tutors[1] == null);
		Assert.True(tutors[0] != null);
	}

	[Fact]
	public void AssimilateBreedAndDyeChangeTheirNeighbours()
	{
		Play(4);
		const PubbleColorType Red = PubbleColorType.PUBBLE_RED_TYPE, Cyan = PubbleColorType.PUBBLE_CYAN_TYPE;
		BubbleBaseScript assim = Of(PubbleColorType.PUBBLE_DROP_ASSIM_TYPE);
		// Assimilate turns each neighbour into the shot colour: the old neighbour objects are
		// destroyed, and the red bubbles number the neighbours plus one.
		BubbleBaseScript[] around = assim.adjacentPlayObjects.Where(b => b != null).ToArray();
		Shoot(assim, Red);
		Host.RunSeconds(1);
		Assert.True(assim == null);
		Assert.All(around, b => Assert.True(b == null));
		Assert.Equal(around.Length + 1, All.Count(b => b.baseBubbleType == Red));

		BubbleBaseScript breed = Of(PubbleColorType.PUBBLE_DROP_BREED_TYPE);
		Vector3 at = breed.transform.localPosition;
		Shoot(breed, PubbleColorType.PUBBLE_YELLOW_TYPE);
		Host.RunSeconds(1);
		Assert.True(breed == null);
		// Breed fills the two cells one row below it, 0.365 to each side, with the shot colour.
		Assert.Equal(PubbleColorType.PUBBLE_YELLOW_TYPE, Cell(at.x - 0.365f, at.y - Board.markMoveUnit).baseBubbleType);
		Assert.Equal(PubbleColorType.PUBBLE_YELLOW_TYPE, Cell(at.x + 0.365f, at.y - Board.markMoveUnit).baseBubbleType);

		BubbleBaseScript dye = Of(PubbleColorType.PUBBLE_DROP_DYE_TYPE);
		at = dye.transform.localPosition;
		Shoot(dye, PubbleColorType.PUBBLE_YELLOW_TYPE);
		Host.RunSeconds(1);
		Assert.True(dye == null);
		// Dye leaves these five neighbour cells, both sides, both above and the lower-left, all
		// cyan.
		foreach (Vector3 cell in new[] { new Vector3(-0.73f, 0), new Vector3(0.73f, 0), new Vector3(-0.365f, 0.63f), new Vector3(0.365f, 0.63f), new Vector3(-0.365f, -0.63f) })
			Assert.Equal(Cyan, Cell(at.x + cell.x, at.y + cell.y).baseBubbleType);
	}

	[Fact]
	public void DropFireBurstsItsNeighbours()
	{
		Play(5);
		BubbleBaseScript fire = Of(PubbleColorType.PUBBLE_DROP_FIRE_TYPE);
		Vector3 at = fire.transform.localPosition;
		int before = All.Length;
		Shoot(fire, PubbleColorType.PUBBLE_RED_TYPE);
		Host.RunSeconds(1);
		Assert.True(fire == null);
		// Fire removes itself and every bubble within 0.8 of it, and the bubble count drops by 5.
		Assert.DoesNotContain(All, b => Vector3.Distance(b.transform.localPosition, at) < 0.8f);
		Assert.Equal(before - 5, All.Length);
	}
}
