/*
 * An empty MonoBehaviour base that MButton, MLabel and MSprite derive from.
 */
using UnityEngine;

public class MUIComponent : MonoBehaviour {
}
