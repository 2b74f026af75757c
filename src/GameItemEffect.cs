/*
 * Animates a pickup item. Update spins it each frame when the effect includes Rotate, and Start
 * launches a TweenPosition float when it includes Float. Play and Stop enable or disable both this
 * component and the tween.
 */
using UnityEngine;

public class GameItemEffect : MonoBehaviour
{


	enum Effect
	{
		Rotate,
		Float,
		RotateAndFloat}

	;


	Transform myTransform;
	
	[SerializeField]
	Effect effect;
	
	[SerializeField]
	Vector3 rotation = Vector3.up;
	[SerializeField]
	float rotateSpeed = 1.0f;

	
	[SerializeField]
	float maxFloatHeight = 1.0f;
	[SerializeField]
	float minFloatHeight;
	float nowFloatHeight;
	[SerializeField]
	float floatSpeed = 1.0f;
	int floatState = 0;
	[SerializeField]
	TweenPosition tweenPosition;




	//Start
	void Start ()
	{
		myTransform = transform;
		nowFloatHeight = myTransform.localPosition.y;


		// Plain Rotate needs no tween; both float variants start an upward float here.
		switch (effect) {
		case Effect.Rotate:
			break;

		case Effect.Float:
			Float ();
			break;

		case Effect.RotateAndFloat:
			Float ();
			break;
		}
	}

	
	//Update
	void Update ()
	{

		
		// Play and Stop switch Update on and off.
		if (visible) {
			switch (effect) {
			case Effect.Rotate:
				Rotate ();
				break;
				
			case Effect.Float:
				
				break;
				
			case Effect.RotateAndFloat: 
				Rotate ();
				break;
			}
		}
	}

	bool visible = true;

	/// <summary>
	/// Play the animation.
	/// </summary>
	public void Play ()
	{

		this.enabled = true;
		if (tweenPosition) {
			tweenPosition.enabled = true;
		}

	}

	/// <summary>
	/// Stop the animation.
	/// </summary>
	public void Stop ()
	{
		this.enabled = false;
		if (tweenPosition) {
			tweenPosition.enabled = false;
		}
	}


	void Rotate ()
	{
		// Scaled by deltaTime, so with rotation up and rotateSpeed 1 the item turns one degree per
		// second.
		myTransform.Rotate (rotation * Time.deltaTime * rotateSpeed);
	}

	/// <summary>
	/// Each call flips floatState and replays the tween the other way: from state 0 it rises from 0
	/// to 0.3 local units, and from state 1 it falls back.
	/// </summary>
	public void Float ()
	{


		if (floatState == 0) {
			FloatUp ();
		} else {
			FloatDown ();
		}

	}


	void FloatUp ()
	{
		floatState = 1;

		tweenPosition.from = new Vector3 (0, 0, 0);
		tweenPosition.to = new Vector3 (0, 0.3f, 0);

		tweenPosition.ResetToBeginning ();
		tweenPosition.Play ();
	}

	void FloatDown ()
	{
		floatState = 0;
		
		tweenPosition.from = new Vector3 (0, 0.3f, 0);
		tweenPosition.to = new Vector3 (0, 0, 0);
		
		tweenPosition.ResetToBeginning ();
		tweenPosition.Play ();
	}
}
