using UnityEngine;

public class HealZombiesInRange :  MonoBehaviour {
	public LayerMask Mask;
	public bool ReadData = true;
	public float Delay = 2.0f;
	public float SplashRadius = 3.0f;
	public float HealPercent = 1f;
	public int MaxZombiesToHeal = 5;
	void OnEnable() {
		// The first heal comes after Delay*5, which is 10 s with the default. After that it
		// repeats every Delay. Every enable replaces the earlier repeat.
		CancelInvoke("SplashHeal");
		InvokeRepeating ("SplashHeal",Delay*5,Delay);
	}

	void SplashHeal ()
	{
		if (!active)
			return;
		//heal nearby zombies
		Collider[] colliders = Physics.OverlapSphere (transform.position, SplashRadius,Mask);
		Debug.Log ("AOE Heal " + HealPercent + "  " + colliders.Length);
		int count = 0;
		for (var i= 0; i<colliders.Length; i++) {
			// Same-named objects, this one included, are skipped. At most MaxZombiesToHeal zombies
			// get healed.
			if(colliders[i].gameObject.name != gameObject.name)
			if (count<MaxZombiesToHeal)
			{
			colliders[i].SendMessage("AOEHeal", HealPercent);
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
