/*
 * Addresses Map sections by column x and row y in map2DArray and forwards reset requests to them.
 * ShowMap shows one section immediately, builds it if needed, and runs the callback once it is
 * ready.
 */
using UnityEngine;

public class MapsManager : MonoBehaviour {
	public Map2DArray [] map2DArray;

	public void ShowMap( int x, int y ,System.Action callBack) {
		ResetNearMapsCheckDistanceTime (x, y, callBack);
	}

	private void ResetNearMapsCheckDistanceTime(int x, int y,System.Action callBack) {
		ResetMapsCheckDistanceTime (x,y,callBack, true);
	}

	private void ResetMapsCheckDistanceTime(int x, int y,bool showNow) {
		// Bounds are checked per column because each column's maps array has its own length;
		// out-of-range x or y returns without calling anything, so the callback never runs.
		if (x >= 0 && x < map2DArray.Length) {
			if (y < 0 || y >= map2DArray [x].maps.Length) {
				return;
			}
		}
		else {
			return;
		}
		
		map2DArray[x].maps[y].ResetCheckDistanceTime(false, true, showNow);
	}

	private void ResetMapsCheckDistanceTime(int x, int y,System.Action callBack,bool showNow) {
		if (x >= 0 && x < map2DArray.Length) {
			if (y < 0 || y >= map2DArray [x].maps.Length) {
				return;
			}
		}
		else {
			return;
		}
		
		map2DArray[x].maps[y].ResetCheckDistanceTime(callBack, false, showNow);
	}

	private void InstantiateAll() {
		for (int i = 0; i < map2DArray.Length; i++) {
			for (int j = 0; j < map2DArray[i].maps.Length; j++) {
				// Arguments (true, false, true) build every section one object per frame and show
				// it, without re-showing tracked children.
				map2DArray[i].maps[j].ResetCheckDistanceTime(true, false, true);
			}
		}
	}
}
