/*
 * Every 10 seconds, after a random first delay of 1 to 10 seconds, stops the rigidbody and
 * restores the start pose if the object has drifted more than 200 units from where it started.
 */
using UnityEngine;

public class GameObjectRight : MonoBehaviour {
    public Vector3 originWorldPosition;
    public Vector3 originWorldEulerAngles;

    private void Start() {
        originWorldPosition = transform.position;
        originWorldEulerAngles = transform.eulerAngles;
        InvokeRepeating("Right", Random.Range(1f, 10f), 10f);
    }

    private void Right() {
        if ((originWorldPosition - transform.position).sqrMagnitude > (200 * 200)) {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            transform.position = originWorldPosition;
            transform.eulerAngles = originWorldEulerAngles;
        }
    }
}
