/*
 * Frees memory and unused assets, then fades into IndexScene over 0.3 seconds.
 */
using UnityEngine;

public class IndexLoadingScene : MonoBehaviour
{
	void Start ()
	{
		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("IndexScene", 0.3f);
	}
}
