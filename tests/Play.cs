using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in Singleton's statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a user would, on a save folder of the test's own.</summary>
public static class Play
{
	static readonly FieldInfo[] statics = typeof(Singleton).GetFields(BindingFlags.Static | BindingFlags.Public);
	static readonly object[] initial = Array.ConvertAll(statics, f => f.GetValue(null));

	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "tapstory-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>A fresh start of the program on that save: statics as a new process has them.</summary>
	public static Host Start(string save = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", save ?? NewSave());
		for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, initial[i]);
		return new Host();
	}

	/// <summary>Prefs of a named player past the opening and the tutorial, on that story: set them before the first frame.</summary>
	public static void PastTutorial(int storyId, string name = "Taro")
	{
		PlayerPrefs.SetInt("1_opFlg", 1);
		PlayerPrefs.SetInt("1_howto_int", 3);
		PlayerPrefs.SetInt("1_story_id", storyId);
		PlayerPrefs.SetString("1_playerName", name);
	}

	public static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

	public static bool Shown(string path) { return Host.Find(path).activeInHierarchy; }
}
