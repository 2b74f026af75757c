/*
 * Plain per-car stats and prices, read by CarsManager to pick a prefab by carNum and by the store
 * menu to fill its labels.
 */
using UnityEngine;

public class CarInfo : MonoBehaviour
{
    public string carName;
    public int carNum;
    public int hp;
    public int maxPeople;
    public int hitRate;
    public string stunt;
    public int money;
    public float cash;
}
