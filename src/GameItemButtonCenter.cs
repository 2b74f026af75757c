/*
 * Runs the in-game touch controls for a human player: the item slot buttons, the aiming joystick
 * shown while a slot is held, the trash drop target, and the pick-up and car enter/exit buttons.
 * Initialized must run first, because every action goes to the stored HumanPlayerControl and its
 * backpack. While a slot is held, Update tracks one finger on the right half of the screen to aim
 * through SearchEnemy. Releasing the slot uses the item, or unloads it if it was dropped on the
 * trash.
 */
using UnityEngine;
using System.Collections;

public class GameItemButtonCenter : MonoBehaviour
{

	public EquipmentBackpackMenu equipmentBackpackMenu;




	HumanPlayerControl humanPlayerControl;
	/// <summary>
	/// Indexed by backpack slot, and the same index goes to UseItem and UnloadItem, so button order
	/// must match weapon slot order.
	/// </summary>
	public GameItemButton [] gameItemButtons;
	public GameObject getOnCarButton;
	public GameObject getOffCarButton;
	public GameObject pickItemButton;
	[SerializeField]
	GameObject trash_Button;
	/// <summary>
	/// Set while a held slot is over the trash button; ReleaseButton reads it to choose between
	/// unloading and using.
	/// </summary>
	bool isDragOverOnTrash = false;
	bool isThrowDown = false;


	//根据相机模式选择相应界面
	[SerializeField]
	GameObject humanController;
	[SerializeField]
	GameObject humanItemButtons;
	[SerializeField]
	GameObject carController;
	[SerializeField]
	GameObject carWeaponButton;



	private void Update ()
	{

		Joystick ();
	}

	public void Initialized (HumanPlayerControl humanPlayerControl)
	{
		this.humanPlayerControl = humanPlayerControl;
		
		// Assumes gameItemButtons has at least as many entries as weapon slots. Every slot gets a
		// sprite, but only the cases below also get a count.
		for (int i = 0; i < humanPlayerControl.backpack.gameBackpackItemInfos_Weapon.Length; i++) {
			gameItemButtons [i].UpdateSprite (humanPlayerControl.backpack.gameBackpackItemInfos_Weapon [i].gameItemName);
			switch (humanPlayerControl.backpack.gameBackpackItemInfos_Weapon [i].gameItemName) {
			case GameItemName.Pistol:
			case GameItemName.Shotgun:
			case GameItemName.AK47:
			case GameItemName.GatlingGun:
			case GameItemName.Grenade:
			case GameItemName.RPG:
				if (!humanPlayerControl.backpack.gameBackpackItemInfos_Weapon [i].isInfinite) {
					gameItemButtons [i].UpdateCount (humanPlayerControl.backpack.gameBackpackItemInfos_Weapon [i].weapon.ownAmmunitionQuantity);
				}
				break;
			// Medkits count uses rather than ammunition, so their number comes from
			// itemCountOrAmmo.
			case GameItemName.Medkit:
				gameItemButtons [i].UpdateCount (humanPlayerControl.backpack.gameBackpackItemInfos_Weapon [i].itemCountOrAmmo);
				break;
			}
		}
	}


	/// <summary>
	/// Clears the aim vector so a direction from the previous control mode does not carry over.
	/// </summary>
	void Reset ()
	{
		moveDirection = Vector3.zero;
	}

	public void UpdateItemButtonSprite (int buttonIndex, GameItemName gameBackpackItem)
	{
		gameItemButtons [buttonIndex].UpdateSprite (gameBackpackItem);
	}

	public void UpdateItemButtonCount (int buttonIndex, int count)
	{
		gameItemButtons [buttonIndex].UpdateCount (count);
	}

	public void UpdateItemButtonReloading (int buttonIndex, float loadTime)
	{
		gameItemButtons [buttonIndex].Reloading (loadTime);
	}


	/// <summary>
	/// The pick-up and get-on-car buttons exclude each other: showing either one hides the other.
	/// </summary>
	public void ShowPickItemButton ()
	{
		pickItemButton.SetActive (true);
		HideGetOnCarButton ();
	}

