using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Scene changes with a fade: out over the interval, load, then in over the same interval. One
/// instance lives across scene loads.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	// Darkness of the fade: 0 clear, 1 black.
	public float fadeAlpha = 0;

	private string nextSceneString;
	private float intervalFloat;

	void Awake()
	{
		if(this != SingletonMonoBehaviour<FadeManager>.Instance)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
	}

	public void LoadLevel(string scene, float interval)
	{
		nextSceneString = scene;
		intervalFloat = interval;
		StartCoroutine("TransScene");
	}

	IEnumerator TransScene()
	{
		string scene = nextSceneString;
		float interval = intervalFloat;

		float time = 0;
		while(time <= interval)
		{
			fadeAlpha = time / interval;
			time += Time.deltaTime;
			yield return null;
		}

		SceneManager.LoadScene(scene);

		time = 0;
		while(time <= interval)
		{
			fadeAlpha = 1 - time / interval;
			time += Time.deltaTime;
			yield return null;
		}
		fadeAlpha = 0;
	}
}
