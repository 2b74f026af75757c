// Stand-in for NGUI's UITweener (the library is not available here), the common base of the tweens
// the game calls: Play, PlayForward and ResetToBeginning, plus duration, which a scene sets.
// While enabled the tween moves from its start to its end over duration seconds of real time (it
// ignores Time.timeScale, so it also runs while the game is paused), then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;

	public void Play ()
	{
		enabled = true;
	}

	public void PlayForward ()
	{
		Play();
	}

	public void ResetToBeginning ()
	{
		mFactor = 0f;
		OnUpdate(0f);
	}

	protected void Update ()
	{
		mFactor = duration > 0f ? mFactor + Time.unscaledDeltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	// Puts the tweened value at the given point between start (0) and end (1).
	protected abstract void OnUpdate (float factor);
}
