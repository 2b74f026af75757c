/*
 * Plays a crash sound at this object when a trigger enters whose collider has one of four tags,
 * then ignores further hits for a quarter second so overlapping contacts do not stack sounds.
 */
using UnityEngine;

public class CrashAudioTrigger : MonoBehaviour
{
	[SerializeField] private AudioClip crash;              // Sound to be played when this trigger is hit
	[SerializeField] private float volume = 0.5f;
	[SerializeField] private float minDistance = 1;
	[SerializeField] private float maxDistance = 100;
	private bool isLock;

	private void OnTriggerEnter(Collider other)
	{
		Crash(other);
	}


	private void Crash(Collider other)
	{
		if (!isLock)
		{
			// Any other tag plays nothing and does not set the lock.
			switch (other.tag)
			{
				case "Untagged":
				case "CarBody":
				case "Lawn":
				case "Desert":
					AudioManager.PlayAudioClip_OneShot(crash, this.transform.position, minDistance, maxDistance, volume);
					isLock = true;
					Invoke("Unlock", 0.25f);
					break;
			}
		}
	}

	private void Unlock()
	{
		isLock = false;
	}
}
