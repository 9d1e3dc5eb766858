/*
 * End-of-round popup. InitGui wires the menu, resume and replay buttons to press and release
 * sounds and scene loads. It also moves the panel to the popup layer at the world origin with a
 * half-transparent background, and showStar reveals stars one per second.
 */
using UnityEngine;

public class MFinish : MPopup {

	public tk2dTextMesh label;

	public MButton menuBtn;
	public MButton resumeBtn;
	public MButton replayBtn;
	
	public GameObject[] fillStars;
	public MyCfxScrip[] flashs;
	int indexStar;
	protected override void InitGui () {
		base.InitGui ();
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
			MApplication.instance.pause = false;
			Application.LoadLevel("Levels");
		};
		replayBtn.onDown = delegate(MButton a){
			getSound("DownSnd").play ();
		};
		replayBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play ();
			Application.LoadLevel("Game");
		};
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
	public void showStar (int count) {
		for (int i =0; i < count;i++){
			// Each Invoke calls the parameterless overload, so a count of 3 fills stars 0, 1 and 2
			// at 1, 2 and 3 seconds, each with its flash.
			Invoke("showStar",1+i);
		}
	}
	void showStar () {
		fillStars[indexStar].SetActive(true);
		flashs[indexStar].play();
		indexStar++;
	}
	void OnDestroy () {
		// Clears the global pause flag when the panel is destroyed.
		MApplication.instance.pause = false;
	}
}
