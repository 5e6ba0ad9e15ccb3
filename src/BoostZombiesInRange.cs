/*
 * Every BoostTime seconds after being enabled, sends AOEBoost to up to MaxZombiesToBoost colliders
 * in Mask within SplashRadius, and draws that radius when the object is selected.
 */
using UnityEngine;

public class BoostZombiesInRange :  MonoBehaviour {
	public LayerMask Mask;
    private float BoostTime = 2;
    public float SplashRadius = 3.0f;
	public int MaxZombiesToBoost = 5;

	void OnEnable() {
		// Every 2 seconds after enabling. OnEnable runs on each enable, so the earlier repeat is
		// cancelled first.
		CancelInvoke("SplashBoost");
		InvokeRepeating ("SplashBoost",BoostTime,BoostTime);
	}

	void SplashBoost ()
	{
	if (!active)
			return;
		//boost nearby zombies
		Collider[] colliders = Physics.OverlapSphere (transform.position, SplashRadius,Mask);
		Debug.Log ("AOE Boost " + colliders.Length + " " + name);
		int count = 0;
		for (var i= 0; i<colliders.Length; i++) {
            Debug.Log("AOEBoost onto " + colliders[i].name);
			// Skips any collider whose object has the same name as this one, which includes this
			// object itself; the cap counts only boosts actually sent.
			if(colliders[i].gameObject.name != gameObject.name)
			if (count<MaxZombiesToBoost)
			{
            // The value passed is BoostTime, the same 2 used as the repeat interval.
            colliders[i].SendMessage("AOEBoost", BoostTime);
			count++;
			}			
		}
	}
	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, SplashRadius);
	}
}
