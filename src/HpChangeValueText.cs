/*
 * Shows a floating number for an HP change. Each entry point sets the colour (red damage, orange
 * crit, magenta poison, green heal), the sign, the position and a goal one unit up. It then
 * returns itself to the pool after 1 second.
 */
using UnityEngine;

public class HpChangeValueText : MonoBehaviour {
	[SerializeField]
	TMPro.TextMeshPro textMeshPro;
	private float alpha;
	private Color color;
	private Vector3 toPosition;

	public void Damage(int damage, Vector3 position){
		textMeshPro.color = new Color(1, 0, 0, 1);
        transform.position = position;
		toPosition = transform.position + Vector3.up;
		alpha = 1;
		// The colour field must be refreshed here because Update writes it back every frame. If
		// left stale, the text would take the colour from its previous use.
		color = textMeshPro.color;
		color.a = alpha;
		textMeshPro.color = color;
		textMeshPro.text = "-" + damage.ToString();
		Invoke("Recycle", 1f);
	}
	
	public void CritDamage(int damage, Vector3 position){
		textMeshPro.color = new Color(1f, 0.5f, 0, 1);
        transform.position = position;
		toPosition = transform.position + Vector3.up;
		alpha = 1;
		color = textMeshPro.color;
		color.a = alpha;
		textMeshPro.color = color;
		textMeshPro.text = "-" + damage.ToString();
		Invoke("Recycle", 1f);
	}

	public void Poison(int damage, Vector3 position){
		textMeshPro.color = new Color(1f, 0, 1f, 1);
		transform.position = position;
		toPosition = transform.position + Vector3.up;
		alpha = 1;
		color = textMeshPro.color;
		color.a = alpha;
		textMeshPro.color = color;
		textMeshPro.text = "-" + damage.ToString();
		Invoke("Recycle", 1f);
	}

	public void Heal(int healValue, Vector3 position){
		textMeshPro.color = new Color(0, 1, 0, 1);
        transform.position = position;
		toPosition = transform.position + Vector3.up;
		alpha = 1;
		color = textMeshPro.color;
		color.a = alpha;
		textMeshPro.color = color;
		textMeshPro.text = "+" + healValue.ToString();
		Invoke("Recycle", 1f);
	}

	void Update(){
		// Closes a deltaTime share of the remaining gap each frame. Alpha falls by 1 per second,
		// so it nears 0 when Recycle runs at 1 s.
		transform.position = Vector3.Lerp(transform.position, toPosition, Time.deltaTime);
		alpha -= Time.deltaTime;
		color.a = alpha;
		textMeshPro.color = color;
	}

	public void Recycle(){
		GamePool.hpChangeValueText.Recycle(gameObject);
	}
}
