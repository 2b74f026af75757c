/*
 * Tracks, for the locally owned human only, which car and which item are within reach, and turns
 * the "get on car" and "pick item" buttons on or off to match. The trigger callbacks only record
 * the nearest car and item. Update then compares them with two flags, so each button is shown or
 * hidden once per change rather than every frame.
 */
using UnityEngine;

public class HumanActionTrigger : MonoBehaviour {

	public Human human;
	public Transform nearestCar;
	bool isShowingGetOnCarButton = false;
	public Transform nearestItem;
	bool isShowingPickItemButton = false;

	private void OnTriggerEnter(Collider other) {
		if(human.isMine) {
			switch(other.tag) {
				case "CarBody":
					// A car already marked destroyed is never stored, so entering its trigger does
					// not offer the button.
					if(!other.attachedRigidbody.GetComponent<Car>().beDestroy) {
						nearestCar = other.attachedRigidbody.transform;
					}
					break;
				case "Item":
					// Only one item description shows at a time: the previous item's description
					// is hidden before the new item replaces it.
					if(nearestItem) {
						nearestItem.GetComponent<ItemDescription>().Hide();
					}
					nearestItem = other.transform;
					// The label size follows the camera size, e.g. a camera size of 10 gives
					// 2.166.
					nearestItem.GetComponent<ItemDescription>().Show(human.gameCamera.size * 0.2166f);
					break;
			}
		}
	}

	private void OnTriggerExit(Collider other) {
		if(human.isMine) {
			switch(other.tag) {
				case "CarBody":
					// Exiting another car must not clear the stored one.
					if(other.attachedRigidbody.transform == nearestCar) {
						nearestCar = null;
					}
					break;
				case "Item":
					if(other.transform == nearestItem) {
						nearestItem.GetComponent<ItemDescription>().Hide();
						nearestItem = null;
					}
					break;
			}
		}
	}

	private void Update() {
		if(human.isMine) {
			// The car is checked again here because it can be destroyed while the player is still
			// inside its trigger.
			if(nearestCar != null && !nearestCar.GetComponent<Car>().beDestroy) {
				if(!isShowingGetOnCarButton) {
					isShowingGetOnCarButton = true;
					human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.ShowGetOnCarButton();
				}
			}
			else {
				if(isShowingGetOnCarButton) {
					isShowingGetOnCarButton = false;
					human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.HideGetOnCarButton();
				}
			}

			if(nearestItem != null && nearestItem.gameObject.activeSelf) {
				if(!isShowingPickItemButton) {
					isShowingPickItemButton = true;
					human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.ShowPickItemButton();
				}
			}
			else {
				if(isShowingPickItemButton) {
					isShowingPickItemButton = false;
					human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.HidePickItemButton();
				}
			}
		}
	}

	public void CloseTrigger() {
		gameObject.SetActive(false);
	}

	public void OpenTrigger() {
		// Clearing the car first means a car remembered from before the trigger was closed cannot
		// bring the button back. The stored item is kept.
		nearestCar = null;
		gameObject.SetActive(true);
	}
}
