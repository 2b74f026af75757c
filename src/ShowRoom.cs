using UnityEngine;

/// <summary>
/// Declares no members, so it acts only as its Photon base class.
/// </summary>
public class ShowRoom : Photon.PunBehaviour {


}
