using UnityEngine;
using System.Collections;

public class MusicSelector : MonoBehaviour {

	/// <summary>
	/// Loads a .wav or .mp3 file and plays it as the music.
	/// </summary>
	public void OpenTrack (string path) {
		StartCoroutine (LoadTrack (path));
	}
	IEnumerator LoadTrack (string path) {
		WWW www = new WWW ("file://" + path);
		yield return www;
		AudioSource music = GameObject.Find ("Music").GetComponent<AudioSource> ();
		music.clip = www.GetAudioClip (false);
		music.Play ();
	}
}
