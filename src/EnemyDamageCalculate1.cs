/*
 * Works like EnemyDamageCalculate, but each hit runs in a coroutine that waits one second before
 * lowering the enemy's health by 50 and pulsing IsDead1. The controller and Animator are looked up
 * only after that second.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamageCalculate1 : MonoBehaviour {

	System.Collections.Generic.List<Collider> collidedObjects = new System.Collections.Generic.List<Collider>( );
	bool isEnabel= false;
	Animator _anim;
	float health;
	public int index=0;
	private float hValue = 50;

	void Start () {
	
	}

	void OnEnable(){
		isEnabel = true;
	}

	/// <summary>
	/// Deactivating the GameObject also makes Unity stop its running coroutines, so hits still in
	/// their one-second wait deal no damage.
	/// </summary>
	void OnDisable(){
		isEnabel = false;
		_anim = null;
	}
		
	void OnTriggerEnter(Collider col){

		if (col.gameObject.CompareTag ("Enemy") && isEnabel == true) {
			
			Debug.Log ("Name===" + col.gameObject.name);
			// One coroutine starts per touch, so three touches within a second each subtract 50
			// when their own delay ends, 150 in total.
			StartCoroutine (CalculteHealth (col.gameObject,index));

		}
	}

	IEnumerator CalculteHealth(GameObject col, int ind){

		yield return new WaitForSeconds (1f);
		// Each hit holds its own animator, so hits that overlap pulse their own enemies.
		Animator _anim = null;

		// Unlike EnemyDamageCalculate, the pulse here does not depend on health: an enemy with an
		// Animator gets it even when no controller was found.
		if (col.gameObject.GetComponent<Invector.v_AIController> ()) {
			health = col.gameObject.GetComponent<Invector.v_AIController> ().currentHealth;
			health -= hValue;
			col.gameObject.GetComponent<Invector.v_AIController> ().currentHealth = health;
		} else if (col.gameObject.GetComponentInParent<Invector.v_AIController> ()) {
			health = col.gameObject.GetComponentInParent<Invector.v_AIController> ().currentHealth;
			health -= hValue;
			col.gameObject.GetComponentInParent<Invector.v_AIController> ().currentHealth = health;
		}

		if (col.gameObject.GetComponent<Animator> ()) {
			_anim = col.gameObject.GetComponent<Animator> ();
		} else if (col.gameObject.GetComponentInParent<Animator> ()) {
			_anim = col.gameObject.GetComponentInParent<Animator> ();
		}

		// With no Animator, the coroutine ends here, after any damage has already been applied.
		if (!_anim) yield break;
		Debug.Log ("Calling this...");
		yield return new WaitForSeconds (0);
		_anim.SetBool ("IsDead1", true);
		yield return new WaitForSeconds (0.1f);
		_anim.SetBool ("IsDead1", false);
	}


}
