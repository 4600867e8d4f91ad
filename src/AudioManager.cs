using UnityEngine;

/// <summary>
/// Plays the menu's two button sounds through its AudioSource, reached through _Instance once it
/// wakes.
/// </summary>
public class AudioManager : MonoBehaviour {

	public static AudioManager _Instance;

	public AudioClip buttonClip;
	public AudioClip buttonClip1;

	private AudioSource _audio;

	void Awake(){
		_Instance = this;
		_audio = GetComponent<AudioSource> ();
	}

	public void buttonSound(){
		_audio.PlayOneShot (buttonClip);
	}

	public void buttonSound1(){
		_audio.PlayOneShot (buttonClip1);
	}
}
