/*
 * Shows text on a tk2dTextMesh by enabling its Renderer, then hides it again once Update has
 * counted frame time past the duration Show was given.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowLabel : MonoBehaviour {

	#region Private Variables

	private bool visible = false;
	private float time_vis;
    private float elapsed = 0;

	#endregion Private Variables

	#region MonoBehaviour Methods

	void Start () {
	
	}

	void Update () {
		if (visible) {
            elapsed += Time.deltaTime;
            if (elapsed > time_vis) {
                GetComponent<Renderer>().enabled = false;
                elapsed = 0;
                visible = false;
            }
		}
	}

	#endregion MonoBehaviour Methods

	#region Public Methods
	
	/// <summary>
	/// Calling this while the label is already visible replaces the text and restarts the count, so
	/// the new duration runs from now.
	/// </summary>
	public void Show(string text, float time){
        visible = true;
        elapsed = 0;
        time_vis = time;
		transform.GetComponent<tk2dTextMesh>().text = text;
        GetComponent<Renderer>().enabled = true;
	}

	#endregion Public Methods
}
