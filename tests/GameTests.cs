/*
 * Plays the levels that Program builds and checks what the player would see, hear and keep. The
 * constructor registers the levels; each test loads a level, which destroys the last test's root
 * objects, then drives it with Host.run, Host.click and Host.key and reads fields, object states,
 * Host.played and PlayerPrefs. Host's scene, Time, PlayerPrefs and MApplication.instance are
 * static and live across tests, so Time.time keeps growing from test to test and saved values
 * carry over. That shared state is why parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each part of the game, played through the start's levels as a player would.
/// </summary>
public class GameTests {

	public GameTests () {
		// xUnit makes a new instance for each test, so the list is set before every one.
		Program.addLevels ();
	}

	static T load<T> (string level) {
		Host.load (level);
		// Cleared before the first frame, so sounds made while waking are dropped but those from
		// Start onward count.
		Host.played.Clear ();
		Host.run (Host.step);
		// The first active instance; First throws if the level has none.
		return Object.FindObjectsOfType (typeof (T)).Cast<T> ().First ();
	}

	/// <summary>
	/// Child 0 of a star slot is the Star sprite that Program.Game adds.
	/// </summary>
	static SpriteRenderer star (Game game, int i) => game.stars[i].transform.GetChild (0).GetComponent<SpriteRenderer> ();

	static void leave (string button, string level) {
		Game game = Object.FindObjectsOfType (typeof (Game)).Cast<Game> ().First ();
		if (button == "Escape") {
			Host.key (KeyCode.Escape);
		} else {
			Host.click (GameObject.Find (button));
		}
		// An Object tests false once destroyed, so this proves the old level was torn down; the
		// pause check proves that leaving restored Time.timeScale.
		Assert.False (game);
		Assert.Equal (level, Application.loadedLevelName);
		Assert.False (MApplication.instance.pause);
	}

	[Fact]
	public void PressingEveryMoveWinsTheLevel () {
		Game game = load<Game> ("Game");
		Assert.Equal ("3", game.startLbl.text);
		Assert.Equal ("4", game.buttons[3].transform.GetChild (0).GetComponent<tk2dTextMesh> ().text);
		// The last argument is a precision of 3 decimal places.
		Assert.Equal (1.5f, game.buttons[1].transform.position.x - game.buttons[0].transform.position.x, 3);
		Assert.False (game.buttons[0].GetComponent<Collider2D> ().enabled);
		Assert.StartsWith ("menu", GameObject.Find ("Music").GetComponent<AudioSource> ().clip.name);
		// 3.4 s is round(3.4 / 0.02) = 170 frames, enough for the countdown to reach "GO!".
		Host.run (3.4f);
		Assert.Equal ("GO!", game.startLbl.text);
		// Set to 2 before the win; the last assertion checks that winning left it at 2.
		PlayerPrefs.SetInt ("levels", 2);
		for (int i = 1; i <= 3; i++) {
			// The dancer's state runs 1 to 6 and the buttons are indexed from 0, so state 4 means
			// buttons[3].
			Host.click (game.buttons[game.dancer.GetInteger ("state") - 1]);
			Assert.Equal (i + "/3", game.scoreLbl.text);
			Host.run (7);
		}
		Assert.Equal ("You win!", game.finish.GetComponent<MFinish> ().label.text);
		Assert.Equal (new[] { "ReadySnd", "GoSnd", "WinSnd" }, Host.played);
		// The key uses level 0, the default of MApplication.instance.currentLevel.
		Assert.Equal (3, PlayerPrefs.GetInt ("stars0"));
		Assert.Equal (2, MApplication.instance.profile.levels);
	}

	[Fact]
	public void MissesCostStarsAndThreeLoseForGood () {
		Game game = load<Game> ("Game");
		Host.run (3.4f);
		int move = game.dancer.GetInteger ("state");
		// move % 6 always picks another button: state 6 gives index 0, and state 1 gives index 1,
		// which is move 2's button.
		Host.click (game.buttons[move % 6]);
		Host.run (3);
		Assert.False (star (game, 0).enabled);
		Assert.True (star (game, 1).enabled);
		Assert.Contains ("FailSnd", Host.played);
		Host.click (game.buttons[move - 1]);
		Assert.Equal ("0/3", game.scoreLbl.text);
		Host.run (20);
		Assert.Equal ("You lose", game.finish.GetComponent<MFinish> ().label.text);
		move = game.dancer.GetInteger ("state");
		// A further 60 s leaves the dancer's move unchanged, so play has stopped for good.
		Host.run (60);
		Assert.Equal (move, game.dancer.GetInteger ("state"));
		Assert.False (game.buttons[0].GetComponent<Collider2D> ().enabled);
		Assert.DoesNotContain (game.finish.GetComponent<MFinish> ().fillStars, s => s.active);
	}

	[Fact]
	public void NoMoveComesTwiceInARow () {
		Game game = load<Game> ("Game");
		// last starts at 0, which no move has, so the first comparison always passes; NotEqual
		// reads the old last before the assignment replaces it.
		for (int i = 0, last = 0; i < 40; i++) {
			game.SetDancerMove ();
			Assert.InRange (game.dancer.GetInteger ("state"), 1, 6);
			Assert.NotEqual (last, last = game.dancer.GetInteger ("state"));
		}
	}

	[Fact]
	public void PauseStopsTheClockUntilResumed () {
		Game game = load<Game> ("Game");
		Host.run (3.4f);
		Host.click (GameObject.Find ("PauseBtn"));
		Assert.Equal ("Pause", GameObject.Find ("PauseLabel").GetComponent<tk2dTextMesh> ().text);
		float time = Time.time;
		Host.run (60);
		// With timeScale 0, deltaTime is 0, so 3000 frames leave Time.time where it was.
		Assert.Equal (time, Time.time);
		Assert.True (star (game, 0).enabled);
		Host.key (KeyCode.Escape);
		Assert.False (game.pause.active);
		// PauseResume can only be found while active, so this second Escape must reopen the popup.
		Host.key (KeyCode.Escape);
		Host.click (GameObject.Find ("PauseResume"));
		Assert.False (game.pause.active);
		Host.run (1);
		Assert.True (Time.time > time);
		foreach (var (button, level) in new[] { ("PauseMenu", "Menu"), ("PauseReplay", "Game") }) {
			load<Game> ("Game");
			Host.key (KeyCode.Escape);
			leave (button, level);
		}
	}

	[Fact]
	public void ResultPopupFillsAStarASecondAndLeaves () {
		// Set to 3 first; the final check shows that two-star results never lower the saved best.
		PlayerPrefs.SetInt ("stars0", 3);
		foreach (var (button, level) in new[] { ("FinishMenu", "Menu"), ("FinishContinue", "Levels"), ("FinishReplay", "Game"), ("Escape", "Levels") }) {
			Game game = load<Game> ("Game");
			game.Complete (true, 2);
			MFinish finish = game.finish.GetComponent<MFinish> ();
			// 1.1 s is 55 frames, just past the first star's second.
			Host.run (1.1f);
			Assert.Equal (new[] { true, false, false }, finish.fillStars.Select (s => s.active));
			Host.run (2);
			Assert.Equal (new[] { true, true, false }, finish.fillStars.Select (s => s.active));
			// One flash plays for each filled star.
			Assert.Equal (2, Host.played.Count (s => s.StartsWith ("Flash")));
			leave (button, level);
		}
		Assert.Equal (3, PlayerPrefs.GetInt ("stars0"));
	}

	[Fact]
	public void LevelButtonsLoadTheirLevels () {
		// Calls the handlers directly instead of clicking their buttons.
		foreach (var (click, level) in new (Action<Game>, string)[] { (g => g.RetryClick (), "Game"), (g => g.MenuClick (), "Menu"), (g => g.NextClick (), "Levels") }) {
			Game game = load<Game> ("Game");
			click (game);
			Assert.False (game);
			Assert.Equal (level, Application.loadedLevelName);
		}
	}

	[Fact]
	public void SpaceSavesAScreenshot () {
		load<Game> ("Game");
		// The folder lies under the system temp path and outlives the run, so old screenshots are
		// deleted for Single to count only this one.
		foreach (string file in Directory.GetFiles (Application.persistentDataPath, "screen*.png")) {
			File.Delete (file);
		}
		Host.key (KeyCode.Space);
		Assert.Single (Directory.GetFiles (Application.persistentDataPath, "screen*.png"));
	}

	[Fact]
	public void LoaderShowsProgressThenLoads () {
		// Index 2 of the list from addLevels is Game.
		load<Loader> ("Levels").load (2);
		Host.run (3 * Host.step);
		Assert.Equal ("Loading... 25", GameObject.Find ("Loading").GetComponent<Text> ().text);
		Host.run (Host.step);
		Assert.Equal ("Game", Application.loadedLevelName);
	}

	[Fact]
	public void DialogListsFoldersAndTracksAndPlaysOne () {
		// A folder whose name has a dot, two tracks, a .txt file and a file with no extension;
		// only the folder and the two tracks are expected in the listing.
		string dir = Directory.CreateTempSubdirectory ().FullName;
		Directory.CreateDirectory (Path.Combine (dir, "album.1"));
		foreach (string file in new[] { "a.wav", "b.mp3", "c.txt", "notes" }) {
			File.WriteAllText (Path.Combine (dir, file), "");
		}
		OpenFileDialog dialog = load<OpenFileDialog> ("Menu");
		// Sorted, so the order of the listing does not matter; inactive prefabs are never counted.
		Func<string[]> items = () => Object.FindObjectsOfType (typeof (OpenFileItem)).Cast<OpenFileItem> ().Select (i => i.Name.text).Order ().ToArray ();
		Action<string> click = text => Host.click (Object.FindObjectsOfType (typeof (OpenFileItem)).Cast<OpenFileItem> ().First (i => i.Name.text == text).gameObject);
		Assert.Contains ("tmp", items ());
		dialog.Open (dir);
		Host.run (Host.step);
		Assert.Equal (new[] { "a.wav", "album.1", "b.mp3" }, items ());
		click ("album.1");
		Host.run (Host.step);
		// The new folder is empty, so nothing is listed.
		Assert.Empty (items ());
		dialog.DirectoryUp ();
		Host.run (Host.step);
		click ("a.wav");
		Host.run (Host.step);
		// The Music object's name followed by the clip's name, taken from a.wav.
		Assert.Equal (new[] { "Music a" }, Host.played);
		Assert.False (dialog.gameObject.active);
		dialog = load<OpenFileDialog> ("Menu");
		for (int i = 0; i < 9; i++) {
			dialog.DirectoryUp ();
		}
		Assert.Contains ("tmp", items ());
		Host.click (dialog.ButtonClose.gameObject);
		Assert.False (dialog.gameObject.active);
	}

	[Fact]
	public void LabelHidesOnceItsTimeIsUp () {
		ShowLabel label = load<ShowLabel> ("Menu");
		label.Show ("hello", 1);
		Assert.Equal ("hello", label.GetComponent<tk2dTextMesh> ().text);
		// 45 frames stay short of the second; the next 10 frames pass it.
		Host.run (0.9f);
		Assert.True (label.GetComponent<Renderer> ().enabled);
		Host.run (0.2f);
		Assert.False (label.GetComponent<Renderer> ().enabled);
	}

	[Fact]
	public void CameraSizeFitsTheScreenFormat () {
		// Each tuple is a screen aspect, the camera size expected for it and Button1's expected y
		// scale; at 16:9 the size stays 5.4 and the scale 1.
		foreach (var (aspect, size, scaleY) in new[] { (16f / 9, 5.4f, 1f), (1.6f, 6f, 10f / 9), (1.5f, 1.2f, 2f / 9), (4f / 3, 1.8f, 3f / 9) }) {
			// Host.load rather than load, so that the aspect is set before the first frame runs
			// Start.
			Host.load ("Game");
			Camera.main.aspect = aspect;
			Host.run (Host.step);
			Assert.Equal (size, Camera.main.orthographicSize, 3);
			Assert.Equal (scaleY, GameObject.Find ("Button1").transform.localScale.y, 3);
		}
	}

	[Fact]
	public void NewElementPopupFitsHalfTheViewOnThePopupLayer () {
		NewElementPopup popup = load<NewElementPopup> ("Menu");
		popup.init ();
		Renderer back = popup.back.GetComponent<Renderer> ();
		Assert.Equal ("popup", back.sortingLayerName);
		Assert.Equal (back.sortingOrder + 1, popup.textLabel.GetComponent<Renderer> ().sortingOrder);
		Assert.Equal (5.4f, popup.back.transform.localScale.x, 3);
	}

	[Fact]
	public void EffectsPlayWithTheirChildrenOnThePopupLayer () {
		Game game = load<Game> ("Game");
		// Activated by hand, which wakes the popup and its flashes without playing a level
		// through.
		game.finish.SetActive (true);
		Host.run (Host.step);
		MyCfxScrip flash = game.finish.GetComponent<MFinish> ().flashs[0];
		Assert.Equal ("popup", flash.transform.GetChild (0).GetComponent<Renderer> ().sortingLayerName);
		Host.played.Clear ();
		flash.play ();
		// Playing a flash also plays its Spark child, right after it.
		Assert.Equal (new[] { "Flash1", "Spark" }, Host.played);
	}
}
