// Stand-in for the Google Analytics plug-in: a screen view is recorded, nothing is sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; DontDestroyOnLoad(gameObject); }

	public void LogScreen(string title) { Engine.Record("analytics screen: " + title); }
}
