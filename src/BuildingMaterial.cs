/*
 * Exposes one Renderer field for other components to read or assign.
 */
using UnityEngine;

public class BuildingMaterial : MonoBehaviour 
{
	public Renderer buildingRenderer;
}
