/*
 * Loads a scene asynchronously, by build index or by name, and writes the progress as a percentage
 * into the "Loading" text each frame until the load finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loader : MonoBehaviour {

	public void load (int level)
	{
		StartCoroutine (LoadLevelAsync (level));
	}

	public IEnumerator LoadLevelAsync(int level)
	{
		Text text = GameObject.Find ("Loading").GetComponent<Text> ();
		AsyncOperation async = Application.LoadLevelAsync (level);
		
		
		while (!async.isDone) {

			// Rounds progress to two decimals through a string, so 0.456 shows as 46.
			float prog = System.Convert.ToSingle(async.progress.ToString("0.00"));
			yield return new WaitForEndOfFrame ();
			text.text = "Loading... " + prog*100;
		}
		yield return async;
		
	}
	public IEnumerator LoadLevelAsync(string level)
	{
		Text text = GameObject.Find ("Loading").GetComponent<Text> ();
		AsyncOperation async = Application.LoadLevelAsync (level);
		
		
		while (!async.isDone) {
			
			float prog = System.Convert.ToSingle(async.progress.ToString("0.00"));
			yield return new WaitForEndOfFrame ();
			text.text = "Loading... " + prog*100;
		}
		yield return async;
		
	}
}
