using UnityEngine;

public class soundController : MonoBehaviour {

	private AudioSource audioSource;
	private AudioSource[] allAudioSources;
	void OnEnable () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSource = GetComponent<AudioSource> ();
			audioSource.Play ();
		}
	}
	
	void Update () {
	
	}
							
	public void SoundPause()
	{
		allAudioSources = FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in allAudioSources) {
			audioS.Stop ();
		}
		Debug.Log ("Audio Pause");
	}

	public void SoundResume()
	{
		audioSource.UnPause ();
		Debug.Log ("Audio Resume");
	}
}
