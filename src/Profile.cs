using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs.
/// </summary>
public class Profile {

	/// <summary>
	/// The levels unlocked.
	/// </summary>
	public int levels {
		get { return PlayerPrefs.GetInt ("levels"); }
		set { PlayerPrefs.SetInt ("levels", value); }
	}
	/// <summary>
	/// Keeps the level's best result.
	/// </summary>
	public void setStars (int level, int stars) {
		PlayerPrefs.SetInt ("stars" + level, Mathf.Max (PlayerPrefs.GetInt ("stars" + level), stars));
	}
}
