/*
 * Damages enemies on contact. When this object's trigger touches an object tagged Enemy while the
 * component is enabled, it subtracts 50 from the health of the v_AIController on that object or a
 * parent. It then pulses the IsDead1 bool on the enemy's Animator for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamageCalculate : MonoBehaviour {

	System.Collections.Generic.List<Collider> collidedObjects = new System.Collections.Generic.List<Collider>( );
	bool isEnabel= false;
	Animator _anim;
	float health;
	public int index=0;
	/// <summary>
	/// Damage per touch, with no lower bound: 120 health drops to 70, and 30 drops to -20.
	/// </summary>
	private float hValue = 50;
	void Start () {
	
	}

	void OnEnable(){
		// Unity still sends trigger messages to a disabled component, so this flag is what makes
		// them ignored.
		isEnabel = true;
	}

	void OnDisable(){
		isEnabel = false;
		_anim = null;
	}

	void OnTriggerEnter(Collider col){
		
		if (col.gameObject.CompareTag ("Enemy") && isEnabel == true) {
			
			Debug.Log ("Name===" + col.gameObject.name);
			// Because of this test, an enemy whose health lands on exactly 0, for example from 50,
			// also gets no pulse.
			health = 0;
			_anim = null;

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

			// No pulse without a controller (health stays 0) or an animator on this enemy.
			if (health != 0 && _anim) {
				StartCoroutine (PulseIsDead1 (_anim, index));
			}
		}
	}

	/// <summary>
	/// Sets IsDead1 true, waits 0.1 s, then sets it false, giving the Animator a short pulse;
	/// WaitForSeconds(0) only delays to the next frame.
	/// </summary>
	IEnumerator PulseIsDead1(Animator _anim ,int ind){

		Debug.Log ("Calling this...");
		yield return new WaitForSeconds (0);
		_anim.SetBool ("IsDead1", true);
		yield return new WaitForSeconds (0.1f);
		_anim.SetBool ("IsDead1", false);


	}


}
