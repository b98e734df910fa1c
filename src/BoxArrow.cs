/*
 * On each trigger entry it adds a point, plays its audio and moves the arrow a quarter turn around
 * its parent. It steps through four fixed local positions 0.9 units from the centre, each with a
 * matching rotation.
 */
using UnityEngine;

public class BoxArrow : MonoBehaviour
{
	public GameObject bigBox;
	private Vector3 localAngle;
	private Vector3 localPosition;
	private int counter;
	private void Awake()
	{
		localPosition = base.transform.localPosition;
		localAngle = base.transform.localEulerAngles;
		counter = 0;
	}
	private void Update()
	{
	}
	private void OnTriggerEnter2D(Collider2D collider)
	{
		GameController.points++;
		counter++;
		// Wraps to 0..3, so the fourth hit (counter 4 -> 0) returns the arrow to the top at 0
		// degrees.
		counter %= 4;
		base.audio.Play();
		switch (counter)
		{
		case 0:
			localAngle.z = 0f;
			localPosition = new Vector3(0f, 0.9f, 0f);
			break;
		case 1:
			localAngle.z = 90f;
			localPosition = new Vector3(-0.9f, 0f, 0f);
			break;
		case 2:
			localAngle.z = 180f;
			localPosition = new Vector3(0f, -0.9f, 0f);
			break;
		case 3:
			localAngle.z = 270f;
			localPosition = new Vector3(0.9f, 0f, 0f);
			break;
		}
		base.gameObject.transform.localPosition = localPosition;
		base.gameObject.transform.localEulerAngles = localAngle;
	}
}
