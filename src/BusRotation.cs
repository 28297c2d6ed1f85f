using UnityEngine;

public class BusRotation : MonoBehaviour {
	const float Speed = 30.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scaled by deltaTime, so the model spins 30 degrees per second at any frame rate, and
		// stops while timeScale is 0.
		transform.Rotate(Vector3.up * Time.deltaTime  * Speed);
	}
}
