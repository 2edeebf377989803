/*
 * Plays the attached AudioSource on enable when the saved Sound setting is 1. Callers can pause
 * every AudioSource in the scene, or resume only the attached one.
 */
using UnityEngine;

public class soundController : MonoBehaviour {

	private AudioSource audioSource;
	private AudioSource[] allAudioSources;
	void OnEnable () {
		audioSource = GetComponent<AudioSource> ();
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSource.Play ();
		}
	}
	
	void Update () {
	
	}
							
	public void SoundPause()
	{
		// Pauses every active source, music included, but SoundResume unpauses only this object's
		// source.
		allAudioSources = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in allAudioSources) {
			audioS.Pause ();
		}
		Debug.Log ("Audio Pause");
	}

	public void SoundResume()
	{
		audioSource.UnPause ();
		Debug.Log ("Audio Resume");
	}
}
