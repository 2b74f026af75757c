/*
 * Holds map layout settings and works out which square zone of zoneSize units the player stands
 * in, using the player's x and z as ground coordinates.
 */
using UnityEngine;

public class MapCreater : MonoBehaviour {
	[SerializeField]
	private Transform player;
	[SerializeField]
	private Vector2 mapSize;
	[SerializeField]
	private int zoneSize = 300;
	[SerializeField]
	private Vector2 playerPosition;
	[SerializeField]
	private int playerInZoneNumber;
	[SerializeField]
	private int mapHorizontalLength;
	[SerializeField]
	private int mapVerticalLength;
	[SerializeField]
	private Vector2 playerInZonePosition;
	[SerializeField]
	private Vector2 oldPlayerInZonePosition = new Vector2 (99999.0f,99999.0f);
	[SerializeField]
	public MapHorizontalPrefab[] mapHorizontalPrefab;
	[SerializeField]
	public Map2DArray [] map2DArray;

	private void CheckPlayerPosition() {
		playerPosition = new Vector2 (player.position.x, player.position.z);

		// Worked: zoneSize 300 and x 650 give 2.17, cast to 2. The cast truncates toward zero, so
		// x -100 and x 100 both land in zone 0.
		playerInZonePosition.x = (int)(playerPosition.x/zoneSize);
		playerInZonePosition.y = (int)(playerPosition.y/zoneSize);

		bool showMap = true;

		if (oldPlayerInZonePosition.x != playerInZonePosition.x) {
			showMap =false;
		}

		if (oldPlayerInZonePosition.y != playerInZonePosition.y) {
			showMap =false;
		}
	}

	private void CreateMapZone() {

	}
}
