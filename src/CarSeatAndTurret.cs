/*
 * Serializable record tying a seat, turret and exit transform to an index, an occupancy flag and
 * the occupying Human.
 */
using UnityEngine;

[System.Serializable]
public struct CarSeatAndTurret
{
    public int index;
    public Transform seat;
    public Transform turret;
    public Transform getOffPoint;
    public bool isEmpty;
    public Human human;
}
