using UnityEngine;

public class MApplication {

	public static readonly MApplication instance = new MApplication ();

	public Profile profile = new Profile ();
	public int currentLevel;

	/// <summary>
	/// The area the main camera shows, in world units, centred on it.
	/// </summary>
	public Rect worldViewArea {
		get {
			Camera cam = Camera.main;
			float height = cam.orthographicSize * 2f;
			float width = height * cam.aspect;
			return new Rect (cam.transform.position.x - width / 2f, cam.transform.position.y - height / 2f, width, height);
		}
	}
	/// <summary>
	/// Stops game time while true. Time.timeScale outlives a level, so the popups clear it when destroyed.
	/// </summary>
	public bool pause {
		get { return Time.timeScale == 0f; }
		set { Time.timeScale = value ? 0f : 1f; }
	}
}
