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
	public void setStars (int level, int stars) {
		PlayerPrefs.SetInt ("stars" + level, stars);
	}
}
