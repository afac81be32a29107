using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	public static string PrefsFolder;

	/// <summary>
	/// A new game from the starting state: no live objects, empty saved prefs, no singletons.
	/// </summary>
	public static void Fresh()
	{
		Launch(Path.Combine(Path.GetTempPath(), "bubble-prefs-" + Guid.NewGuid().ToString("N")));
	}

	/// <summary>
	/// Like relaunching the app: the prefs are read back from their file, everything else is new.
	/// </summary>
	public static void Relaunch()
	{
		Launch(PrefsFolder);
	}

	private static void Launch(string prefsFolder)
	{
		Host.Reset();
		PrefsFolder = prefsFolder;
		Host.SetPrefsFolder(prefsFolder);
		foreach (Type type in typeof(UserInstanse).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.FieldType == type && !field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, null);
				}
			}
		}
		UserInstanse.isPopBigGiftDlg = false;
		UserInstanse.isPopBarrGiftDlg = false;
		ExampleGame.Register();
	}
}
