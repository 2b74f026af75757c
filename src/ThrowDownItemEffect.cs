/*
 * Plays a short effect for a thrown-down item. ThrowDown detaches the object, doubles the first
 * renderer's scale, and adds a Rigidbody with a random impulse and spin. It then starts blinking
 * all given renderers and destroys the object two seconds later.
 */
using UnityEngine;




public class ThrowDownItemEffect : MonoBehaviour
{
    MeshRenderer[] myMeshRenderers;


    /// <summary>
    /// The array must be non-empty, because index 0 is read here and on every Flicker.
    /// </summary>
    public void ThrowDown(MeshRenderer[] _MeshRenderers)
    {
        myMeshRenderers = _MeshRenderers;
        this.transform.parent = null;
        _MeshRenderers[0].transform.localScale = Vector3.one * 2;
        Rigidbody rigidbody = this.gameObject.AddComponent<Rigidbody>();
        // The int Random.Range call gives -10 to 9 sideways and a fixed 10 upward.
        rigidbody.AddForce(new Vector3(Random.Range(-10, 10), 10, Random.Range(-10, 10)), ForceMode.Impulse);
        // The integer ranges give each torque axis a value from -100 to 99.
        rigidbody.AddTorque(new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), Random.Range(-100, 100)), ForceMode.Impulse);
        Flicker();
        DestroyObj();
    }


    /// <summary>
    /// Toggles every renderer based on the first one's state: hidden for 0.1 s, then shown for 0.2
    /// s. It reschedules itself until the object is destroyed.
    /// </summary>
    void Flicker()
    {
        if (myMeshRenderers[0].enabled)
        {
            for (int i = 0; i < myMeshRenderers.Length; i++)
            {
                myMeshRenderers[i].enabled = false;
            }
            Invoke("Flicker", 0.1f);
        }
        else
        {
            for (int i = 0; i < myMeshRenderers.Length; i++)
            {
                myMeshRenderers[i].enabled = true;
            }
            Invoke("Flicker", 0.2f);
        }
    }


    void DestroyObj()
    {
        GameObject.Destroy(this.gameObject, 2);
    }
}
