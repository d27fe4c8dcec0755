using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	//-------THE SINGLETON---------//
	public static AudioManager instance;

	public List<AudioClip> Clips;

	AudioSource source;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		source = GetComponent<AudioSource>();
	}

	//canta o data clipul cu numele dat ("categorii", "particule", "snapshoot")
	public void PlayClip(string clipName)
	{
		source.PlayOneShot(Clips.Find(clip => clip.name == clipName));
	}

	public void ManageSoundVolume()
	{
		source.mute = !PlayerManager.isSoundOn;
	}
}
