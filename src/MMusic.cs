using UnityEngine;

/// <summary>
/// Marks the "Music" object, whose AudioSource plays the music.
/// </summary>
public class MMusic : MonoBehaviour {
}
