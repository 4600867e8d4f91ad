using UnityEngine;
using System.Collections;

public class RFX4_ReplaceModelOnCollision : MonoBehaviour
{
	public GameObject PhysicsObjects; //Assign the second object with colliders in the editor
	private bool isCollided;
	private Transform t;

	private float hValue = 50f;

	void OnCollisionEnter (Collision collision)
	{
		//Check if the main object that has the script attached has already been hit
		//This check is used in order to avoid the secondary collisions from the second object
		if (!isCollided) {
			isCollided = true;
			// Activate the second object and disable this one
			PhysicsObjects.SetActive (true);
			var mr = GetComponent<MeshRenderer> ();
			if (mr != null) {
				mr.enabled = false;
			}
			var rigid = GetComponent<Rigidbody> ();
			// Kinematic with collisions off, the hidden projectile stops moving and raises no
			// further hits.
			rigid.isKinematic = true;
			rigid.detectCollisions = false;
		}

		// Damage runs on every Enemy contact, not only the first, since it sits outside the
		// isCollided check.
		if(collision.gameObject.tag == "Enemy")
		{
            Debug.Log("Game Object Name==="+collision.gameObject.name);

            float newHealth;
            if (collision.gameObject.GetComponent<Invector.v_AIController>())
            {
                newHealth = collision.gameObject.GetComponent<Invector.v_AIController>().currentHealth;
                // Each hit subtracts hValue, e.g. 120 health becomes 70.
                newHealth = newHealth - hValue;
                collision.gameObject.GetComponent<Invector.v_AIController>().currentHealth = newHealth;

            }

            else
            {
                // The collider may sit on a child of the enemy, so the controller is found on a
                // parent.
                newHealth = collision.gameObject.GetComponentInParent<Invector.v_AIController>().currentHealth;
                newHealth = newHealth - hValue;
                collision.gameObject.GetComponentInParent<Invector.v_AIController>().currentHealth = newHealth;

            }



            Animator anim;
            if (collision.gameObject.GetComponent<Animator>())
            {

                anim = collision.gameObject.GetComponent<Animator>();
            }
            else
            {
                anim = collision.gameObject.GetComponentInParent<Animator>();
            }
		    
			anim.SetBool("IsDead1", true);
			// IsDead1 is cleared after 0.2 seconds so the hit animation plays only briefly.
			StartCoroutine( StopAnimation(anim)	);
		}

	}

	IEnumerator StopAnimation(Animator anim){

		yield return new WaitForSeconds (.2f);
		anim.SetBool("IsDead1", false);
	}

	void OnEnable()
	{
		//If the effect has been de-activated using the button OnCollisionEnter() should be executed again
		isCollided = false;
		PhysicsObjects.SetActive (false);
		var mr = GetComponent<MeshRenderer> ();
		if (mr != null) {
			mr.enabled = true;
		}
		var rigid = GetComponent<Rigidbody> ();
		rigid.isKinematic = false;
		rigid.detectCollisions = true;
	}
}
