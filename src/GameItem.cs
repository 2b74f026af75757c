/*
 * Represents an item placed in the world and manages when it is shown. Awake finds the optional
 * Equipment and ItemDescription components and registers with GameResetSystem. One of the
 * Initialized overloads must then set the camera and item data, and each schedules the first
 * CheckVisible after one second. CheckVisible repeats itself through Invoke: it toggles effects
 * and the collider as the item enters or leaves the screen, counts distinct layer-26 colliders
 * beneath the item as a floor number, and shows renderers only on screen and, when the player is
 * indoors, only on the player's floor. CloseGameObject stops that loop and OpenGameObject restarts
 * it.
 */
using UnityEngine;

public class GameItem : MonoBehaviour
{
    public int id;
    public GameBackpackItemInfo gameBackpackItemInfo;
    [HideInInspector]
    public Equipment equipment;
    [HideInInspector]
    public ItemDescription itemDescription;
    public GameItemName gameItemName;
    [SerializeField]
    private FlagType flagType;
    [SerializeField]
    private GameObject beHitEffect;
    [SerializeField]
    private AudioClip beHitSound;
    [SerializeField]
    private TweenPosition _tweenPosition1;
    [SerializeField]
    private TweenPosition _tweenPosition2;
    [SerializeField]
    private BoxCollider boxCollider;
    [SerializeField]
    private GameItemEffect[] gameItemEffects;
    /// <summary>
    /// Set once in Awake from whether an Equipment component is present; it picks the branch taken
    /// by the first Initialized overload.
    /// </summary>
    private bool isEquipment;
    private bool beDestroy;
    private RandomItemsCreatePoint randomItemsCreatePoint;
    public bool bePick;
    private Transform gameCamera;
    private int nowFloorNum;
    private RaycastHit[] rayHits;
    private void Awake()
    {
        equipment = GetComponent<Equipment>();
        itemDescription = GetComponent<ItemDescription>();
        if (equipment)
        {
            isEquipment = true;
        }
        else
        {
            isEquipment = false;
        }
        GameResetSystem.AddNewGameItem(this);
    }
    private bool visible = true;
    private bool lastVisible = true;
    private void CheckVisible()
    {
        visible = GameCommonlyMethod.CheckVisible(transform);
        // Effects and the collider are switched only when visibility changes, not on every check.
        if(lastVisible != visible)
        {
            lastVisible = visible;
            if (lastVisible)
            {
                for (int i = 0; i < gameItemEffects.Length; i++)
                {
                    gameItemEffects[i].Play();
                }
                boxCollider.enabled = true;
            }
            else
            {
                for (int i = 0; i < gameItemEffects.Length; i++)
                {
                    gameItemEffects[i].Stop();
                }
                boxCollider.enabled = false;
            }
        }
        if (visible)
        {

            // Casts down 50 units from half a unit above the item. The mask 1 << 26 keeps only
            // colliders on layer 26.
            rayHits = Physics.RaycastAll(transform.position + Vector3.up * 0.5f, Vector3.down, 50f, 1 << 26);
            System.Collections.Generic.List<GameObject> uniqueHits = new System.Collections.Generic.List<GameObject>();
            // Counting starts at 1 and adds one per distinct object hit, so two different objects
            // below give floor 3; several colliders on one object count once.
            int _nowFloorNum = 1;
            if (rayHits.Length > 0)
            {
                for (int i = 0; i < rayHits.Length; i++)
                {
                    // Each object hit is added to uniqueHits once, so further hits on an object
                    // already counted are skipped.
                    if (uniqueHits.Count > 0)
                    {
                        bool includeThis = false;
                        for (int n = 0; n < uniqueHits.Count; n++)
                        {
                            if (rayHits[i].collider.gameObject == uniqueHits[n])
                            {
                                includeThis = true;
                                break;
                            }
                        }
                        if (!includeThis)
                        {
                            uniqueHits.Add(rayHits[i].collider.gameObject);
                            _nowFloorNum++;
                        }
                    }
                    else
                    {
                        uniqueHits.Add(rayHits[i].collider.gameObject);
                        _nowFloorNum++;
                    }
                }
            }

            // Off screen no ray is cast, so the previous floor number is kept.
            nowFloorNum = _nowFloorNum;
        }

       

        if (visible)
        {
            if (!GameManager.playerIsIndoor)//玩家在戶外
            {
                OpenAllRenderer();
            }
            else//玩家在室內
            {
                // Indoors, renderers show only if the item's floor number equals
                // GameManager.playerFloorNum.
                if (GameManager.playerFloorNum == nowFloorNum)//玩家和物品在同一層樓
                {
                    OpenAllRenderer();
                }
                else//玩家和物品不在同一層樓
                {
                    CloseAllRenderer();
                }
            }
        }
        else
        {
            CloseAllRenderer();
        }

        // Nearer items are checked sooner: the delay is floor(distance / 100) + 0.1 s, so 250
        // units gives 2.1 s and anything under 100 gives 0.1 s. This needs gameCamera, which every
        // Initialized overload sets.
        Invoke("CheckVisible", Mathf.FloorToInt((gameCamera.position - transform.position).magnitude / 100f) + 0.1f);
    }
    
