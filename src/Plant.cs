/*
 * Hides a plant or obstacle when an object tagged CarBody enters its trigger, plays a particle
 * effect and a crash sound, and restores it 30 seconds later. While it is down, beDestroy stops
 * further hits from retriggering it. DestroyTree and ReviveTree switch the same model and
 * colliders off and then on again.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class Plant : MonoBehaviour
{
    [SerializeField]
    private GameObject model;
    [SerializeField]
    private BoxCollider boxCollider;
    [SerializeField]
    private BoxCollider boxCollider2;
    private bool beDestroy;

    [SerializeField]
    private AudioClip crashSound;

    [SerializeField]
    private GameObject particle;

    [SerializeField]
    private bool isPlant = true;

    void Start()
    {
        beDestroy = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (!beDestroy && collider.CompareTag("CarBody"))
        {
            DestroyTree();
        }
    }

    private void DestroyTree()
    {
        beDestroy = true;
        model.SetActive(false);
        boxCollider.enabled = false;
        if(boxCollider2)
        {
            boxCollider2.enabled = false;
        }

        if(isPlant)
        {
            GamePool.treeParticlePool.Spawn(transform.position, new Vector3(-90, 0, 0)).GetComponent<ParticleControl>().Active();
        }
        else
        {
            // Non-plant objects use their own particle prefab instead of the shared tree particle
            // pool. The copy takes the prefab's rotation and is destroyed after 2 seconds.
            Destroy(Instantiate(particle, transform.position, Quaternion.Euler(particle.transform.eulerAngles)), 2f);
        }

        AudioManager.PlayAudioClip_OneShotAsChild(crashSound, transform, 1f, 100f, 0.75f, 1f);
        Invoke("ReviveTree", 30f);
    }

    private void ReviveTree()
    {
        beDestroy = false;
        model.SetActive(true);
        boxCollider.enabled = true;
        if (boxCollider2)
        {
            boxCollider2.enabled = true;
        }
    }
}
