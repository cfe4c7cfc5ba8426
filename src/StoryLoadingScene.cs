/*
 * Frees memory and unused assets, then fades into StoryScene over 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryLoadingScene : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		System.GC.Collect();
        Resources.UnloadUnusedAssets();

		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StoryScene", 0.3f);
	}
}
