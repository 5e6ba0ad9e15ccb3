using UnityEngine;


/// <summary>
/// Data-only component with no logic. Other scripts read these parts to aim, spawn projectiles and
/// play the fire clip.
/// </summary>
[AddComponentMenu("TDTK/InGameObject/TurretObject")]
public class TurretObject : MonoBehaviour {
	
	public Transform[] shootPoint;							//the barrel/gun nodes where projectiles are spawned from
	
	public Transform barrelPivotPoint;						//the point where barrel rotation happened, usually different from the base rotation
	
	public GameObject fireAniObj;							//*optional, the gameobject with the animation component attached
															//	usually the same object as barrelPivotPoint
	public AnimationClip fireAnimation;						//the animation clip for firing in the fireAniObj

	[HideInInspector] public Animation aniBody;
}
