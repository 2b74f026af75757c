/*
 * Drives a thrown grenade. Active loads the thrower's combat stats, launches and spins the body,
 * starts a flashing material and a team-coloured trail, and arms a fuse. The grenade explodes
 * once, when the fuse runs out or when it touches an enemy car or human. It explodes by spawning
 * an AreaDamage with the same stats and then destroying itself.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {
	public string attacker_ID;
	public string attacker_TeamID;
	public int attacker_CarID;
	[SerializeField]
	private int moveSpeed = 30;
	[SerializeField]
	private int duration = 10;
	[SerializeField]
	private GameObject areaDamage;
	[SerializeField]
	private GameObject crashAudioTrigger;
	[SerializeField]
	private ParticleSystem particleSystem;
	private int damage;
	private int crit;
	private int critDamage;
	private int poison;
	private int slowDownPercent;
	private int areaDamagePercent;
	private bool beDestroy;
	private ParticleControl particleControl;
	[SerializeField]
	private AudioClip explisionSound;

	[SerializeField]
	private MeshRenderer myMeshRenderer;
	private Material originMaterial;
	private Material self_Illumin_Diffuse_Material;
	[SerializeField]
	private Texture2D whiteTexture1;
	private int textureNum;

	public void Active(string id, string teamID, int carID, int damage, int crit, int critDamage, int poison, int slowDownPercent){
		attacker_ID = id;
		attacker_TeamID = teamID;
		attacker_CarID = carID;
		this.damage = damage;
		this.crit = crit;
		this.critDamage = critDamage;
		this.poison = poison;
		this.slowDownPercent = slowDownPercent;
		beDestroy = false;
		// A white self-illuminated material is built on every activation, and swapping it with the
		// original gives the flashing. GrenadeDestroy destroys it because runtime-created
		// materials are not freed with the object.
		originMaterial = myMeshRenderer.material;
		self_Illumin_Diffuse_Material = new Material(Shader.Find("Self-Illumin/Diffuse"));
		self_Illumin_Diffuse_Material.mainTexture = whiteTexture1;
		GetComponent<Rigidbody>().velocity = transform.forward * moveSpeed;
		GetComponent<Rigidbody>().angularVelocity = transform.right * 360;
		Flicker();
		// Blue for the local player's team, red for everyone else.
		if(attacker_TeamID == PlayerInformation.MyTeamID){
			particleSystem.startColor = new Color(0, 0, 1);
		}else{
			particleSystem.startColor = new Color(1, 0, 0);
		}
		particleSystem.Play();
		Invoke("ActiveCrashAudioTrigger", 0.1f);
		CancelInvoke("GrenadeDestroy");
		Invoke("GrenadeDestroy", duration);
	}

	private void GrenadeDestroy(){
		// beDestroy makes sure there is one explosion even if the fuse and a collision both fire.
		if(!beDestroy){
			CancelInvoke("GrenadeDestroy");
			beDestroy = true;
			AudioManager.PlayAudioClip_OneShot(explisionSound, transform.position, 2);
			GameObject areaDamageInstance = GameObject.Instantiate(areaDamage, transform.position, areaDamage.transform.rotation);
			areaDamageInstance.GetComponent<AreaDamage>().Active(attacker_ID, attacker_TeamID, attacker_CarID, damage, crit, critDamage, poison, slowDownPercent);
			Destroy(gameObject);
			Destroy(self_Illumin_Diffuse_Material);
		}
	}

	private void ActiveCrashAudioTrigger(){
		crashAudioTrigger.SetActive(true);
	}

	private void Flicker(){
		// Alternates 0.1 s lit white and 0.2 s normal, one flash every 0.3 s, until the object is
		// destroyed.
		if(textureNum == 0){
			textureNum = 1;
			myMeshRenderer.material = self_Illumin_Diffuse_Material;
			Invoke("Flicker", 0.1f);
		}else{
			textureNum = 0;
			myMeshRenderer.material = originMaterial;
			Invoke("Flicker", 0.2f);
		}
	}

	private void OnTriggerEnter(Collider other){
		if(!beDestroy){
			switch(other.tag){
				case "CarBody":{
					// The thrower's own car (same id) and humans on the thrower's team don't set
					// it off, and other tags are ignored. CarBody and HumanBody colliders need an
					// attached rigidbody carrying a Car or Human.
					if(attacker_CarID != other.attachedRigidbody.GetComponent<Car>().id){
						GrenadeDestroy();
					}
					break;
				}
				case "HumanBody":{
					if(attacker_TeamID != other.attachedRigidbody.GetComponent<Human>().teamID){
						GrenadeDestroy();
					}
					break;
				}
				default:{
					break;
				}
			}
		}
	}
}
