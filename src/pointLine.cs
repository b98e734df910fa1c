/*
 * Ends the round as soon as anything enters this trigger.
 */
using UnityEngine;

public class pointLine : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D collider)
	{
		GameController.isGameEnd = true;
	}
}