	public void HidePickItemButton ()
	{
		pickItemButton.SetActive (false);
		
	}

	public void ShowGetOnCarButton ()
	{
		getOnCarButton.SetActive (true);
		getOffCarButton.SetActive (false);
		
		HidePickItemButton ();
	}

	public void HideGetOnCarButton ()
	{
		getOnCarButton.SetActive (false);
	}

	public void ShowGetOffCarButton ()
	{
		getOnCarButton.SetActive (false);
		getOffCarButton.SetActive (true);
	}

	public void HideGetOffCarButton ()
	{
		getOffCarButton.SetActive (false);
	}

	public void GetOnCar ()
	{
		HideGetOnCarButton ();
		humanPlayerControl.GetOnCar ();
	}
	
	public void GetOffCar ()
	{
		HideGetOffCarButton ();
		humanPlayerControl.GetOffCar ();
	}

	public void PickItem()
	{
		HidePickItemButton();
		humanPlayerControl.PickItem();
	}

	/// <summary>
	/// Slot 0 never shows the trash, so it cannot be discarded by dragging. Storing the slot's
	/// joystick here is what lets Joystick start tracking touches, since it does nothing while
	/// joystick is null.
	/// </summary>
	public void PressButton (int buttonIndex)
	{
		isTouching = true;
		if (buttonIndex != 0) {
			trash_Button.SetActive (true);
		}
		joystick = gameItemButtons [buttonIndex].joystick;
		joystick.gameObject.SetActive (true);
	}

	public void ReleaseButton (int buttonIndex)
	{
		isTouching = false;
		if (buttonIndex != 0) {
			trash_Button.SetActive (false);
		}

		// Example: holding slot 2, sliding onto the trash and lifting calls UnloadItem(2, false);
		// lifting anywhere else calls UseItem(2).
		if (isDragOverOnTrash) {
			humanPlayerControl.backpack.UnloadItem (buttonIndex, false);
		} else {
			humanPlayerControl.backpack.UseItem (buttonIndex);
		}
		// The trash button is hidden now, so no drag-out will clear the flag.
		isDragOverOnTrash = false;




		if (joystick != null) {
			joystick.gameObject.SetActive (false);
		}
	}

	public void DragOverButtonOnTrash ()
	{
		isDragOverOnTrash = true;
	}

	/// <summary>
	/// Clearing waits until the end of the frame, so a ReleaseButton later in the same frame still
	/// sees the flag and unloads the item.
	/// </summary>
	public void DragOutButtonOnTrash ()
	{
		StartCoroutine (DelayDragOver ());
	}
	
	IEnumerator DelayDragOver ()
	{
		yield return new WaitForEndOfFrame ();
		isDragOverOnTrash = false;


	}




	public bool isTouching = false;

	void SearchEnemy (Vector3 direction)
	{
		humanPlayerControl.SearchEnemy (direction);
	}

	void StopSearchEnemy ()
	{
		humanPlayerControl.StopSearchEnemy ();
	}







	//Joystick
	[SerializeField]
	Camera nguiCamera;
	public Vector3 moveDirection;

	Joystick joystick;
	public bool isTouchingJoystick = false;
	/// <summary>
	/// 99 means no finger owns the joystick; a new touch is claimed only while it holds that value,
	/// so a second finger cannot take over aiming.
	/// </summary>
	public int touchingJoystickID = 99;

	Vector3 beganTouchPosition;
	/// <summary>
	/// True from touch-down until the knob has moved a little, so a plain tap does not start a
	/// search.
	/// </summary>
	bool canNotMove = false;

