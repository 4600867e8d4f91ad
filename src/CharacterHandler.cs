/*
 * Spawns the saved character at the current level's spawn point and drives its five spell actions
 * from UI buttons. Awake reads the saved character index and level number from PlayerPrefs,
 * enables only the matching character and level object, moves the player to the matching entry of
 * sp and caches its Animator. Each OnActionN sets its action flag, tells the character's
 * EffectScript to show the matching effect, locks its button and starts a coroutine that drains
 * the button's cooldown image. FixedUpdate copies the flags into the Animator, and stopAnimation
 * clears them one second after an action.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class CharacterHandler : MonoBehaviour {


	/// <summary>
	/// These arrays line up by slot: the saved character index picks from _character, while the
	/// level number minus one picks the same slot in both level and sp.
	/// </summary>
	public GameObject[] _character;
	public GameObject[] level;
	public GameObject[] sp;

	private Animator _anim;
	private int currentIndex = 0;
	/// <summary>
	/// Index of the Animator layer named MagicLayer, looked up once in Awake; every action sets
	/// this layer's weight to 1.
	/// </summary>
	private int MagicLayer;
	private int currentLevel;

	//My var

	private GameObject _player;

	/// <summary>
	/// One flag per action. The matching OnActionN sets it true, each FixedUpdate copies it into
	/// the Animator bool of the same name, and stopAnimation resets all of them together.
	/// </summary>
	private bool _isAction1 = false;
	private bool _isAction2 = false;
	private bool _isAction3 = false;
	private bool _isAction4 = false;
	private bool _isAction5 = false;

	/// <summary>
	/// Buttons 0 to 4 serve actions 1 to 5; each needs a first child with an Image whose fillAmount
	/// shows the cooldown.
	/// </summary>
	public Button[] _actionButton;
	EffectScript _ef;

	void Awake(){
		// All characters are switched off first so that only the saved one ends up active.
		for (int i = 0; i < _character.Length; i++) {
			_character [i].SetActive (false);
		}

		// Falls back to 0 when nothing was saved; a saved index at or beyond _character.Length
		// throws here.
		currentIndex = PlayerPrefs.GetInt ("_Character",0);
		_player = _character [currentIndex].gameObject;
		_player.SetActive (true);

		// Level numbers start at 1, so sp and level are read at currentLevel - 1: level 1 uses
		// slot 0 and level 3 uses slot 2.
		currentLevel = PlayerPrefs.GetInt (Constant._CurrentLevel, 1);

		for (int i = 0; i < level.Length; i++) {
			level [i].SetActive (false);
		}



		_player.transform.position = sp[currentLevel-1].transform.position;
		_player.transform.rotation = sp [currentLevel - 1].transform.rotation;
		_anim = _player.GetComponent<Animator> ();
		// Unity's GetLayerIndex returns -1 when the Animator has no layer with this name.
		MagicLayer = _anim.GetLayerIndex ("MagicLayer");
		level [currentLevel - 1].SetActive (true);
		// Invoke finds the method by its name string, so renaming SetPlayerMap stops this call
		// without a compile error.
		Invoke ("SetPlayerMap",1);
	}

	void SetPlayerMap(){
		// Points the minimap at the same character that Awake activated.
		GamePlayController.Instance.miniMap.GetComponent<bl_MiniMap>().m_Target = _character [currentIndex];
	}

	void Start () {
		
		// The OnActionN methods call _ef, so it must come from the active character; Start runs
		// after every Awake.
		_ef = _character[currentIndex].GetComponent<EffectScript> ();


	}

	public void ChangeCharter () {
		// Reloading the current scene reruns Awake, which picks up any newly saved character
		// index.
		Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// The flags are copied on every physics step, so an action bool stays true in the Animator for
	/// about one second, until stopAnimation clears it.
	/// </summary>
	void FixedUpdate () {
		_anim.SetBool ("IsAction1",_isAction1);
		_anim.SetBool ("IsAction2",_isAction2);
		_anim.SetBool ("IsAction3",_isAction3);
		_anim.SetBool ("IsAction4",_isAction4);
		_anim.SetBool ("IsAction5",_isAction5);
	}


	//Action Button*********
	public void OnAction1(){
		// Each action follows the same order: raise the magic layer, set the flag, show the
		// effect, schedule stopAnimation after one second, then lock the button and fill its
		// cooldown image to full before it drains.
		_anim.SetLayerWeight (MagicLayer,1);
		_isAction1 = true;
		_ef._OnSetEffect1 ();
		Invoke ("stopAnimation", 1);
		_actionButton [0].gameObject.GetComponent<Button> ().interactable = false;
		_actionButton [0].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = 1.0f;
		StartCoroutine (Button1Progress (0));
	}

	public void OnAction2(){
		_anim.SetLayerWeight (MagicLayer,1);
		_isAction2 = true;
		_ef._OnSetEffect2 ();
		Invoke ("stopAnimation", 1f);
		_actionButton [1].gameObject.GetComponent<Button> ().interactable = false;
		_actionButton [1].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = 1.0f;
		StartCoroutine (Button2Progress (1));
	}

	public void OnAction3(){
		Debug.Log ("Action3 Performing..");
		_anim.SetLayerWeight (MagicLayer,1);
		_isAction3 = true;
		_ef._OnSetEffect3 ();
		Invoke ("stopAnimation", 1f);
		// Only action 3 schedules _setAnimSpeed, which sets the Animator speed back to 1 three
		// seconds later.
		Invoke ("_setAnimSpeed",3);
		_actionButton [2].gameObject.GetComponent<Button> ().interactable = false;
		_actionButton [2].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = 1.0f;
		StartCoroutine (Button3Progress (2));
	}

	public void OnAction4(){
		Debug.Log ("Action4 Performing..");
		_anim.SetLayerWeight (MagicLayer,1);
		_isAction4 = true;
		_ef._OnSetEffect4 ();
		Invoke ("stopAnimation", 1f);
		_actionButton [3].gameObject.GetComponent<Button> ().interactable = false;
		_actionButton [3].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = 1.0f;
		StartCoroutine (Button4Progress (3));
	}

	public void OnAction5(){
		Debug.Log ("Action5 Performing..");
		_anim.SetLayerWeight (MagicLayer,1);
		_isAction5 = true;
		_ef._OnSetEffect5 ();
		// Action 5 sets the Animator speed to 1 right away instead of waiting.
		_anim.speed = 1;
		Invoke ("stopAnimation", 1f);
		_actionButton [4].gameObject.GetComponent<Button> ().interactable = false;
		_actionButton [4].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = 1.0f;
		StartCoroutine (Button5Progress (4));
	}
	//******************

	void _setAnimSpeed(){
		_anim.speed = 1;
	}

	/// <summary>
	/// All five flags are cleared, not just one. If action 1 fires at 0 s and action 2 at 0.5 s,
	/// the call scheduled for 1 s ends both.
	/// </summary>
	void stopAnimation(){
		_isAction1 = false;
		_isAction2 = false;
		_isAction3 = false;
		_isAction4 = false;
		_isAction5 = false;



	}


	/// <summary>
	/// Each pass waits, lowers the fill by one step and starts a fresh copy of itself, until the
	/// fill is 0 or below; then it unlocks the button. Action 1 steps 0.05 every 0.2 s, so from 1.0
	/// it takes about 20 steps, roughly 4 seconds.
	/// </summary>
	IEnumerator Button1Progress(int index){
		yield return new WaitForSeconds (0.2f);
		float amount = _actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount;
		if (amount > 0.0f) {
			amount -= 0.05f;
			_actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = amount;
			StartCoroutine (Button1Progress (index));
		} else {
			_actionButton [0].gameObject.GetComponent<Button> ().interactable = true;
			StopCoroutine ("Button1Progress");
		}
	}

	/// <summary>
	/// Same drain as Button1Progress, but 0.03 every 0.3 s: from 1.0 it takes about 34 steps,
	/// roughly 10 seconds.
	/// </summary>
	IEnumerator Button2Progress(int index){
		yield return new WaitForSeconds (0.3f);
		float amount = _actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount;
		if (amount > 0.0f) {
			amount -= 0.03f;
			_actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = amount;
			StartCoroutine (Button2Progress (index));
		} else {
			_actionButton [index].gameObject.GetComponent<Button> ().interactable = true;
			StopCoroutine ("Button2Progress");
		}
	}

	/// <summary>
	/// Uses the same 0.03-per-0.3 s drain for button 3.
	/// </summary>
	IEnumerator Button3Progress(int index){
		yield return new WaitForSeconds (0.3f);
		float amount = _actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount;
		if (amount > 0.0f) {
			amount -= 0.03f;
			_actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = amount;
			StartCoroutine (Button3Progress (index));
		} else {
			_actionButton [index].gameObject.GetComponent<Button> ().interactable = true;
			StopCoroutine ("Button3Progress");
		}
	}

	IEnumerator Button4Progress(int index){
		yield return new WaitForSeconds (0.3f);
		float amount = _actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount;
		if (amount > 0.0f) {
			amount -= 0.03f;
			_actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = amount;
			StartCoroutine (Button4Progress (index));
		} else {
			_actionButton [index].gameObject.GetComponent<Button> ().interactable = true;
			StopCoroutine ("Button4Progress");
		}
	}

	/// <summary>
	/// Uses the same 0.03-per-0.3 s drain for button 5.
	/// </summary>
	IEnumerator Button5Progress(int index){
		yield return new WaitForSeconds (0.3f);
		float amount = _actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount;
		if (amount > 0.0f) {
			amount -= 0.03f;
			_actionButton [index].transform.GetChild (0).gameObject.GetComponent<Image> ().fillAmount = amount;
			StartCoroutine (Button5Progress (index));
		} else {
			_actionButton [index].gameObject.GetComponent<Button> ().interactable = true;
			StopCoroutine ("Button5Progress");
		}
	}
}
