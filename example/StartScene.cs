/*
 * Builds the start scene: a UI Root holding a StartPanel whose managerObject is a Host template.
 * The template builds the tagged Manager object with an AudioSource, a SoundManager filled with
 * clips, and the recharge and data components.
 */
using System;
using UnityEngine;

static class StartScene
{
	public static void Create()
	{
		GameObject root = Build.Go("UI Root");
		root.tag = "UIRoot";
		Build.Child<StartPanel>(root, "StartPanel").managerObject = Host.Template(ManagerObject);
	}

	static GameObject ManagerObject()
	{
		GameObject go = Build.Go("Manager");
		go.tag = "Manager";
		Build.Add<Manager>(go);
		Build.Add<AudioSource>(go);
		SoundManager sound = Build.Add<SoundManager>(go);
		sound.allGdAudioClips = new AudioClip[] { Clip("Sound/GroundMusic"), Clip("Sound/MoveGroundMusic") };
		string[] names = Enum.GetNames(typeof(AUDIO_TYPE));
		sound.audioClips = new AudioClip[names.Length];
		// Clips follow AUDIO_TYPE's name order, loaded from Sound/<name>. Resources.Load returns
		// null for a missing asset, which leaves a null entry.
		for (int i = 0; i < names.Length; i++)
			sound.audioClips[i] = Clip("Sound/" + names[i]);
		Build.Add<RechargeInstanse>(go);
		Build.Add<DataEyeManager>(go);
		return go;
	}

	static AudioClip Clip(string path)
	{
		return Resources.Load(path, typeof(AudioClip)) as AudioClip;
	}
}
