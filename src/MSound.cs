/*
 * Plays the AudioSource on the same object; with none, play throws.
 */
using UnityEngine;

public class MSound : MonoBehaviour {

	public void play () {
		GetComponent<AudioSource> ().Play ();
	}
}
