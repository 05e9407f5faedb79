/*
 * Stores a public terrainid string on its GameObject; the class has no logic.
 */
using UnityEngine;

public class EasyRoads3DTerrainID : MonoBehaviour
{
	public string terrainid;
}
