/*
 * Plays one-shot sounds from Resources/Sounds on one shared AudioSource, unless the mute flag
 * stored in local storage is set.
 */
using UnityEngine;

//音频管理器
public class AudioManager : Singleton<AudioManager> {
	const string STOREGE_MUTE = "mute";
	AudioSource _source;

	public object Init() {
		// Play needs this source, so Init must run before any sound.
		_source = new GameObject("AudioManager").AddComponent<AudioSource>();
		return null;
	}

	public bool IsMute {
		// Stored as 1 for muted and 0 otherwise, so the setting lasts across restarts.
		get { return StorageUtil.GetInt(STOREGE_MUTE) == 1; }
		set { StorageUtil.SetInt(STOREGE_MUTE, value ? 1 : 0); }
	}

	public void Play(string name) {
		if (!IsMute)
			_source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
	}
}
