using UnityEngine;

/// <summary>
/// Music and sound effects by clip name from Resources/Audio. One instance lives across scene
/// loads; the volumes are the ones SettingScene saves.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	private AudioSource bgmSource;
	private AudioSource seSource;

	void Awake()
	{
		if(this != SingletonMonoBehaviour<AudioManager>.Instance)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();

		// Read as SettingScene reads them: a key never saved gives 0, so both start muted.
		SetBGMVolume(PlayerPrefs.GetFloat(Singleton.cId + "_bgmVolumeFloat"));
		SetSEVolume(PlayerPrefs.GetFloat(Singleton.cId + "_seVolumeFloat"));
	}

	public void PlayBGM(string name)
	{
		// The same music asked for again keeps playing from where it is.
		if(bgmSource.isPlaying && bgmSource.clip.name == name)
		{
			return;
		}
		bgmSource.clip = Resources.Load<AudioClip>("Audio/" + name);
		bgmSource.Play();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	public void PlaySE(string name)
	{
		seSource.clip = Resources.Load<AudioClip>("Audio/" + name);
		seSource.Play();
	}

	public void StopSE()
	{
		seSource.Stop();
	}

	public void SetBGMVolume(float volume)
	{
		bgmSource.volume = volume;
	}

	public void SetSEVolume(float volume)
	{
		seSource.volume = volume;
	}
}
