using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sound effects SoundController plays, looked up by clip name, each with its own volume.
/// </summary>
public class AudioContainer : MonoBehaviour {

	[System.Serializable]
	public class SFX {
		public AudioClip clip;
		public float volume = 1f;
	}

	public List<SFX> sfxList;

	// Returns null when no clip has that name.
	public AudioClip getSFX(string name){
		SFX sfx = find(name);
		return (sfx == null) ? null : sfx.clip;
	}

	public float getSFXvol(string name){
		SFX sfx = find(name);
		return (sfx == null) ? 0f : sfx.volume;
	}

	SFX find(string name){
		return sfxList.Find(s => s.clip != null && s.clip.name == name);
	}
}
