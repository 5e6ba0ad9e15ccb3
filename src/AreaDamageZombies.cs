/*
 * Deals one delayed splash hit each time the object is enabled: after Delay seconds it can refresh
 * damage and radius from a sheet row, then sends that damage to every collider on Mask within the
 * radius.
 */
using UnityEngine;

public class AreaDamageZombies : MonoBehaviour {

	public LayerMask Mask;
	public int GoogleRowNum;
	public bool ReadData = true;

	public float Delay = 0.2f;
	public float SplashRadius = 1.0f;
	public float Damage = 1f;
	public string GoogleSheetName = "AreaTower";

	void OnEnable(){
		// Runs once per enable, so re-enabling a pooled object triggers another hit.
		Invoke ("SplashDamage", Delay);
	}

	void SplashDamage(){
		if (ReadData) {
			Damage = GoogleDataController.GetValue (GoogleSheetName, "ShotDamage", GoogleRowNum, Damage);
			SplashRadius = GoogleDataController.GetValue (GoogleSheetName, "ShotSplashRange", GoogleRowNum,SplashRadius);
		}
		// apply damage in radius
		Collider[] AoeHit = Physics.OverlapSphere (transform.position, SplashRadius, Mask);
		Debug.Log ("AOE Explosion "+Damage+"  "+AoeHit.Length);
		for (int i = 0; i < AoeHit.Length; i++) {
			AoeHit [i].SendMessage ("AOEDamage", Damage);
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		// Draws the radius as currently stored, which may differ from sheet values until a splash
		// runs.
		Gizmos.DrawWireSphere(transform.position, SplashRadius);
	}
}
