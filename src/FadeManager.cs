using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Scene changes after a wait: the interval passes, then the scene loads. One instance lives
/// across scene loads.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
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
			time += Time.deltaTime;
			yield return null;
		}

		SceneManager.LoadScene(scene);
	}
}
