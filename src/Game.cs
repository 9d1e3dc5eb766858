/*
 * Runs one round of a dance-matching game. After a 3-2-1 countdown, the dancer shows a random move
 * every 7 seconds, and the player has 3 seconds to press the matching numbered button. Start lays
 * out and wires the buttons, then starts StartTimer, which begins the repeating SetDancerMove.
 * Each move sets timerIsOn; CheckMove clears it on a match, and TimeIsOut clears it on a miss at
 * the cost of a life. Complete ends the round, as a win once points reaches maxLvlMoves or as a
 * loss when no lives remain.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Game : MScene
{

	public GameObject pause;
	public GameObject finish;
	public Animator character;
	public Animator dancer;
	public List<GameObject> buttons;
	
	public GameObject[] stars;

	public int maxLvlMoves;

	/// <summary>
	/// Lives, which also give the star count on a win; each missed move takes one and hides a star.
	/// </summary>
	private int livesLeft = 3;
	public int points;
	public tk2dTextMesh startLbl;
	public tk2dTextMesh scoreLbl;
	public tk2dTextMesh moveNumberLbl;
	/// <summary>
	/// True only while a dancer move is waiting for an answer, so a move can score a point or cost
	/// a life at most once.
	/// </summary>
	bool timerIsOn;
	MButton moveBtn;

	MSound failSnd, readySnd, goSnd , winSnd;


	public Object bolt;
	public Sprite[] heads;
	public Sprite[] tales;
	protected override void InitGui ()
	{
		base.InitGui ();
	}

	void Start ()
	{
		HidePause ();
		getButton ("PauseBtn").onClick = delegate(MButton a) {
			ShowPause ();
		};

		failSnd = getSound ("FailSnd");
		readySnd = getSound ("ReadySnd");
		goSnd = getSound ("GoSnd");
		winSnd = getSound ("WinSnd");

		character.transform.position = new Vector3 (0, 0.2f, 0);
		character.transform.localScale *= back.transform.localScale.y;
		dancer.transform.position = new Vector3 (-MApplication.instance.worldViewArea.width/2.7f, back.GetComponent<Renderer>().bounds.size.y / 3, 0);
		
		SetMusic ();
		SetCharacter();

		// Centers the button row around x = 0 with a spacing of 1.5 button widths: with 6 buttons
		// and a step of 1, xPos is -3 + 0.5 = -2.5, giving x from -2.5 to 2.5.
		float xStep = buttons[0].GetComponent<Renderer>().bounds.size.x*1.5f;
		float xPos = -xStep * buttons.Count / 2+xStep/2;
		float yPos = MApplication.instance.worldViewArea.yMin + buttons[0].GetComponent<Renderer>().bounds.size.y;
		for (int i = 0; i < buttons.Count; i++) {
				
			buttons[i].transform.GetChild(0).GetComponent<tk2dTextMesh>().text = (i + 1).ToString();
			buttons[i].transform.position = new Vector3 (xPos + xStep*i, yPos, 0);

		}
		// Button i sets the character state to i + 1, matching the 1 to 6 range that SetDancerMove
		// draws from; only the first six buttons are wired.
		buttons[0].GetComponent<MButton>().onClick = delegate(MButton a) {
			character.SetInteger("state", 1);
			CheckMove();
		};
		buttons[1].GetComponent<MButton>().onClick = delegate(MButton a) {
			character.SetInteger("state", 2);
			CheckMove();
		};
		buttons[2].GetComponent<MButton>().onClick = delegate(MButton a) {
			character.SetInteger("state", 3);
			CheckMove();
		};
		buttons[3].GetComponent<MButton>().onClick = delegate(MButton a) {
			character.SetInteger("state", 4);
			CheckMove();
		};
		buttons[4].GetComponent<MButton>().onClick = delegate(MButton a) {
				character.SetInteger("state", 5);
				CheckMove();
		};
		buttons[5].GetComponent<MButton>().onClick = delegate(MButton a) {
				character.SetInteger("state", 6);
				CheckMove();
		};
		DisableColliders (false);
		StartCoroutine (StartTimer());
		readySnd.play ();


		scoreLbl.text = points.ToString () + "/" + maxLvlMoves.ToString ();

	}

	void CheckMove ()
	{
		if (timerIsOn)
		{
			// A wrong button changes only the character's pose, so the player can keep trying
			// until TimeIsOut fires for this move.
			if(character.GetInteger("state") == dancer.GetInteger("state")) {
				// Disabling the buttons and clearing timerIsOn makes later presses and the pending
				// TimeIsOut do nothing for this move.
				DisableColliders (false);
				timerIsOn = false;
				points++;
				scoreLbl.text = points.ToString () + "/" + maxLvlMoves.ToString ();
			}


		}



	}

	void SetCharacter ()
	{
		// headNum is fixed at 0, so both figures get the first head and tail sprites and the
		// sunglasses branch runs.
		int headNum = 0;

		character.transform.GetChild (0).GetChild (0).GetChild (2).GetComponent<MSprite> ().src = "HTD/"+heads [headNum].name; 
		dancer.transform.GetChild (0).GetChild (0).GetChild (2).GetComponent<MSprite> ().src = "HTD/"+heads [headNum].name; 

		character.transform.GetChild (0).GetChild (1).GetChild (2).GetComponent<MSprite> ().src = "HTD/"+tales [headNum].name; 
		dancer.transform.GetChild (0).GetChild (1).GetChild (2).GetComponent<MSprite> ().src = "HTD/"+tales [headNum].name; 

		if (headNum == 0) {
			character.transform.GetChild (0).GetChild (0).GetChild (2).GetChild (0).GetComponent<MSprite> ().src = "HTD/sunglasses"; 
			dancer.transform.GetChild (0).GetChild (0).GetChild (2).GetChild (0).GetComponent<MSprite> ().src = "HTD/sunglasses"; 
		} else {
			character.transform.GetChild (0).GetChild (0).GetChild (2).GetChild (0).GetComponent<MSprite> ().src = string.Empty; 
			dancer.transform.GetChild (0).GetChild (0).GetChild (2).GetChild (0).GetComponent<MSprite> ().src = string.Empty; 
		}


		
	}
	void DisableColliders (bool value)
	{
		foreach (GameObject button in buttons) {
			button.GetComponent<Collider2D> ().enabled = value;
		}
	}

	void SetMusic ()
	{
		// Picks one of four tracks, sounds/menu0 to sounds/menu3, for the Music object if the
		// scene has one.
		int musicNumber = Random.Range(0,4);
		if (GameObject.Find ("Music") != null) {
			GameObject.Find("Music").GetComponent<MMusic>().GetComponent<AudioSource>().clip =  Resources.Load("sounds/menu"+musicNumber.ToString()) as AudioClip;
		}
	}

	IEnumerator StartTimer ()
	{
		// Passes with i = 4, 3 and 2 show "3", "2" and "1" one second apart. At i = 1 it shows GO,
		// enables the buttons, schedules SetDancerMove at 0.3 seconds and every 7 seconds after,
		// then exits.
		int i = 4;
		while (i>0)
		{
			if(i==1)
			{
				startLbl.text =  "GO!";
				startLbl.transform.DOScaleFrom(new Vector3(2f,2f,2f),0.3f);
				DisableColliders (true);
				goSnd.play ();
				InvokeRepeating("SetDancerMove",0.3f,7f);
				break;

			}
			startLbl.text = (i-1).ToString();
			startLbl.transform.DOScaleFrom(new Vector3(2f,2f,2f),1f);
			yield return new WaitForSeconds(1f);

			i--;
		}
			


	}

	public void SetDancerMove ()
	{
		startLbl.GetComponent<Renderer>().enabled = false;
		int move;
		// Redraws until the move differs from the dancer's current state, so the same move never
		// comes twice in a row.
		while (true)
		{
			move = Random.Range(1,7);

			if(move!=dancer.GetInteger("state"))
			{
				break;
			}
		}

		//level has points -> lvl completed
		if (points==maxLvlMoves)
		{
			Debug.Log(livesLeft);
			// The tick after the last match ends the round as a win with the remaining lives as
			// stars.
			Complete(true,livesLeft);
			CancelInvoke("SetDancerMove");
		}
		//level hasn't been completed yet -> now is accepting input from dancer
		if(points<maxLvlMoves) 
		{
			// Opens a 3-second answer window; the move label shrinks over the same 3 seconds, and
			// TimeIsOut hides it.
			DisableColliders (true);
			timerIsOn = true;
			ActivateButtonsAnim();
			Invoke("TimeIsOut",3f);
			dancer.SetInteger("state",move);
			moveNumberLbl.text = move.ToString();
			moveNumberLbl.GetComponent<Renderer>().enabled = true;
			moveNumberLbl.transform.DOScaleFrom(new Vector3(3f,3f,3f),3f);
		}
	}
	void ActivateButtonsAnim ()
	{
		foreach(GameObject btn in buttons)
		{
			GameObject part = Instantiate(bolt) as GameObject;
			part.transform.position = btn.transform.position;
			part.GetComponent<Renderer>().sortingLayerName = "popup";
		}
	}

	void TimeIsOut ()
	{
		// Runs 3 seconds after every move, matched or not; only an unanswered move costs a life.
		moveNumberLbl.GetComponent<Renderer>().enabled = false;
		if(timerIsOn)
		{
			
			livesLeft--;
			timerIsOn = false;
			failSnd.play ();
			// Hides the star for the life just lost: going from 3 lives to 2 hides stars[0], then
			// stars[1], then stars[2].
			stars[2-livesLeft].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		}
		// The round ends as a loss with zero stars on the call that spends the last life.
		if (livesLeft<=0) {
			CancelInvoke("SetDancerMove");
			DisableColliders (false);
			Complete(false,0);
		}

	}
	public void ShowPause ()
	{
		(getButton ("PauseBtn").GetComponent<Collider2D> ()).enabled = false;

		MApplication.instance.pause = true;
		pause.active = true;
	}
	public void HidePause ()
	{
		(getButton ("PauseBtn").GetComponent<Collider2D> ()).enabled = true;
		MApplication.instance.pause = false;
		pause.active = false;
	}
	public void RetryClick ()
	{
		Application.LoadLevel ("Game");

	}
	public void MenuClick ()
	{
		Application.LoadLevel ("Menu");
	}
	public void NextClick ()
	{
		Application.LoadLevel ("Levels");
	}
	private void ShowFinish (string text)
	{
		(getButton ("PauseBtn").GetComponent<Collider2D> ()).enabled = false;
		finish.active = true;
		finish.GetComponentInChildren<MFinish>().label.text = text;

	}
	public void Complete(bool complete, int stars)
	{
		ShowFinish(Localization.getText(complete ? "win" : "lose"));
		finish.GetComponent<MFinish>().showStar(stars);
		if (complete) {

			winSnd.play();
			// A win saves the stars and unlocks the level after this one, if it is not yet unlocked.
			MApplication.instance.profile.setStars(MApplication.instance.currentLevel, stars);
			MApplication.instance.profile.levels = Mathf.Max(MApplication.instance.profile.levels, MApplication.instance.currentLevel + 1);

		}
		

		
	}
	
	void FixedUpdate(){
		OnUpdate ();
		if (Input.GetKeyDown (KeyCode.Space)) {
			Debug.Log(Time.realtimeSinceStartup);
			// Space saves a screenshot to the persistent data folder, named after the seconds
			// since startup.
			Application.CaptureScreenshot(Application.persistentDataPath+"/screen"+Time.realtimeSinceStartup.ToString()+".png");

		}
	}
	protected override void OnBackClick(){
		base.OnBackClick ();
		// Back on the finish panel goes to the level list; otherwise it toggles the pause panel.
		if (finish.active) {
			Application.LoadLevel ("Levels");
		}else {
			if (MApplication.instance.pause) {
				HidePause ();
			} else {
				ShowPause ();
			}
		}
	}
}
