/*
 * Builds the play scene and the play-time prefabs in code. Scene creates the camera, then the
 * PlayLayer tree: fixed marker positions, the strike object, the logic managers, the bubble board
 * with one bubble template per colour value, and the touch and exchange colliders. It creates the
 * scaled UI last. The remaining builders are registered under prefab paths and each returns an
 * unparented root with its script fields wired to named children.
 */
using System;
using UnityEngine;

// PlayScene and the play prefabs. World: camera at the origin, size 6.4 (CamreScale widens it to
// fit 7.68 units); bubble rows span x ±3.47, the launcher sits at y -4.6. The UI lives under
// "UI Root" at x -10 with scale 0.01, as the dialogs that DialogManager shifts to x -10 expect.
public static class PlayWorld
{
	const string Dlg = "Animal_FunctionDialogue/";
	/// <summary>
	/// The layer index is looked up by name on every access rather than being cached.
	/// </summary>
	static int PlayLayer { get { return LayerMask.NameToLayer("PlayObject"); } }

	public static void Register()
	{
		Host.RegisterScene("PlayScene", Scene);
		Host.RegisterPrefab(Dlg + "new_failTip/keepResourece/FailTipPerfab", FailTip);
		Host.RegisterPrefab(Dlg + "new_pause/keepResource/GamePausePerfab", Pause);
		Host.RegisterPrefab(Dlg + "FailDlg/FailKeep/FailDlg", () => Build.Add<LosePanel>(Build.Go("FailDlg")).gameObject);
		Host.RegisterPrefab(Dlg + "WinDlg/WinDlg", Win);
		Host.RegisterPrefab(Dlg + "new_mubiaokuang/mubiaokuang", Target);
		Host.RegisterPrefab("Animal_Effects/xiaowuguiEffect/TutoriPerfab", Tutor);
		Host.RegisterPrefab("Animal_Effects/shuaziEffect/wenjian/BrushEffectPerfab", Brush);
		Host.RegisterPrefab("Animal_Effects/BingdongEffect/BingdongPerfab", () => Build.Add<Animator>(Build.Go("BingdongPerfab")).gameObject);
		Host.RegisterPrefab("Animal_Effects/shandianEffect/ShandianPerfab", () => Build.Add<ThunderControll>(Build.Go("ShandianPerfab")).gameObject);
	}

