/*
 * Applies the inspector's sorting layer name and order to the particle renderer once at Start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemSortOrder : MonoBehaviour {

	public int order;
	public string LayerName = "Default";
	private void Start () {
		GetComponent<ParticleSystem>().renderer.sortingLayerName = LayerName;
		GetComponent<ParticleSystem>().renderer.sortingOrder = order;
	}
	
}
