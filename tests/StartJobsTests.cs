/*
 * Drives the start screen through Jobs and Host: the manager object that outlives scene loads,
 * loading the map, the settings dialog and its saved volumes, the about, help and explain dialogs,
 * the more-games call, analytics output, and music and sound effects. Each test calls
 * Jobs.StartScreen first, sends button messages to objects by name, and reads the results from
 * object lookups, label text or captured console output.
 */
using UnityEngine;
using Xunit;

public class StartJobsTests
{
	[Fact]
	public void StartKeepsOneManagerAndLoadsTheMapThroughTheLoadingPanel()
	{
		Jobs.StartScreen();
		// The manager carries the recharge and analytics components, and the same object, which
		// holds the SoundManager instance, is still there after LevelScene loads a second later.
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		Assert.NotNull(manager.GetComponent<RechargeInstanse>());
		Assert.NotNull(manager.GetComponent<DataEyeManager>());
		Jobs.Send("StartPanel", "StartBtnClick");
		// The loading panel appears as soon as Start is clicked, before the scene changes.
		Assert.NotNull(Jobs.F("LoadPanel(Clone)"));
		Host.RunSeconds(1);
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.True(manager == GameObject.FindGameObjectWithTag("Manager"));
		Assert.Same(manager.GetComponent<SoundManager>(), SoundManager.Instance);
	}

	[Fact]
	public void SettingsShowAndSaveTheVolumes()
	{
		Jobs.StartScreen();
		Jobs.Send("StartPanel", "SetButtonAction");
		Host.RunFrames(1);
		SettingScript setting = Jobs.F("SettingDialog(Clone)").GetComponent<SettingScript>();
		// Music starts at full volume, and moving the slider changes the manager's AudioSource
		// volume at once.
		Assert.Equal(1f, setting.musicSlider.value);
		setting.musicSlider.value = 0.25f;
		setting.audioSlider.value = 0.5f;
		Assert.Equal(0.25f, GameObject.FindGameObjectWithTag("Manager").GetComponent<AudioSource>().volume);
		Jobs.Send("SettingDialog(Clone)", "CloseDialog");
		Host.RunFrames(1);
		Assert.Null(Jobs.F("SettingDialog(Clone)"));

		// After a relaunch the music volume is applied on start, and both slider values come back
		// from prefs.
		TestGame.Relaunch();
		ExampleGame.Start();
		Host.RunSeconds(0.5f);
		Assert.Equal(0.25f, GameObject.FindGameObjectWithTag("Manager").GetComponent<AudioSource>().volume);
		Jobs.Send("StartPanel", "SetButtonAction");
		Host.RunFrames(1);
		setting = Jobs.F("SettingDialog(Clone)").GetComponent<SettingScript>();
		Assert.Equal(0.25f, setting.musicSlider.value);
		Assert.Equal(0.5f, setting.audioSlider.value);
	}

	[Fact]
	public void AboutHelpAndExplainOpenAndClose()
	{
		Jobs.StartScreen();
		Jobs.Send("StartPanel", "AboutButtonAction");
		Jobs.Send("guanyu(Clone)", "CloseDialog");
		// The dialog is gone one frame after CloseDialog, so the lookup waits that frame.
		Host.RunFrames(1);
		Assert.Null(Jobs.F("guanyu(Clone)"));
		DialogManager.PopHelpDialog();
		Assert.NotNull(Jobs.F("bangzhu(Clone)"));
		DialogManager.PopExplainDialog();
		Host.RunFrames(1);
		// Explain items are named item1, item2 and so on, and each shows the config entry with the
		// same index.
		Assert.Equal(Configuration.Instance.GetExplainInfoByIndex(1).nameString, Jobs.Text("shuoming(Clone)/item1/name"));
		Assert.Equal(Configuration.Instance.GetExplainInfoByIndex(6).descString, Jobs.Text("shuoming(Clone)/item6/desc"));
	}

	[Fact]
	public void MoreGamesAsksTheActivity()
	{
		Jobs.StartScreen();
		// The more-games button is checked only by the text it writes to output.
		Assert.Contains("MoreGameAction asked", Jobs.Output(() => Jobs.Send("StartPanel", "MoreGameButton")));
	}

	[Fact]
	public void AnalyticsReportOnlyWhileTheFlagIsSet()
	{
		Jobs.StartScreen();
		Jobs.ToMap();
		// With IsAddDataEye false, a gift tap writes nothing from DataEye; with it true, the
		// start-up, gift touch and purchase events are all written.
		Assert.DoesNotContain("DataEye", Jobs.Output(() => Jobs.Send("LevelSceneUI", "SmallGiftButtonAction")));
		RechargeInstanse.IsAddDataEye = true;
		try
		{
			string output = Jobs.Output(() =>
			{
				Jobs.StartScreen();
				Jobs.ToMap();
				Jobs.Send("LevelSceneUI", "SmallGiftButtonAction");
				Jobs.Send("LevelSceneUI", "ShopButtonAction");
				Host.RunSeconds(0.2f);
				Jobs.Send("propList/Item1", "BuyButtonAction");
			});
			Assert.Contains("DataEye: init", output);
			Assert.Contains("CHUANG_GIFT_TOUCH", output);
			Assert.Contains("FIRE_GOODS_BUY_FIN", output);
			// A pause of false writes no exit and a pause of true does; finally turns the flag off
			// again so that other tests start with it false.
			Assert.DoesNotContain("DataEye: exit", Jobs.Output(() => GameObject.FindGameObjectWithTag("Manager").SendMessage("OnApplicationPause", false)));
			Assert.Contains("DataEye: exit", Jobs.Output(() => GameObject.FindGameObjectWithTag("Manager").SendMessage("OnApplicationPause", true)));
		}
		finally { RechargeInstanse.IsAddDataEye = false; }
	}

	[Fact]
	public void MusicPlaysAndEffectsFollowTypeAndVolume()
	{
		string output = Jobs.Output(() => Jobs.StartScreen());
		// Music starts at volume 1, and effects then play at the audio volume set after it.
		Assert.Contains("plays GroundMusic at volume 1", output);
		AudioSource music = GameObject.FindGameObjectWithTag("Manager").GetComponent<AudioSource>();
		SoundManager.Instance.ChangeAudioVolume(0.5f);
		Assert.Contains("plays TOUCH_TYPE at volume 0.5", Jobs.Output(() => Jobs.Send("StartPanel", "SetButtonAction")));
		// The win sound silences the music, and after the start sound it is back at 1 within 4.1
		// seconds.
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.WIN_TYPE);
		Assert.Equal(0f, music.volume);
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.START_TYPE);
		Host.RunSeconds(4.1f);
		Assert.Equal(1f, music.volume);
	}
}
