using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the background music and the sound effects by name (clips from Resources/Sound/Bgm and
/// Resources/Sound/Sfx), as far as the player's sound settings allow. Lives across scene loads.
/// </summary>
public class jAudioManager : MonoSingleton<jAudioManager>
{
	/// <summary>A sound effect of this name is muted while it is set.</summary>
	public string bannedName = string.Empty;

	AudioSource source_Bgm;
	Dictionary<string, AudioSource> source_Sfx = new Dictionary<string, AudioSource>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	AudioSource makeSource(string name_)
	{
		GameObject go = new GameObject(name_);
		go.transform.SetParent(transform);
		return go.AddComponent<AudioSource>();
	}

	public void playBgm(string name_)
	{
		if (!jUserDefine.isUsableSound_Bgm)
			return;

		if (source_Bgm == null)
			source_Bgm = makeSource("Bgm");

		CancelInvoke("stopBgmNow");

		// The same music keeps playing instead of starting over.
		if (source_Bgm.isPlaying && source_Bgm.clip != null && source_Bgm.clip.name == name_)
			return;

		source_Bgm.clip = Resources.Load<AudioClip>("Sound/Bgm/" + name_);
		source_Bgm.loop = true;
		source_Bgm.Play();
	}

	/// <summary>Stops the music after fadeTime seconds, or at once for 0.</summary>
	public void stopBgm(float fadeTime)
	{
		CancelInvoke("stopBgmNow");
		if (fadeTime <= 0f)
			stopBgmNow();
		else
			Invoke("stopBgmNow", fadeTime);
	}

	void stopBgmNow()
	{
		if (source_Bgm != null)
			source_Bgm.Stop();
	}

	public void playSfx(string name_)
	{
		if (!jUserDefine.isUsableSound_Sfx || name_ == bannedName)
			return;

		AudioSource source;
		if (!source_Sfx.TryGetValue(name_, out source) || source == null)
		{
			source = makeSource("Sfx_" + name_);
			source.clip = Resources.Load<AudioClip>("Sound/Sfx/" + name_);
			source_Sfx[name_] = source;
		}
		source.Play();
	}

	public void stopSfx(string name_)
	{
		AudioSource source;
		if (source_Sfx.TryGetValue(name_, out source) && source != null)
			source.Stop();
	}

	public bool isPlaying(string name_)
	{
		AudioSource source;
		return source_Sfx.TryGetValue(name_, out source) && source != null && source.isPlaying;
	}

	public void stopAll()
	{
		stopBgm(0f);
		foreach (AudioSource source in source_Sfx.Values)
		{
			if (source != null)
				source.Stop();
		}
	}
}
