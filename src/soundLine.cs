/*
 * Plays its drop clip on the first trigger entry only; nothing resets used after Awake.
 */
using UnityEngine;

public class soundLine : MonoBehaviour
{
	public AudioClip dropSound;
	private bool used;
	private void Awake()
	{
		this.used = false;
	}
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (!this.used)
		{
			this.used = true;
			base.audio.PlayOneShot(dropSound);
		}
	}
}
