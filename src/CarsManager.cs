/*
 * Registry of the cars in play and factory for car prefabs. CarLogin gives each car an increasing
 * id and remembers the local player's car, and CarLogout only drops a car from the list. Prefabs
 * are found in carInfo by carNum, not by array index.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarsManager : MonoBehaviour
{
    List<Car> cars=new List<Car>();
    private int idNum;
    private Car myCar;
    public CarInfo[] carInfo;
    public int CarLogin(Car car,bool isMine)
    {
        cars.Add(car);
        if(isMine)
        {
            myCar=car;
        }
        // Post-increment returns 0, 1, 2 and so on; ids are not reused after logout.
        return idNum++;
    }
    public void CarLogout(Car car)
    {
        cars.Remove(car);
    }
    /// <summary>
    /// 获取自己的汽车引用
    /// </summary>
    /// <returns></returns>
    public Car GetMyCar()
    {
        return myCar;
    }
    public GameObject InstantiateCar(int carNum,Vector3 position,Quaternion rotation)
    {
        return Instantiate(SelectCar(carNum).gameObject,position,rotation);
    }
    /// <summary>
    /// Linear search by carNum; returns null when no entry matches.
    /// </summary>
    private CarInfo SelectCar(int carNum)
    {
        for(int i=0;i<carInfo.Length;i++)
        {
            if (carInfo[i].carNum == carNum)
            {
                return carInfo[i];
            }
        }
        return null;
    }
}
