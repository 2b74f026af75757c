/*
 * Walks a HumanControl-driven character toward random points within 20 units horizontally of where
 * it woke. Each frame it moves and looks toward the current point until within 1 unit, then waits
 * 0.5 to 2.1 seconds before RandomPosition picks the next one.
 */
using UnityEngine;

public class TestMoveFire : MonoBehaviour {
    private Vector3 originPosition;
    private Vector3 randomPosition;
    private HumanControl humanControl;
    private bool isMoving;

    private void Awake()
    {
        humanControl = GetComponent<HumanControl>();
        originPosition = transform.position;
        RandomPosition();
    }

    private void RandomPosition()
    {
        isMoving = true;
        // The sphere offset's height is overwritten next, so the point stays at the starting
        // height.
        randomPosition = originPosition + Random.insideUnitSphere * 20;
        randomPosition.y = originPosition.y;
    }

    private void Update()
    {
        // A squared distance above 1 means farther than 1 unit, without taking a square root.
        if ((randomPosition - transform.position).sqrMagnitude > 1)
        {
            humanControl.Move((randomPosition - transform.position).normalized, true);
            humanControl.Look((randomPosition - transform.position).normalized);
        }
        else
        {
            // isMoving makes the pause get scheduled once per arrival; RandomPosition sets it back
            // to true.
            if (isMoving)
            {
                isMoving = false;
                CancelInvoke("RandomPosition");
                Invoke("RandomPosition", Random.Range(0.5f, 2.1f));
            }
        }
    }
}
