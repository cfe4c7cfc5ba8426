using UnityEngine;

/// <summary>
/// Story page of the footer; its button opens the story index (StoryIndexScene).
/// </summary>
public class StorySubIndexScene : MonoBehaviour
{
	public void btnStoryIndexCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");

		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StoryIndexScene", 0.2f);
	}
}