	void Joystick ()
	{
		if (joystick != null) {
			for (int i = 0;i < Input.touchCount; i ++) {
				if (Input.touches [i].phase == TouchPhase.Began) {
					// Only a touch that starts on the right half is claimed, for example x > 960
					// on a screen 1920 pixels wide.
					if (Input.touches [i].position.x > Screen.width * 0.5f && touchingJoystickID == 99) {						
						isTouchingJoystick = true;
						touchingJoystickID = Input.touches [i].fingerId;

						canNotMove = true;

						moveDirection = joystick.UpdateJoystick_Moved (nguiCamera.ScreenToWorldPoint (Input.touches [i].position));
						beganTouchPosition = joystick.joystick_Texture2.position;
					}
					
				}
				if (Input.touches [i].phase == TouchPhase.Moved) {
					if (Input.touches [i].fingerId == touchingJoystickID) {
						moveDirection = joystick.UpdateJoystick_Moved (nguiCamera.ScreenToWorldPoint (Input.touches [i].position));
						// Dead zone: the knob must first move 0.05 units from where it started
						// (squared 0.0025). After that, SearchEnemy fires on each move frame where
						// the knob is at least 0.1 units from the base (squared 0.01).
						if (canNotMove) {
							if ((beganTouchPosition - joystick.joystick_Texture2.position).sqrMagnitude >= 0.0025f) {
								canNotMove = false;
							}
						} else {
							if ((joystick.joystick_Texture1.position - joystick.joystick_Texture2.position).sqrMagnitude >= 0.01f) {
								SearchEnemy (moveDirection);
							}
						}

					}
					
				}
				// Only the owning finger's release frees the joystick, snaps the knob back and
				// stops the search; other fingers are ignored.
				if (Input.touches [i].phase == TouchPhase.Ended || Input.touches [i].phase == TouchPhase.Canceled) {
					if (Input.touches [i].fingerId == touchingJoystickID) {
						
						touchingJoystickID = 99;
						isTouchingJoystick = false;
						joystick.ResetPosition ();
						StopSearchEnemy ();
						
					}
					
				}
			}
		}

	}








	/// <summary>
	/// Mouse-driven form of Joystick: the left button stands in for the finger, without the
	/// screen-half or finger-ID checks.
	/// </summary>
	void Joystick_PCTest ()
	{
		if (joystick != null) {
			if (Input.GetMouseButtonDown (0)) {						
				isTouchingJoystick = true;
				
				canNotMove = true;
				
				moveDirection = joystick.UpdateJoystick_Moved (nguiCamera.ScreenToWorldPoint (Input.mousePosition));
				beganTouchPosition = joystick.joystick_Texture2.position;
			}
			
			
			if (Input.GetMouseButton (0)) {
				moveDirection = joystick.UpdateJoystick_Moved (nguiCamera.ScreenToWorldPoint (Input.mousePosition));
				if (canNotMove) {
					if ((beganTouchPosition - joystick.joystick_Texture2.position).sqrMagnitude >= 0.0025f) {
						canNotMove = false;
					}
				} else {
					if ((joystick.joystick_Texture1.position - joystick.joystick_Texture2.position).sqrMagnitude >= 0.01f) {
						SearchEnemy (moveDirection);
					}
				}
				
			}
			if (Input.GetMouseButtonUp (0)) {
				
				
				isTouchingJoystick = false;
				joystick.ResetPosition ();
				StopSearchEnemy ();
				
				
			}
		}
		
	}







	//状态切换
	
	public void DriverMode ()
	{
		// Driving shows only the car controls; carWeaponButton stays hidden in all three modes.
		Reset ();
		humanController.SetActive (false);
		humanItemButtons.SetActive (false);
		carController.SetActive (true);
		carWeaponButton.SetActive (false);
		
	}
	
	public void PassengerMode ()
	{
		Reset ();
		humanController.SetActive (false);
		humanItemButtons.SetActive (true);
		carController.SetActive (false);
		carWeaponButton.SetActive (false);
	}
	
	public void HumanMode ()
	{
		Reset ();
		humanController.SetActive (true);
		humanItemButtons.SetActive (true);
		carController.SetActive (false);
		carWeaponButton.SetActive (false);
	}


	public void UnloadEquipment (int equipmentBackpackIndex)
	{
		humanPlayerControl.backpack.UnloadEquipment (equipmentBackpackIndex);
	}
}
