/*
 * Builds the level-select scene in code. It creates a scaled UI Root holding the LevelUI header,
 * and a scroll view with one button node per entry of the user's LevelData, the head marker, and
 * up to four gift boxes. Node placement comes from NodePosition, which the gift boxes reuse so
 * that each sits beside the level that ends its range.
 */
using UnityEngine;

static class LevelScene
{
	public static void Create()
	{
		GameObject root = Build.Go("UI Root");
		root.tag = "UIRoot";
		// NGUI's root maps the 1280-pixel-high screen to 2 world units.
		root.transform.localScale = new Vector3(2f / 1280, 2f / 1280, 2f / 1280);

		GameObject ui = Build.Go("LevelSceneUI", root);
		LevelUI levelUI = Build.Add<LevelUI>(ui);
		GameObject money = Build.Sprite(ui, "MoneySp").gameObject;
		levelUI.moneyLabel = Build.Label(money, "MoneyLabel");
		GameObject power = Build.Sprite(ui, "PowerSp").gameObject;
		levelUI.heartNumberLabel = Build.Label(power, "PowerLabel");
		levelUI.restoreHeartLabel = Build.Label(power, "RestoreLabel");
		levelUI.oneGiftObject = Build.Go("OneGiftButton", ui);

		GameObject scroll = Build.Go("Scroll View", root);
		Build.Add<UIPanel>(scroll);
		GameObject guanka = Build.Go("guanka", scroll);
		// The node count equals LevelData.Length, so the nodes are named 1 to Length.
		int count = UserInstanse.GetInstance().LevelData.Length;
		for (int i = 1; i <= count; i++)
			LevelNode(guanka, i);
		levelUI.headObject = Build.Go("head", guanka);

		// The loop stops at four boxes or at the first index with no gift info, whichever comes
		// first.
		for (int i = 0; i < 4 && Configuration.GetCorrectGiftInfo(i) != null; i++)
		{
			GameObject box = Build.Go("baoxiang" + i, scroll);
			// For example, barrEndIndex 4 places that node at (120, 640), so its box sits at (320,
			// 640).
			box.transform.localPosition = NodePosition(Configuration.GetCorrectGiftInfo(i).barrEndIndex) + new Vector3(200, 0, 0);
			GiftBox giftBox = Build.Add<GiftBox>(box);
			giftBox.giftBoxOpen = Build.Go("open", box);
			giftBox.showStarLabel = Build.Label(giftBox.giftBoxOpen, "StarLabel");
			giftBox.giftBoxClose = Build.Go("close", box);
			giftBox.giftBoxTouch = Build.Go("touch", box);
		}
	}

	static Vector3 NodePosition(int level)
	{
		// Even levels go to the right at x 120 and odd levels to the left at -120, rising 160 per
		// level; level 3 lands at (-120, 480).
		return new Vector3(level % 2 == 0 ? 120 : -120, level * 160, 0);
	}

	static void LevelNode(GameObject guanka, int level)
	{
		GameObject node = Build.Go(level.ToString(), guanka);
		node.transform.localPosition = NodePosition(level);
		BarrButton button = Build.Add<BarrButton>(node);
		Build.Add<UIButtonScale>(node).enabled = false;
		button.barrBkSp = Build.Add<UISprite>(node);
		// Levels are 1-based while LevelData is 0-based, hence the minus one.
		if (UserInstanse.GetInstance().LevelData[level - 1].boss_type > 0)
			button.barrBkSp.spriteName = "boss_hui";
		Build.Add<UIButton>(node);
		GameObject[] gray = new GameObject[3], high = new GameObject[3];
		for (int k = 0; k < 3; k++)
		{
			gray[k] = Build.Sprite(node, "hui" + (k + 1)).gameObject;
			high[k] = Build.Sprite(gray[k], "xing" + (k + 1)).gameObject;
			// Each gray hui object is deactivated, which also hides the xing star nested under it.
			gray[k].SetActive(false);
		}
		button.gray1Sp = gray[0]; button.gray2Sp = gray[1]; button.gray3Sp = gray[2];
		button.hight1Sp = high[0]; button.hight2Sp = high[1]; button.hight3Sp = high[2];
	}
}
