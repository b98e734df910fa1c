/*
 * Pushes each new block vertically once by the shared Blocks.moveForce.
 */
using UnityEngine;

public class Blocks : MonoBehaviour
{
	public static float moveForce;
	private void Awake()
	{
		base.rigidbody2D.AddForce(new Vector2(0f, Blocks.moveForce));
	}
}
