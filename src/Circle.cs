using UnityEngine;

/// <summary>
/// Engine pitch follows spin speed: 100 degrees per second gives pitch 1, capped at 2.
/// </summary>
public class Circle : MonoBehaviour
{
	private void Update()
	{
		float num = Mathf.Abs(base.gameObject.rigidbody2D.angularVelocity) * 0.01f;
		if (num > 2f)
		{
			num = 2f;
		}
		base.audio.pitch = num;
	}
}
