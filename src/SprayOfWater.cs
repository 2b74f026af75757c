/*
 * Detaches this object from its parent and destroys it one second later.
 */
using UnityEngine;




public class SprayOfWater : MonoBehaviour
{
    public void Active()
    {
        
    }


    public void DestroySprayOfWater()
    {
        transform.parent = null;
        GameObject.Destroy(gameObject, 1);
    }
}
