/*
 * Flies the object forward at speed units per second and destroys it one second after start.
 */
using UnityEngine;

public class MoveLaser: MonoBehaviour {
	public float speed = 15;
	Vector3 newPosition;

	void Start () {

		Destroy(gameObject, 1);
	}

	void Update () {
		newPosition = transform.position;
		newPosition = transform.position + transform.forward * speed * Time.deltaTime;
		transform.position = newPosition;
	}
}
