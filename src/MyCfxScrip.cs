/*
 * Particle effect used for the finish stars. Start puts its own renderer and those of its direct
 * children on the popup sorting layer, and play starts its own particle system and each direct
 * child's.
 */
using UnityEngine;

public class MyCfxScrip : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GetComponent<Renderer>().sortingLayerID = 6;
		GetComponent<Renderer>().sortingOrder = 6;
		// The layer name is set last, so it decides the layer over the ID assigned above.
		GetComponent<Renderer>().sortingLayerName = "popup";
		for(int i=0;i<transform.GetChildCount();i++){
			if(transform.GetChild(i).GetComponent<Renderer>()!=null){
				transform.GetChild(i).GetComponent<Renderer>().sortingLayerID = 6;
				transform.GetChild(i).GetComponent<Renderer>().sortingOrder = 6;
				transform.GetChild(i).GetComponent<Renderer>().sortingLayerName = "popup";
			}
		}


	}
	public void play() {
		if(GetComponent<ParticleSystem>()!=null){
			GetComponent<ParticleSystem>().Play();
		}
		for(int i=0;i<transform.GetChildCount();i++){
			if(transform.GetChild(i).GetComponent<ParticleSystem>()!=null){
				transform.GetChild(i).GetComponent<ParticleSystem>().Play();
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
