/*
 * Each frame casts a 15-unit ray forward from myTransform against the chosen layers and, on a hit,
 * reflects the forward direction off the surface normal. It turns target about y by the angle
 * between forward and the reflection, logs their cross product, and draws debug rays for the
 * incoming path, the normal and the reflection.
 */
using UnityEngine;

public class TestRebound : MonoBehaviour {
    public Transform myTransform;
    public Transform target;
    private RaycastHit hit;
    [SerializeField]
    private LayerMask layer;

    private void Update ()
    {
        CheckFront();
    }

    private void CheckFront()
    {
        if (Physics.Raycast(myTransform.position, myTransform.forward, out hit, 15, layer))
        {
            Vector3 angle;
            Vector3 v = Vector3.Reflect(myTransform.forward, hit.normal);

            // For level vectors the y sign of this cross product tells which side the reflection
            // turns to, which the angle below does not carry.
            Vector3 cross = Vector3.Cross(myTransform.forward, v);
            Debug.Log(cross);

            angle.x = 0;
            angle.z = 0;
            // Vector3.Angle is unsigned, 0 to 180: a head-on hit reflects straight back and gives
            // 180, a glancing one gives near 0.
            angle.y = Vector3.Angle(myTransform.forward, v);
            target.eulerAngles = angle;
            Debug.DrawRay(hit.point, myTransform.position - hit.point, Color.blue);
            Debug.DrawRay(hit.point, hit.normal, Color.red);
            Debug.DrawRay(hit.point, v, Color.blue);
        }
    }
}