    public void Initialized(RandomItemsCreatePoint _randomItemsCreatePoint, GameCamera _gameCamera)
    {
        gameCamera = _gameCamera.transform;
        randomItemsCreatePoint = _randomItemsCreatePoint;
        if (isEquipment)
        {
            // Equipment stats are initialized before the description reads them.
            equipment.Initialized();
            itemDescription.Initialized(gameItemName, equipment);
        }
        else
        {
            itemDescription.Initialized(gameItemName);
        }
        Invoke("CheckVisible", 1f);
    }

    public void Initialized(GameBackpackItemInfo _gameBackpackItemInfo, GameCamera _gameCamera)
    {
        gameCamera = _gameCamera.transform;
        gameBackpackItemInfo = _gameBackpackItemInfo;
        itemDescription.Initialized(gameItemName);
        Invoke("CheckVisible", 1f);
    }
    public void Initialized(int itemCountOrAmmo, GameCamera _gameCamera)
    {
        gameCamera = _gameCamera.transform;
        // Writes the count into the existing gameBackpackItemInfo instead of replacing it.
        gameBackpackItemInfo.itemCountOrAmmo = itemCountOrAmmo;
        itemDescription.Initialized(gameItemName);
        Invoke("CheckVisible", 1f);
    }
    public void Initialized(Equipment _equipment, GameCamera _gameCamera)
    {
        gameCamera = _gameCamera.transform;
        // Copies every base stat and skill setting of the given equipment onto this item's own
        // Equipment component.
        equipment.SetEquipmentProperty((int)_equipment.gameItemName, _equipment.base_hp, _equipment.base_weaponAtkPercent, _equipment.base_weaponAccuracyPercent,
            _equipment.base_weaponReloadSpeedPercent, _equipment.base_crit, _equipment.base_critDamage, _equipment.base_defensePercent,
            _equipment.base_moveSpeedPercent, _equipment.base_viewPercent, (int)_equipment.skillProprety.skillType,
            _equipment.skillProprety.isActiveSkill, _equipment.skillProprety.damage, _equipment.skillProprety.slowDonwPercent);
        // The description takes the name from the equipment, not from gameItemName.
        itemDescription.Initialized(equipment.gameItemName, equipment);
        Invoke("CheckVisible", 1f);
    }





    public void SetPositionAndActive(Vector3 position)
    {
        // Clears the picked and destroyed flags so a reused item starts fresh. It then moves the
        // item and reactivates it, which restarts the visibility checks.
        bePick = false;
        beDestroy = false;
        transform.position = position;
        OpenGameObject();
    }

    private void CloseAllRenderer()
    {
        // Looks up child renderers again on every call.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
    }

    private void OpenAllRenderer()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }
    }
    public void UnloadItemEffect(GameBackpackItemInfo _gameBackpackItemInfo,Vector3 from, Vector3 to)
    {
        gameBackpackItemInfo = _gameBackpackItemInfo;
        transform.position = to;
    }

    public void DestroyTweenPosition()
    {
        Destroy(_tweenPosition1);
        Destroy(_tweenPosition2);
    }
    private void BeHitEffect()
    {
        AudioSource.PlayClipAtPoint(beHitSound, transform.position);
        // The effect keeps its prefab's rotation.
        Instantiate(beHitEffect, transform.position, beHitEffect.transform.rotation);
    }

    public void DestroyObj()
    {
        beDestroy = true;
        // Removes the description UI before destroying the object.
        itemDescription.DestroyUI();
        Destroy(gameObject);
    }
    private void AutoDestroyObj()
    {
        // Unity's overloaded bool check skips the call if the object was already destroyed.
        if(gameObject)
        {
            DestroyObj();
        }
    }
    public void BePick()
    {
        DestroyObj();
    }

    public void CloseGameObject()
    {
        gameObject.SetActive(false);
        itemDescription.Hide();
        // Stops the repeating CheckVisible loop while the item is inactive.
        CancelInvoke("CheckVisible");
    }
    public void OpenGameObject()
    {
        gameObject.SetActive(true);
        itemDescription.UpdatePosition();//修正座標，原座標是創建時的?的位置

        // Restarts the loop one second after reactivation.
        Invoke("CheckVisible", 1f);
    }
}
