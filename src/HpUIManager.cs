/*
 * Spawns health bars from the shared pool under this object at 288x scale. Every frame it updates
 * each listed bar, until RecycleHpUI removes the bar and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class HpUIManager : MonoBehaviour {
	private List<HpUI> hpUIs = new List<HpUI>();

	public HpUI InstantiateHpUI(){
		HpUI hpUI = GamePool.hpUIPool.Spawn().GetComponent<HpUI>();
		hpUI.transform.parent = transform;
		hpUI.transform.localScale = Vector3.one * 32 * 9;
		hpUIs.Add(hpUI);
		return hpUI;
	}

	public void RecycleHpUI(HpUI hpUI){
		hpUIs.Remove(hpUI);
		hpUI.Recycle();
	}

	void Update(){
		for(int i = 0; i < hpUIs.Count; i ++){
			hpUIs[i].UpdateObj();
		}
	}
}
