/*
 * Makes any car whose rigidbody enters this trigger drown, unless it is already destroyed.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Car car = other.attachedRigidbody.GetComponent<Car>();
        if (!car.beDestroy)
        {
            car.Drowned();
        }
    }
}
