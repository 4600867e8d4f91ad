/*
 * Spins the object at RotateVector degrees per second for LifeTime seconds; re-enabling restarts
 * the timer and restores the rotation saved in Start.
 */
using UnityEngine;

public class RFX4_RotateAround : MonoBehaviour
{
	public Vector3 Offset = Vector3.forward;
	public Vector3 RotateVector = Vector3.forward;
	public float LifeTime = 1f;
	
	private Transform t;
    private float currentTime = 0;
	Quaternion rotation;

	void Start ()
	{
		t = transform;
        rotation = t.rotation;
	}
	
	void OnEnable ()
	{
        currentTime = 0;
        if (t != null) t.rotation = rotation;
	}
	
	void Update ()
	{
		// A LifeTime of 0.0001 or less never stops the spin.
		if (currentTime >= LifeTime && LifeTime > 0.0001f) {
			return;
		}
		currentTime += Time.deltaTime;
		
		t.Rotate (RotateVector*Time.deltaTime);
	}
}
