// Stand-in for Unity UI, not Unity UI itself: the members the scripts call. A Button's onClick runs
// on a mouse click (Host.click), as a pointer click would.
namespace UnityEngine.UI {

	public class Text : MonoBehaviour {

		public string text;
	}

	public class Button : MonoBehaviour {

		public ButtonClickedEvent onClick;

		/// <summary>
		/// A value, so that a copied button keeps listeners of its own.
		/// </summary>
		public struct ButtonClickedEvent {

			System.Action calls;

			public void AddListener (System.Action call) => calls += call;

			public void Invoke () => calls?.Invoke ();
		}

		void OnMouseUpAsButton () {
			onClick.Invoke ();
		}
	}

	public class ScrollRect : MonoBehaviour {

		public float verticalNormalizedPosition;
	}
}
