// Stand-in for 2D Toolkit's text mesh, not 2D Toolkit itself: it holds the text; a Renderer beside it shows it.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {

	public string text;
}
