/*
 * Keeps a static registry of spawned cars and game items and drives the match lifecycle. ActiveAll
 * starts the gas, item, car and event systems and the turbo button. ResetAll first destroys every
 * registered car and item, then resets each subsystem and hides the helicopter.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResetSystem : MonoBehaviour {
	/// <summary>
	/// Filled through AddNewCar and AddNewGameItem, and shared by every instance because it is
	/// static.
	/// </summary>
	static List<Car> cars = new List<Car>();
	static List<GameItem> gameItems = new List<GameItem>();

	[SerializeField]
	private PoisonGas poisonGas;
	[SerializeField]
	private ItemCreater itemCreater;
	[SerializeField]
	private CarCreater carCreater;
	[SerializeField]
	private SimulationEventSystem simulationEventSystem;
	[SerializeField]
	private GameCamera gameCamera;
	[SerializeField]
	private BroadcastSystem broadcastSystem;
	[SerializeField]
	private TurboButton turboButton;
	[SerializeField]
	private Helicopter helicopter;

	public void ActiveAll(){
		poisonGas.Active();
		itemCreater.Active();
		carCreater.Active();
		simulationEventSystem.Active();
		turboButton.Active();
	}

	public void ResetAll(){
		ClearAllObj();
		poisonGas.Reset();
		itemCreater.Reset();
		carCreater.Reset();
		simulationEventSystem.Reset();
		gameCamera.Reset();
		broadcastSystem.Reset();
		helicopter.Unactive();
	}

	public static void AddNewCar(Car car){
		cars.Add(car);
	}

	public static void AddNewGameItem(GameItem gameItem){
		gameItems.Add(gameItem);
	}

	//清除所有在场的所有Car实例物体以及所有GameItem实例物体
	public static void ClearAllObj(){
		if(cars.Count > 0){
			foreach(Car car in cars){
				// Unity's bool test is false for objects already destroyed, so entries destroyed
				// elsewhere are skipped rather than touched.
				if(car){
					car.ForceDestroyObj();
				}
			}
		}
		if(gameItems.Count > 0){
			foreach(GameItem gameItem in gameItems){
				if(gameItem){
					gameItem.DestroyObj();
				}
			}
		}
	}
}
