/*
 * Starts a 0.4-second fade into IndexScene as soon as this scene starts.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {

	void Start() {
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("IndexScene", 0.4f);
	}
}
