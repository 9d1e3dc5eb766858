using UnityEngine;

public class MScene : MonoBehaviour {

	/// <summary>
	/// The backdrop sprite, stretched over the camera's view.
	/// </summary>
	public GameObject back;

	void Awake () {
		InitGui ();
	}
	protected virtual void InitGui () {
		MSprite sBack = back.GetComponent<MSprite> ();
		sBack.scaleX = MApplication.instance.worldViewArea.width / sBack.width;
		sBack.scaleY = MApplication.instance.worldViewArea.height / sBack.height;
	}
	protected MButton getButton (string name) {
		return GameObject.Find (name).GetComponent<MButton> ();
	}
	protected MSound getSound (string name) {
		return GameObject.Find (name).GetComponent<MSound> ();
	}
	/// <summary>
	/// Calls OnBackClick when the back key (Escape, the phone's back button) goes down.
	/// </summary>
	protected void OnUpdate () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBackClick ();
		}
	}
	protected virtual void OnBackClick () {
	}
}
