/*
 * Character picker panel. On enable it shows only the model whose index is saved under the
 * _Character key, and a click saves a new index under that key, which CharacterHandler reads in
 * the game scene.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CharacterSelection : MonoBehaviour {

	public GameObject[] character;
	public GameObject mainPanel;
	public GameObject levelSelection;



	void OnEnable(){
		for (int i = 0; i < character.Length; i++) {
			character [i].SetActive (false);
		}

		int currentIndex = PlayerPrefs.GetInt("_Character",0);
		character[currentIndex].SetActive(true);

	}



	public void _OnClickCharacter(int index){
		AudioManager._Instance.buttonSound1 ();

		for (int i = 0; i < character.Length; i++) {
			character [i].SetActive (false);
		}

		character [index].SetActive (true);
		// The index is saved right away, so choosing Back still keeps the new choice.
		PlayerPrefs.SetInt ("_Character", index);

	}


	public void _OnBack(){
		AudioManager._Instance.buttonSound();
		Application.LoadLevel("Main");
	}

	public void _OnNext(){
		AudioManager._Instance.buttonSound ();
		levelSelection.SetActive (true);
		gameObject.SetActive (false);
	}
}
