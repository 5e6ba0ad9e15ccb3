/*
 * Editor gizmos that show worldposition as a yellow sphere joined by a green line to this object's
 * cube, plus solid shapes when it is selected.
 */
using UnityEngine;

public class FighterPoint : MonoBehaviour {

	public Vector3 worldposition;

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(worldposition, 1);
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(worldposition, 1);
		
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.position, new Vector3(0.5f, 0.5f, 0.5f));
		Gizmos.DrawLine(transform.position, worldposition);
	}
}
