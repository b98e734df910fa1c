/*
 * Skins the ball with the sprite at index SelectController.selectedBall when that index fits the
 * list. Every frame it keeps ballShadow 0.1 units below the ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
	public List<Sprite> sprites;
	public GameObject ballShadow;
	private Vector3 position;
	/// <summary>
	/// Static flag that BigBox sets while a collision touches it and clears on exit.
	/// </summary>
	public static bool isBallGround;
	private void Start()
	{
		// An out-of-range selection keeps the renderer's existing sprite.
		if (SelectController.selectedBall < sprites.Count)
		{
			((SpriteRenderer)base.renderer).sprite = sprites[SelectController.selectedBall];
		}
	}
	private void Awake()
	{
		position = base.transform.position;
		position.y -= 0.1f;
		ballShadow.transform.position = position;
	}
	private void Update()
	{
		position = base.transform.position;
		position.y -= 0.1f;
		ballShadow.transform.position = position;
	}
}
