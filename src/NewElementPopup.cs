/*
 * Popup showing an element sprite with a text label and a name label. init runs InitGui, which
 * puts the labels one sorting step above the background, then sizes and places the panel.
 */
using UnityEngine;

public class NewElementPopup : MPopup {

	public MUIComponent textLabel;
	public MSprite element;
	public MLabel elementName;


	public void init () {
		InitGui ();
	}
	protected override void InitGui () {
		base.InitGui ();
		back.GetComponent<Renderer>().sortingLayerName = "popup";
		textLabel.GetComponent<Renderer>().sortingLayerName = back.GetComponent<Renderer>().sortingLayerName;
		textLabel.GetComponent<Renderer>().sortingOrder = back.GetComponent<Renderer>().sortingOrder+1;
		elementName.GetComponent<Renderer>().sortingLayerName = "popup";
		elementName.GetComponent<Renderer>().sortingOrder = back.GetComponent<Renderer>().sortingOrder+1;
		element.GetComponent<Renderer>().sortingLayerName = "popup";

		MSprite sBack = back.GetComponent (typeof(MSprite)) as MSprite;
		sBack.scaleY = sBack.scaleX = 1f;
		// Scales the background to half of its fit on screen: a 10 by 6 view with a 4 by 4 sprite
		// gives min(2.5, 1.5) × 0.5 = 0.75.
		sBack.scaleX = sBack.scaleY = Mathf.Min(MApplication.instance.worldViewArea.width/sBack.width,MApplication.instance.worldViewArea.height/sBack.height)*0.5f;
		
		Vector3 pos = transform.position;
		pos.x = 0.2f;
		pos.y = 0.5f;
		transform.position = pos;

		
		sBack.alpha = 1;
	}
}
