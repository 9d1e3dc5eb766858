/*
 * One entry in the file list: OpenFileDialog.AddItem sets Directory to the full path and sets the
 * label, and a click passes that path to the dialog's Open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class OpenFileItem : MonoBehaviour
{
	public string Directory;
	public Text Name;
	
	private Button button;
	private OpenFileDialog dialog;

	void Start ()
	{
		button = GetComponent<Button> ();
		button.onClick.AddListener (OnClick);
		dialog = OpenFileDialog.Instance;
	}
	
	public void SetText (string name)
	{
		Name.text = name;
	}
	
	void OnClick ()
	{
		dialog.Open (Directory);
	}
}
