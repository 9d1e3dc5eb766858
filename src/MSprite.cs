using UnityEngine;

public class MSprite : MUIComponent {

	/// <summary>
	/// The Resources path of the sprite shown; empty shows none.
	/// </summary>
	public string src {
		set {
			GetComponent<SpriteRenderer> ().sprite = value == string.Empty ? null : Resources.Load (value) as Sprite;
		}
	}
	public float scaleX {
		set {
			Vector3 scale = transform.localScale;
			scale.x = value;
			transform.localScale = scale;
		}
	}
	public float scaleY {
		set {
			Vector3 scale = transform.localScale;
			scale.y = value;
			transform.localScale = scale;
		}
	}
	public float alpha {
		set {
			SpriteRenderer sr = GetComponent<SpriteRenderer> ();
			Color color = sr.color;
			color.a = value;
			sr.color = color;
		}
	}
	/// <summary>
	/// The sprite's width at scale 1, in world units.
	/// </summary>
	public float width {
		get { return GetComponent<SpriteRenderer> ().sprite.bounds.size.x; }
	}
	public float height {
		get { return GetComponent<SpriteRenderer> ().sprite.bounds.size.y; }
	}
}
