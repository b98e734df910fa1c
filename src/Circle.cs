/*
 * Ties audio pitch to spin at 0.01 per degree per second of angular velocity, capped at 2 from 200
 * degrees per second.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
	private void Update()
	{
		float pitch = Mathf.Abs(base.gameObject.rigidbody2D.angularVelocity) * 0.01f;
		if (pitch > 2f)
		{
			pitch = 2f;
		}
		base.audio.pitch = pitch;
	}
}