	/// <summary>
	/// At parents first and then sets localPosition, so the coordinates are relative to the parent.
	/// </summary>
	static GameObject At(string name, GameObject parent, float x, float y, float z = 0)
	{
		GameObject go = Build.Go(name, parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static void Scene()
	{
		GameObject cam = At("PlayCamera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		// The camera sits 10 units behind the origin, looking along +z at the play objects.
		Build.Add<Camera>(cam).orthographicSize = 6.4f;
		Build.Add<CamreScale>(cam);

		GameObject play = Build.Go("PlayLayer");
		Build.Add<PlayGroundBk>(play);
		GameObject logic = Build.Go("LogicParent", play);
		GameObject pos = Build.Go("PositionParent", Build.Go("OtherContainer", logic));
		// The launcher marker and StrikeObject share (0, -4.6); SecondPosition and ExChangeButton
		// share (-1.4, -5.1).
		At("FirstPosition", pos, 0, -4.6f);
		Build.Child<Animator>(At("old_DieLinePositon", pos, 0, -3.2f), "DieLine");
		At("old_ShowStopPosition", pos, 0, 2f);
		At("old_FastestPosition", pos, 0, 3.5f);
		At("old_ConstantPosition", pos, 0, 1f);
		At("old_SlowldPositon", pos, 0, -1.2f);
		At("new_HeightPositon", pos, 0, 0.8f);
		At("new_LowPositon", pos, 0, -0.4f);
		At("SecondPosition", pos, -1.4f, -5.1f);
		GameObject strike = At("StrikeObject", pos, 0, -4.6f);
		Build.Add<StrikeObject>(strike);
		SphereCollider strikeCollider = Build.Add<SphereCollider>(strike);
		strikeCollider.radius = BubbleGenerate.bubble_width / 2;
		// The strike collider is sized like a bubble but starts disabled.
		strikeCollider.enabled = false;
		At("DragScorePosition", play, -2f, 5.8f);
		// The borders at ±3.84 bound the 7.68-unit width that TopPanel and TouchManager also span.
		At("LeftBorder", play, -3.84f, 0);
		At("RightBorder", play, 3.84f, 0);
		Build.Add<StrikeManager>(logic);
		Build.Add<ManageBottomBubble>(logic);
		Build.Add<ManagerPool>(logic);
		Build.Add<CollideParam>(logic);
		// The Animator is added to the EmitterController child, not to LogicParent.
		Build.Add<Animator>(Build.Child<EmitterController>(logic, "EmitterController").gameObject);

		// SlidePlayPanel sends PlayModelInterface to its own object, so PlayModelLogic (and the
		// BossController it removes) share the board.
		GameObject board = Build.Go("BubbleParent", play);
		Build.Add<SlidePlayPanel>(board);
		BubbleGenerate generate = Build.Add<BubbleGenerate>(board);
		Build.Add<PlayModelLogic>(board);
		Build.Add<BossController>(board);
		// TopPanel starts inactive and is scaled to a 7.68 by 0.1 strip with a BoxCollider.
		generate.markTopPanel = Build.Go("TopPanel", board, false);
		generate.markTopPanel.transform.localScale = new Vector3(7.68f, 0.1f, 1);
		Build.Add<BoxCollider>(generate.markTopPanel);
		generate.bubbleLayer = 1 << PlayLayer;
		// The array length is the largest enum value, and slot i holds type i + 1. If the maximum
		// is 20, types 1 to 20 fill indices 0 to 19, including any values with no named member.
		int count = 0;
		foreach (int value in Enum.GetValues(typeof(PubbleColorType)))
			count = Math.Max(count, value);
		generate.pubbleKindPrefabs = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			PubbleColorType type = (PubbleColorType)(i + 1);
			// Each pass captures its own type, so each template builds the bubble for that colour.
			generate.pubbleKindPrefabs[i] = Host.Template(() => Bubble(type));
		}

		// The collider covers 7.68 by 12.8 centred at y 1.2. At z -4 it lies in front of the board
		// as seen from the camera.
		GameObject touch = At("TouchManager", play, 0, 1.2f, -4);
		touch.transform.localScale = new Vector3(7.68f, 12.8f, 0.2f);
		Build.Add<BoxCollider>(touch);
		DrawLinePoint line = Build.Child<DrawLinePoint>(play, "DrawLinePoint");
		line.linePointPrefab = Host.Template(() => Build.Add<SpriteRenderer>(Build.Go("LinePoint")).gameObject);
		Build.Add<TouchManager>(touch).drawLineScript = line;
		// At z -5 this collider is nearer the camera than TouchManager's, so where they overlap a
		// ray from the camera reaches the exchange button first.
		GameObject exchange = At("ExChangeButton", play, -1.4f, -5.1f, -5);
		exchange.transform.localScale = new Vector3(1.2f, 1.2f, 0.2f);
		Build.Add<BoxCollider>(exchange);
		Build.Add<ExChangeButton>(exchange);

		GameObject root = At("UI Root", null, -10, 0);
		root.tag = "UIRoot";
		UI(Build.Go("UILayer", root));
		// The scale is applied after the UI is built, and the children keep their local offsets.
		// TopUIParent's y 480 plus TopUIMoveParent's 200 gives 680 local units, which is 6.8 world
		// units; the whole UI sits at x -10.
		root.transform.localScale = new Vector3(0.01f, 0.01f, 1);
	}

	static GameObject Bubble(PubbleColorType type)
	{
		GameObject go = Build.Go("Bubble" + (int)type);
		go.tag = "Play Object";
		go.layer = PlayLayer;
		Type script = typeof(BubbleNomalScript);
		// The first matching rule wins: fire, cross and crush props get BubblePropScript, while
		// the HELP_1 to HELP_3 and THUNDER to DROP_ICE ranges go by enum order. Any other type
		// keeps BubbleNomalScript.
		if (type == PubbleColorType.PUBBLE_FIRE_TYPE || type == PubbleColorType.PUBBLE_CROSS_TYPE || type == PubbleColorType.PUBBLE_CRUSH_PROP_TYPE)
			script = typeof(BubblePropScript);
		else if (type >= PubbleColorType.PUBBLE_HELP_1_TYPE && type <= PubbleColorType.PUBBLE_HELP_3_TYPE)
			script = typeof(BubbleHelpScript);
		else if (type >= PubbleColorType.PUBBLE_THUNDER_TYPE && type <= PubbleColorType.PUBBLE_DROP_ICE_TYPE)
			script = typeof(BubbleDropScript);
		// The cast lets the shared base fields be set whichever script was chosen.
		BubbleBaseScript bubble = (BubbleBaseScript)go.AddComponent(script);
		bubble.baseBubbleType = type;
		bubble.pubbleLayerMask = 1 << PlayLayer;
		// The bubble collider uses the same half-width radius as the strike collider.
		Build.Add<SphereCollider>(go).radius = BubbleGenerate.bubble_width / 2;
		// A kinematic body is not moved by physics but still takes part in contacts.
		Build.Add<Rigidbody>(go).isKinematic = true;
		Build.Add<Animator>(go).enabled = false;
		GameObject sprite = Build.Go("Sprite", go);
		Build.Add<SpriteRenderer>(sprite);
		Build.Add<MoveRule>(sprite);
		return go;
	}

	static void UI(GameObject ui)
	{
		PlayUIScript script = Build.Add<PlayUIScript>(ui);
		GameObject move = At("TopUIMoveParent", At("TopUIParent", ui, 0, 480), 0, 200);
		script.moneyLabel = Build.Label(move, "MoneyLabel");
		script.scoreSp = Build.Sprite(move, "ScoreSprite");
		script.star1Sp = Build.Sprite(move, "Star1");
		script.star2Sp = Build.Sprite(move, "Star2");
		script.star3Sp = Build.Sprite(move, "Star3");
		// All three stars start disabled.
		script.star1Sp.enabled = script.star2Sp.enabled = script.star3Sp.enabled = false;
		script.pauseButton = Build.Child<UIButtonScale>(move, "PauseButton");
		script.bossBloodBk = Build.Go("BossBlood", move);
		script.bossBloodHightSp = Build.Sprite(script.bossBloodBk, "BloodSprite");
		// The four score popups are templates rather than live children, each built by ScoreLabel.
		script.normalLabelObj = Host.Template(() => ScoreLabel("NormalScore"));
		script.coolLabelObj = Host.Template(() => ScoreLabel("CoolScore"));
		script.goodLabelObj = Host.Template(() => ScoreLabel("GoodScore"));
		script.perfectLabelObj = Host.Template(() => ScoreLabel("PerfectScore"));

		GameObject target = Build.Go("mubiaokuang", move);
		HelpController help = Build.Add<HelpController>(target);
		help.help_1_Obj = Build.Go("Help1", target);
		help.help_2_Obj = Build.Go("Help2", target);
		help.help_3_Obj = Build.Go("Help3", target);
		// HelpKindSprite and TargetSprite start inactive; HelpNumLabel stays active.
		help.helpKindSprite = Build.Add<UISprite>(Build.Go("HelpKindSprite", target, false));
		help.helpNumLabel = Build.Label(target, "HelpNumLabel");
		help.targetSprite = Build.Add<UISprite>(Build.Go("TargetSprite", target, false));

		// BottomSprite sits at -610 local, and its props row sits 100 lower.
		GameObject bottom = At("BottomSprite", ui, 0, -610);
		GameObject props = At("BottomProps", bottom, 0, -100);
		// The six prop buttons are spaced 120 apart, from x -300 to x 300.
		PropButton(props, "CrossButton", SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE, -300);
		PropButton(props, "FireButton", SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE, -180);
		PropButton(props, "HammarButton", SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, -60);
		PropButton(props, "BrushButton", SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE, 60);
		PropButton(props, "LockLineButton", SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE, 180);
		PropButton(props, "ShootButton", SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE, 300);
		GameObject surp = At("SurpNumSprite", bottom, 300, 90);
		Build.Add<UISprite>(surp);
		// TimeSprite is nested under SurpStepLabel, which is under SurpNumSprite, and its sprite
		// starts disabled.
		Build.Sprite(Build.Label(surp, "SurpStepLabel").gameObject, "TimeSprite").enabled = false;
	}

	static GameObject ScoreLabel(string name)
	{
		GameObject go = Build.Go(name);
		Build.Add<ScoreLabelEffect>(Build.Label(go, "Label").gameObject);
		return go;
	}

	static void PropButton(GameObject parent, string name, SHOP_PROP_TYPE type, float x)
	{
		GameObject go = At(name, parent, x, 0);
		BottomPropItem item = Build.Add<BottomPropItem>(go);
		Build.Add<UISprite>(go);
		Build.Add<UIButton>(go);
		item.buttonScaleScript = Build.Add<UIButtonScale>(go);
		item.bottomPropType = type;
		item.numberLabel = Build.Label(go, "NumLabel");
		item.markObject = Build.Go("Mark", go, false);
		item.lockObject = Build.Go("Lock", go, false);
	}

	static GameObject FailTip()
	{
		GameObject go = Build.Go("FailTipPerfab");
		FailTipDlg dlg = Build.Add<FailTipDlg>(go);
		dlg.propSprite = Build.Sprite(go, "PropSprite");
		dlg.tipLabel = Build.Sprite(go, "TipSprite");
		// The money label starts with the text "20".
		dlg.moneyLabel = Build.Label(go, "MoneyLabel", "20");
		return go;
	}

	static GameObject Pause()
	{
		GameObject go = Build.Go("GamePausePerfab");
		GamePausePanel panel = Build.Add<GamePausePanel>(go);
		panel.continueBtn = Build.Go("ContinueButton", go);
		panel.againBtn = Build.Go("AgainButton", go);
		panel.homeBtn = Build.Go("HomeButton", go);
		return go;
	}

	static GameObject Win()
	{
		GameObject go = Build.Go("WinDlg");
		WinPanel win = Build.Add<WinPanel>(go);
		win.scoreLabel = Build.Label(go, "ScoreLabel");
		GameObject stars = Build.Go("Stars", go);
		win.thrGrayStars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			win.thrGrayStars[i] = At("xing" + (i + 1), stars, 150 * i - 150, 0);
		win.heartSprite = Build.Sprite(At("HeartSprite", go, -100, -150), "HeartSprite");
		win.heartLabel = Build.Label(win.heartSprite.gameObject, "HeartLabel");
		win.goodSprite = Build.Sprite(At("GoodSprite", go, 100, -150), "GoodSprite");
		win.goodLabel = Build.Label(win.goodSprite.gameObject, "GoodLabel");
		return go;
	}

	static GameObject Target()
	{
		GameObject go = Build.Go("mubiaokuang");
		BarrTargetScript target = Build.Add<BarrTargetScript>(go);
		target.biaotiAlphaTween = Build.Child<TweenAlpha>(go, "biaoti");
		target.titleSprite = Build.Add<UISprite>(target.biaotiAlphaTween.gameObject);
		target.dikuangAlphaTween = Build.Child<TweenAlpha>(go, "dikuang");
		target.targetLabel = Build.Label(target.dikuangAlphaTween.gameObject, "TargetLabel");
		target.xiabianPosTween = Build.Child<TweenPosition>(go, "xiabian");
		target.shangbianPosTween = Build.Child<TweenPosition>(go, "shangbian");
		// The alpha tweens run for 0.8 seconds and the position tweens for 1 second.
		target.biaotiAlphaTween.duration = target.dikuangAlphaTween.duration = 0.8f;
		target.xiabianPosTween.duration = target.shangbianPosTween.duration = 1f;
		return go;
	}

	static GameObject Tutor()
	{
		GameObject go = Build.Go("TutoriPerfab");
		go.tag = "TutoriPerfabTag";
		Build.Add<TutorAnimScript>(go);
		Build.Add<BoxCollider>(go).size = new Vector3(0.8f, 0.8f, 0.5f);
		Build.Child<Animator>(go, "Anim");
		return go;
	}

	static GameObject Brush()
	{
		GameObject go = Build.Go("BrushEffectPerfab");
		BrushEffectScript brush = Build.Add<BrushEffectScript>(go);
		brush.leftObject = Build.Go("Left", go);
		brush.rightObject = Build.Go("Right", go);
		brush.guangObject = Build.Go("Guang", go);
		return go;
	}
}
