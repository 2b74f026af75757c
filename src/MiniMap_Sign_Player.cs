/*
 * A MonoBehaviour with no members, usable only as an attachable component type.
 */
using UnityEngine;

public class MiniMap_Sign_Player : MonoBehaviour
{
	
}
