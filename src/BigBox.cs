/*
 * Sets the shared Ball.isBallGround flag while any collision touches this object, and clears it on
 * exit.
 */
using UnityEngine;

public class BigBox : MonoBehaviour
{
	private void OnCollisionStay2D(Collision2D collision)
	{
		Ball.isBallGround = true;
	}
	private void OnCollisionExit2D(Collision2D collision)
	{
		Ball.isBallGround = false;
	}
}
