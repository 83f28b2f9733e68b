/*
 * Adds scaled extra gravity to the Rigidbody each physics step, and each frame pins an object that
 * sinks below y = -1 at that height with a downward speed of 1.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ExtraGravity : MonoBehaviour {
	public float Multiplier;
	private Rigidbody Rigidbody;
	private void Start() {
		Rigidbody = GetComponent<Rigidbody>();
	}
	private void Update() {
		if (transform.position.y < -1f) {
			var position = transform.position;
			position.y = -1f;
			transform.position = position;
			Rigidbody.velocity = Vector3.down;
		}
	}
	private void FixedUpdate() {
		Rigidbody.velocity += Physics.gravity * Multiplier * Time.fixedDeltaTime;
	}
}
