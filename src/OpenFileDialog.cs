using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class OpenFileDialog : MonoBehaviour
{

	/// <summary>
	/// Set in Start. Items read it in their own Start, which runs after they are instantiated here.
	/// </summary>
	private static OpenFileDialog instance;
	public GameObject FilePrefab;
	public GameObject DirectoryPrefab;
	
	public GameObject Layout;
	public ScrollRect Scroll;
	public Button ButtonClose;
	public MusicSelector selector;
	
	private List<GameObject> activeObjs;
	
	private int height;
	
	private string CurrentDirectory = "/";
	
	void Start ()
	{
		instance = this;
		activeObjs = new List<GameObject> ();
		ButtonClose.onClick.AddListener (() => {
			gameObject.SetActive (false);
		});
		AddItemsOnLayout (CurrentDirectory);
	}
	
	public void DirectoryUp ()
	{
		// GetParent returns null at the root, so going up stops there.
		var dir = Directory.GetParent (CurrentDirectory);
		if (dir != null) {
			AddItemsOnLayout (dir.FullName);
			CurrentDirectory = dir.FullName;
		}
	}
	
	private void AddItemsOnLayout (string dir)
	{
		var items = new List<string> ();
		items.AddRange (Directory.GetDirectories (dir));
		items.AddRange (Directory.GetFiles (dir));
		// Destroys the previous listing once the new one is read, so a folder that can't be read
		// leaves it in place.
		Clear ();
		height = 0;

		foreach (string item in items) {
			if (Directory.Exists (item)) {
				var obj = Instantiate (DirectoryPrefab);
				// Splits on '/' only, taking the last segment as the shown name.
				var splitted = item.Split ('/');
				var name = splitted [splitted.Length - 1];

                    AddItem(name, item, obj);
                
			} else {
				var extension = Path.GetExtension (item).ToLower ();
				var name = Path.GetFileName (item);
				// Only extensions containing "wav" or "mp3", in any case, get an entry. Other files
				// are skipped.
				if (extension.Contains ("wav") || extension.Contains ("mp3")) {
					var obj = Instantiate (FilePrefab);
                        AddItem(name, item, obj);
				}
			}
		}

		// Each listed item adds 100 to the height, so 7 items give 700.
		Layout.GetComponent<RectTransform> ().sizeDelta = new Vector2 (700, height);
		// Scrolls back to the top after each refresh.
		Scroll.verticalNormalizedPosition = 1f;
	}
	
	private void AddItem (string name, string path, GameObject item)
	{
		item.GetComponent<OpenFileItem> ().Directory = path;
		item.GetComponent<OpenFileItem> ().SetText (name);
		item.transform.SetParent (Layout.transform);
		item.transform.localScale = new Vector3 (1, 1, 1);
		activeObjs.Add (item);
		height += 100;
	}
	
	public void Clear ()
	{
		foreach (GameObject obj in activeObjs) {
			Destroy (obj);
		}
		activeObjs.Clear ();
	}
	
	/// <summary>
	/// A folder is opened. Otherwise the track goes to the selector and the dialog closes.
	/// </summary>
	public void Open (string path)
	{
		if (Directory.Exists (path)) {
			AddItemsOnLayout (path);
			CurrentDirectory = path;
		} else {
			selector.OpenTrack (path);
			gameObject.SetActive (false);
		}
	}
	public static OpenFileDialog Instance {
		get {
			return instance;
		}
	}
}
