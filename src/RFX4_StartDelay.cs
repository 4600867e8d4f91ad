/*
 * Hides ActivatedGameObject on each enable and shows it Delay seconds later; disabling before then
 * cancels that pending activation.
 */
using UnityEngine;

public class RFX4_StartDelay : MonoBehaviour
{
	public GameObject ActivatedGameObject;
	public float Delay = 1f;

    void OnEnable () {
        ActivatedGameObject.SetActive(false);
        Invoke("ActivateGO", Delay);
    }

    void ActivateGO () {
        ActivatedGameObject.SetActive(true);
    }
	
	void OnDisable ()
	{
        CancelInvoke("ActivateGO");
    }

}
