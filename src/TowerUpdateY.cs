/*
 * Every 0.5 s sets the sprite's sorting order to 250 − 20z: z = 2 gives 210.
 */
using UnityEngine;

public class TowerUpdateY : MonoBehaviour {
	
	tk2dSprite sprite;
	
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		InvokeRepeating("UpdateY", 0.5f, 0.5f);
		UpdateY();
	}
	
	void UpdateY ()
	{
		Vector3 pos = transform.position;	
		float order = -(pos.z * 20);
		sprite.SortingOrder = (int)(order + 250);
	}
}
