/*
 * Pause panel with menu, resume and replay buttons. init runs InitGui, which wires the buttons,
 * shows the localized pause title and moves the panel to the popup layer at the origin. InitGui
 * also sets the static shown flag, which stays set until the panel is destroyed.
 */
using UnityEngine;

public class MPause : MScene {

	public tk2dTextMesh label;
	
	public MButton menuBtn;
	public MButton resumeBtn;
	public MButton replayBtn;

	public static bool shown = false;
	public void init () {
		InitGui ();
	}
	protected override void InitGui () {
		base.InitGui ();
		shown = true;
		menuBtn.onDown = delegate(MButton a){
			getSound("DownSnd").play ();
		};
		menuBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play ();
			Application.LoadLevel("Menu");
		};
		resumeBtn.onDown = delegate(MButton a){
			getSound("DownSnd").play ();
		};
		resumeBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play ();
			(getButton("PauseBtn").GetComponent<Collider2D>()).enabled = true;
			MApplication.instance.pause = false;
			// Resume only hides the panel and undoes what Game.ShowPause set: the pause button
			// becomes clickable again and the pause flag is cleared.
			gameObject.active = false;
		};
		replayBtn.onDown = delegate(MButton a){
			getSound("DownSnd").play ();
		};
		replayBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play ();
			Application.LoadLevel("Game");
		};
		label.text = Localization.getText("pause");
		back.GetComponent<Renderer>().sortingLayerName = "popup";
		menuBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		resumeBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		replayBtn.GetComponent<Renderer>().sortingLayerName = "popup";

		MSprite sBack = back.GetComponent (typeof(MSprite)) as MSprite;
		sBack.scaleX = sBack.scaleY = 1f;
		Vector3 pos = transform.position;
		pos.x = 0f;
		pos.y = 0f;
		transform.position = pos;


		sBack.alpha = 0.5f;
	}
	void OnDestroy () {
		shown = false;
		MApplication.instance.pause = false;
	}
}
