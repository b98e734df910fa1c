/*
 * Destroys its own game object once three seconds have passed since Awake.
 */
using System;
using UnityEngine;

public class Explode : MonoBehaviour
{
	private float timer;
	private void Awake()
	{
		timer = 3f;
	}
	private void Update()
	{
		timer -= Time.deltaTime;
		if (timer < 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
