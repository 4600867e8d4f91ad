/*
 * Holds one character's spell effect objects and switches them on when CharacterHandler's actions
 * call the _OnSetEffectN methods. Every entry of effArray starts inactive. Action N enables slot
 * N-1; actions 2 and 4 also move their effect to a marker transform, and action 5 enables slots 4
 * through 7 together. The other public methods pass the call on to an RFX4_EffectEvent on a slot,
 * and only when that component is present.
 */
using UnityEngine;

public class EffectScript : MonoBehaviour {

	private int MagicLayer;
	private Animator _animator;


	/// <summary>
	/// Needs at least 8 entries, since _OnSetEffect5 and _ActiveCharacterEffect_5 read slots 4 to
	/// 7.
	/// </summary>
	public GameObject[] effArray;

	public Transform posEffect2;
	public Transform posEffect4;

	void Awake(){
		for (int i = 0; i < effArray.Length; i++) {
			effArray [i].SetActive (false);
		}

	}

	//Action 1==============
	public void _OnSetEffect1(){
		if (effArray [0]) {
			effArray [0].SetActive (true);
		}
	}

	public void Effect1Play(){
		// GetComponent serves as the test, so a slot without RFX4_EffectEvent does nothing.
		if (effArray[0].GetComponent<RFX4_EffectEvent> ()) {
			effArray [0].GetComponent<RFX4_EffectEvent> ().ActivateEffect ();
		}
	}

	//Action =2==============

	public void _OnSetEffect2(){
		if (effArray [1]) {
			effArray [1].SetActive (true);
		}

		// The move comes after enabling; with a marker set, the effect jumps to the marker's pose,
		// and without one it stays where it was.
		if (posEffect2) {
			effArray [1].transform.position = posEffect2.position;
			effArray[1].transform.rotation = posEffect2.rotation;
		}
	}

	public void _ActiveCharacterEffect_2(){
		if (effArray[1].GetComponent<RFX4_EffectEvent> ()) {
			effArray [1].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect ();
		}
	}

	public void _ActiveCharacterEffect2_2(){
		if (effArray[1].GetComponent<RFX4_EffectEvent> ()) {
			effArray [1].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect2 ();
		}
	}

	public void _ActiveEffect2(){
		if (effArray[1].GetComponent<RFX4_EffectEvent> ()) {
			effArray [1].GetComponent<RFX4_EffectEvent> ().ActivateEffect ();
		}
	}
	//Action =3==============
	public void _OnSetEffect3(){
		if (effArray [2]) {
			effArray [2].SetActive (true);
		}
	}

	public void _ActiveCharacterEffect_3(){
		if (effArray[2].GetComponent<RFX4_EffectEvent> ()) {
			effArray [2].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect ();
		}
	}

	public void _ActiveCharacterEffect2_3(){
		if (effArray[2].GetComponent<RFX4_EffectEvent> ()) {
			effArray [2].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect2 ();
		}
	}

	public void _ActiveEffect3(){
		if (effArray[2].GetComponent<RFX4_EffectEvent> ()) {
			effArray [2].GetComponent<RFX4_EffectEvent> ().ActivateEffect ();
		}
	}

	//Action 4 ==============

	public void _OnSetEffect4(){
		if (effArray [3]) {
			effArray [3].SetActive (true);
		}

		if (posEffect4) {
			effArray [3].transform.position = posEffect4.position;
			effArray [3].transform.rotation = posEffect4.rotation;
		}
	}

	//Action 5 ==============

	public void _OnSetEffect5(){
		// Slots 4 to 7 are switched on together, each checked on its own, so an empty slot is
		// skipped without stopping the rest.
		if (effArray [4]) {
			effArray [4].SetActive (true);
		}

		if (effArray [5]) {
			effArray [5].SetActive (true);
		}

		if (effArray [6]) {
			effArray [6].SetActive (true);
		}


		if (effArray [7]) {
			effArray [7].SetActive (true);
		}

	}

	/// <summary>
	/// Passes the call to every one of slots 4 to 7 that has an RFX4_EffectEvent.
	/// </summary>
	public void _ActiveCharacterEffect_5(){
		if (effArray[4].GetComponent<RFX4_EffectEvent> ()) {
			effArray [4].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect ();
		}
		if (effArray[5].GetComponent<RFX4_EffectEvent> ()) {
			effArray [5].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect ();
		}
		if (effArray[6].GetComponent<RFX4_EffectEvent> ()) {
			effArray [6].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect ();
		}
		if (effArray[7].GetComponent<RFX4_EffectEvent> ()) {
			effArray [7].GetComponent<RFX4_EffectEvent> ().ActivateCharacterEffect ();
		}
	}
}
