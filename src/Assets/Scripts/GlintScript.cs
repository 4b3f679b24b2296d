/*
 * Slides the glint sideways opposite the device's x tilt, 10 units per second per unit of
 * acceleration, clamped to ±484.
 */
using UnityEngine;

public class GlintScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position += new Vector3(-(Input.acceleration.x) * 10f * Time.deltaTime, 0f, 0f);
		if (transform.position.x < -484) {
			// Clamping also resets y and z to zero.
			transform.position = new Vector3 (-484, 0f, 0f);
		} else if (transform.position.x > 484) {
			transform.position = new Vector3 (484, 0f, 0f);
		}
	}

	private Quaternion GyroToUnity(Quaternion q)
	{
		return new Quaternion(q.x, q.y, -q.z, -q.w);
	}
}
