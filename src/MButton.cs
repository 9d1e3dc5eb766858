/// <summary>
/// Raises onDown on mouse down and onClick on release over it; unset handlers are skipped.
/// </summary>
public class MButton : MUIComponent {

	public System.Action<MButton> onDown;
	public System.Action<MButton> onClick;

	void OnMouseDown () {
		if (onDown != null) {
			onDown (this);
		}
	}
	void OnMouseUpAsButton () {
		if (onClick != null) {
			onClick (this);
		}
	}
}
