/*
 * Floats an info panel up and down on a sine wave around its start point, at speed radians per
 * second and amplitude move. It destroys itself and infoBox2 on the first left or right mouse
 * press.
 */
using System;
using UnityEngine;

public class InfoBox : MonoBehaviour
{
	public GameObject infoBox2;
	private Vector3 position;
	private float angle;
	public float speed;
	public float move;
	/// <summary>
	/// Keeps the placed position; Update bobs y around it.
	/// </summary>
	private void Awake()
	{
		position = base.transform.position;
	}
	private void Update()
	{
		angle += Time.deltaTime * speed;
		base.transform.position = position + new Vector3(0f, Mathf.Sin(angle) * move, 0f);
		GetTouch();
	}
	private void GetTouch()
	{
		if (Input.GetMouseButtonDown(0))
		{
			UnityEngine.Object.Destroy(infoBox2);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (Input.GetMouseButtonDown(1))
		{
			UnityEngine.Object.Destroy(infoBox2);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
