/*
 * Builds each level in code, then drives it from a text loop over the stub engine's Host. Main
 * registers the builders with Host, loads the level named by the first argument, runs one frame so
 * that Start methods have run, and prints. Each later input line is one command; any exception it
 * raises is printed and the loop goes on. The builders create objects through obj, add, sprite,
 * label and button, and Host.load calls them with waking held back, so every field is set before
 * any Awake reads it. find, text and show only see active objects, so inactive prefabs and popups
 * stay out of reach until something activates them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the levels as their scenes would, then plays them on commands read from
/// standard input, printing the screen as text after each.
/// </summary>
public static class Program {

	public static void addLevels () {
		// The order is the build order: LoadLevelAsync(int) indexes this list, so Menu is 0,
		// Levels 1 and Game 2.
		Host.levels = new List<(string, Action)> { ("Menu", Menu), ("Levels", Levels), ("Game", Game) };
	}

	public static void Main (string[] args) {
		addLevels ();
		Host.load (args.Length > 0 ? args[0] : "Game");
		Host.run (Host.step);
		show ();
		// Ends at end of input or on a line that is exactly "quit".
		for (string line; (line = Console.ReadLine ()) != null && line != "quit";) {
			// Repeated spaces give no empty words, but a blank line gives an empty array, so a[0]
			// throws and the catch below prints it.
			string[] a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (a[0]) {
				// "wait 1.5" runs round(1.5 / 0.02) = 75 frames; the invariant culture makes the
				// dot the decimal separator on every locale.
				case "wait": Host.run (float.Parse (a[1], CultureInfo.InvariantCulture)); break;
				case "click": Host.click (find (a[1])); break;
				case "key": Host.key (Enum.Parse<KeyCode> (a[1])); break;
				// Every word after the method name becomes one argument, in order.
				case "call": call (find (a[1]), a[2], a.Skip (3).ToArray ()); break;
				default: throw new ArgumentException ("commands: wait S, click NAME, key NAME, call NAME METHOD [ARG...], quit");
				}
			} catch (Exception e) {
				// Whatever the command changed before it threw stays changed; only the message is
				// shown.
				Console.WriteLine ("! " + e.Message);
			}
			show ();
		}
	}

	/// <summary>
	/// A public method of one of the object's scripts, its arguments converted as a UI event's are.
	/// </summary>
	static void call (GameObject g, string method, string[] args) {
		// First throws when no active script on the object has the method, and GetMethod throws
		// when the name is overloaded.
		MonoBehaviour script = Object.FindObjectsOfType (typeof (MonoBehaviour)).Cast<MonoBehaviour> ().First (s => s.gameObject == g && s.GetType ().GetMethod (method) != null);
		MethodInfo m = script.GetType ().GetMethod (method);
		// Words convert through Convert.ChangeType, so only IConvertible parameter types such as
		// int, float and string work, and fewer words than parameters throws. DoNotWrapExceptions
		// lets the method's own exception reach the loop's message instead of a
		// TargetInvocationException.
		m.Invoke (script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Select ((p, i) => Convert.ChangeType (args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray (), null);
	}

	/// <summary>
	/// The active object of that name, or showing that text.
	/// </summary>
	static GameObject find (string name) {
		// The first match in scene order wins, and a shown text counts as much as a name.
		return Object.FindObjectsOfType (typeof (GameObject)).Cast<GameObject> ().FirstOrDefault (g => g.name == name || text (g) == name) ?? throw new ArgumentException ("nothing shown is called " + name);
	}

	/// <summary>
	/// A tk2dTextMesh's text is preferred over a UI Text's; null when the object has neither.
	/// </summary>
	static string text (GameObject g) => g.GetComponent<tk2dTextMesh> ()?.text ?? g.GetComponent<Text> ()?.text;

	static void show () {
		// An object counts as shown when its Renderer is enabled or, if it has no Renderer, when
		// it has a UI Text; labels print their text in quotes, other sprites their sprite's name
		// in brackets.
		IEnumerable<string> shown = Object.FindObjectsOfType (typeof (GameObject)).Cast<GameObject> ()
			.Where (g => g.GetComponent<Renderer> () ? g.GetComponent<Renderer> ().enabled : g.GetComponent<Text> ())
			.Select (g => g.name + (text (g) != null ? " \"" + text (g) + "\"" : g.GetComponent<SpriteRenderer> ()?.sprite?.name is string s ? " [" + s + "]" : ""));
		Console.WriteLine ("== {0} at {1:0.00} s, camera size {2}", Application.loadedLevelName, Time.time, Camera.main.orthographicSize);
		// Identical entries merge, so three objects that print the same appear once as "Name x3".
		Console.WriteLine (string.Join (", ", shown.GroupBy (s => s).Select (s => s.Count () > 1 ? s.Key + " x" + s.Count () : s.Key)));
		if (Host.played.Count > 0) {
			Console.WriteLine ("played: " + string.Join (", ", Host.played));
			// Cleared after printing, so each printout lists only what played since the one
			// before.
			Host.played.Clear ();
		}
	}

	static GameObject obj (string name, Transform parent = null, bool active = true) {
		GameObject g = new GameObject (name);
		// A null parent leaves it a root, and roots are what Host.load destroys and wakes.
		g.transform.SetParent (parent);
		g.SetActive (active);
		return g;
	}

	static T add<T> (string name, Transform parent = null, bool active = true) where T : Component, new () {
		return obj (name, parent, active).AddComponent<T> ();
	}

	static MSprite sprite (string name, Transform parent = null, bool active = true) {
		SpriteRenderer r = add<SpriteRenderer> (name, parent, active);
		// Each sprite gets its own one-unit Sprite, so MSprite.width and height, which
		// MScene.InitGui divides by, have something to read.
		r.sprite = new Sprite ();
		return r.gameObject.AddComponent<MSprite> ();
	}

	static tk2dTextMesh label (string name, Transform parent = null) {
		// The Renderer is what show and the label scripts switch on and off; the text mesh only
		// holds the words.
		return add<Renderer> (name, parent).gameObject.AddComponent<tk2dTextMesh> ();
	}

	static MButton button (string name, Transform parent = null) {
		MSprite s = sprite (name, parent);
		// With a collider present, Host.click ignores the button while the collider is disabled.
		s.gameObject.AddComponent<Collider2D> ();
		return s.gameObject.AddComponent<MButton> ();
	}

	static void camera (bool format) {
		Camera c = add<Camera> ("Camera");
		c.orthographicSize = 5.4f;
		if (format) {
			// Levels calls this with false, so only Menu and Game have a TransformFormat on the
			// camera.
			c.gameObject.AddComponent<TransformFormat> ();
		}
	}

	static MusicSelector music () {
		GameObject g = obj ("Music");
		g.AddComponent<MMusic> ();
		g.AddComponent<AudioSource> ();
		return g.AddComponent<MusicSelector> ();
	}

	static void Menu () {
		camera (true);
		MusicSelector selector = music ();
		OpenFileDialog dialog = add<OpenFileDialog> ("Dialog");
		dialog.Layout = add<RectTransform> ("Layout", dialog.transform).gameObject;
		dialog.Scroll = add<ScrollRect> ("Scroll", dialog.transform);
		dialog.ButtonClose = add<Button> ("Close", dialog.transform);
		dialog.ButtonClose.gameObject.AddComponent<Text> ().text = "Close";
		dialog.selector = selector;
		dialog.FilePrefab = item ("File", dialog.transform);
		dialog.DirectoryPrefab = item ("Folder", dialog.transform);
		// The label's Renderer starts disabled, so show leaves it out until something enables it.
		label ("Label").gameObject.AddComponent<ShowLabel> ().GetComponent<Renderer> ().enabled = false;
		NewElementPopup popup = add<NewElementPopup> ("Popup");
		popup.back = sprite ("PopupBack", popup.transform).gameObject;
		popup.textLabel = label ("PopupText", popup.transform).gameObject.AddComponent<MLabel> ();
		popup.element = sprite ("Element", popup.transform);
		popup.elementName = label ("ElementName", popup.transform).gameObject.AddComponent<MLabel> ();
	}

	/// <summary>
	/// A prefab of the dialog's listing: inactive, a button showing its Text.
	/// </summary>
	static GameObject item (string name, Transform parent) {
		// Inactive, so listings skip it; Instantiate's copies come out active and are the ones
		// shown.
		OpenFileItem item = add<OpenFileItem> (name, parent, false);
		item.gameObject.AddComponent<Button> ();
		item.Name = item.gameObject.AddComponent<Text> ();
		return item.gameObject;
	}

	static void Levels () {
		camera (false);
		add<Text> ("Loading");
		add<Loader> ("Loader");
	}

	static void Game () {
		camera (true);
		music ();
		Game game = add<Game> ("Game");
		game.back = sprite ("Back").gameObject;
		game.character = figure ("Character");
		game.dancer = figure ("Dancer");
		game.buttons = new List<GameObject> ();
		// Each button's label is its first child, which the tests read for the button's number.
		for (int i = 1; i <= 6; i++) {
			MButton b = button ("Button" + i);
			label ("Label" + i, b.transform);
			game.buttons.Add (b.gameObject);
		}
		// Not added to game.buttons; it is reached by name.
		button ("PauseBtn");
		// Found by name through MScene.getSound, which uses GameObject.Find, so these must stay
		// active roots with these names.
		foreach (string name in new[] { "FailSnd", "ReadySnd", "GoSnd", "WinSnd", "DownSnd", "UpSnd" }) {
			add<AudioSource> (name).gameObject.AddComponent<MSound> ();
		}
		game.startLbl = label ("StartLbl");
		game.scoreLbl = label ("ScoreLbl");
		game.moveNumberLbl = label ("MoveNumberLbl");
		game.stars = new GameObject[3];
		game.bolt = sprite ("Bolt", null, false).gameObject;
		// Resources.Load gives null when no matching file exists, and the cast keeps that null.
		game.heads = new[] { Resources.Load ("HTD/head") as Sprite };
		game.tales = new[] { Resources.Load ("HTD/tail") as Sprite };
		game.maxLvlMoves = 3;
		// The second argument names the middle button, so Pause gets PauseResume and Finish gets
		// FinishContinue.
		game.pause = popup<MPause> ("Pause", "Resume").gameObject;
		MFinish finish = popup<MFinish> ("Finish", "Continue");
		finish.fillStars = new GameObject[3];
		finish.flashs = new MyCfxScrip[3];
		for (int i = 0; i < 3; i++) {
			game.stars[i] = obj ("StarSlot" + (i + 1));
			sprite ("Star", game.stars[i].transform);
			finish.fillStars[i] = sprite ("FillStar", finish.transform, false).gameObject;
			finish.flashs[i] = particles ("Flash" + (i + 1), finish.transform).AddComponent<MyCfxScrip> ();
			// The spark is a child of the flash, and the tests expect it to play right after its
			// flash.
			particles ("Spark", finish.flashs[i].transform);
		}
		game.finish = finish.gameObject;
	}

	/// <summary>
	/// A figure with the rig that Game.SetCharacter dresses: a body (child 0) with a head and a tail
	/// (its children 0 and 1), each with its sprite as child 2; the head's sprite has the glasses.
	/// </summary>
	static Animator figure (string name) {
		Animator a = add<Animator> (name);
		Transform body = obj ("Body", a.transform).transform;
		foreach (string part in new[] { "Head", "Tail" }) {
			Transform p = obj (part, body).transform;
			obj (part + "Bone", p);
			obj (part + "Shadow", p);
			// Named after the figure, for example CharacterHead, so the two figures' sprites print
			// apart.
			MSprite s = sprite (name + part, p);
			if (part == "Head") {
				sprite ("Glasses", s.transform);
			}
		}
		return a;
	}

	/// <summary>
	/// A popup with its back, label and three buttons, inactive, the fields set as the scene would.
	/// </summary>
	static T popup<T> (string name, string resume) where T : MScene, new () {
		T popup = add<T> (name, null, false);
		// dynamic because label, menuBtn, resumeBtn and replayBtn belong to each popup type, not
		// to MScene; a type without one of them fails here at run time.
		dynamic fields = popup;
		popup.back = sprite (name + "Back", popup.transform).gameObject;
		fields.label = label (name + "Label", popup.transform);
		fields.menuBtn = button (name + "Menu", popup.transform);
		fields.resumeBtn = button (name + resume, popup.transform);
		fields.replayBtn = button (name + "Replay", popup.transform);
		return popup;
	}

	static GameObject particles (string name, Transform parent) {
		GameObject g = add<ParticleSystem> (name, parent).gameObject;
		// The Renderer carries the sorting layer that the tests read on a flash's child.
		g.AddComponent<Renderer> ();
		return g;
	}
}
