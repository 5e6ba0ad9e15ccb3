/*
 * Runs the shared Waiting/Shoot state machine for a tower that fires a delayed strike. While in
 * Shoot, any animation event from the shoot clip calls ShootLaser, which plays laserAnim and a
 * sound and schedules SatFire 0.5 s later. SatFire picks the UnitCreep with the most life within a
 * sphere of radius 1000 around the world origin on the Mask layers. It moves LaserAnimSat onto
 * that creep, plays it and sends AOEDamage equal to the tower's base damage. Start hides the
 * sprite until the tower is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RangeTowerNuclear : MonoBehaviour
{
	//Alias
	public delegate void FC();
	
	//State enums
	public enum _States
	{
		Waiting=0,	//Looking for target
		Shoot,
		
		/// <summary>
		/// MAX also marks "no state yet", so the first SetState calls no OnExit.
		/// </summary>
		MAX,
	}
	
	//States
	public _States CurrentState = _States.MAX;
	
	//Special idle animations
	public DirectionData[] IdleData;
	public DirectionData[] ShootData;

	/// <summary>
	/// Layers searched by SatFire's overlap sphere.
	/// </summary>
	public LayerMask Mask;
	public tk2dSpriteAnimator LaserAnimSat;
	public tk2dSpriteAnimator laserAnim;
	//Animation component shortcut
	public tk2dSpriteAnimator catAnimatedSprite;
	public tk2dSprite catSprite;
	
	public Transform Turret;
	//Sub-States
	public Direction2D direction = new Direction2D();
	
	//internal stuff
	private struct FSMData
	{
		public string name;
		public FC OnEntry;
		public FC OnUpdate;
		public FC OnExit;
		
		public FSMData(string _name, FC _OnEntry, FC _OnUpdate, FC _OnExit)
		{
			name = _name;
			OnEntry = _OnEntry;
			OnUpdate = _OnUpdate;
			OnExit = _OnExit;
		}
	}
	/// <summary>
	/// Indexed by (int)_States, so entries in Start follow the enum order.
	/// </summary>
	FSMData[] States;

	UnitTower tower;
	
	PlatformTD platform;

	
	IEnumerator Start ()
	{
		catSprite.gameObject.SetActive(false);
		States = new FSMData[2];
		int i = 0;
		States[i++] = new FSMData("Waiting", new FC(Waiting_Entry), new FC(Waiting_Update), new FC(Waiting_Exit));
		States[i++] = new FSMData("Shoot", new FC(Shoot_Entry), new FC(Shoot_Update), new FC(Shoot_Exit));
		// Reset so SetState(Waiting) runs only Waiting_Entry.
		CurrentState = _States.MAX;
		SetState(_States.Waiting);
		
		float distance = float.MaxValue;
		Transform best = null;
		// Keeps the nearest platform transform; an empty list leaves best null.
		foreach(Transform t in BuildManager.buildManager.platforms)
		{
			float dist = Vector3.Distance(t.position, transform.position);
			if(dist < distance)
			{
				distance = dist;
				best = t;
			}
		}
		
		if(best == null)
		{
			Debug.LogError("Cant find platform");
		}
		platform = best.GetComponent<PlatformTD>();
		
		tower = GetComponent<UnitTower>();
		
		Debug.Log("Range Tower Start!");
		
		// Polls every 0.5 s while Update already drives Waiting.
		while(!tower.built) { yield return new WaitForSeconds(0.5f); }
		
		catSprite.gameObject.SetActive(true);
		Debug.Log("Range Tower Built!");
	}
	
	//Safely sets the state
	void SetState(_States newState)
	{
		// A repeat request for the current state is ignored, so a running shot is not restarted.
		if (newState == CurrentState)
			return;

		//Kill the current state
		if (CurrentState < _States.MAX)
			States[(int)CurrentState].OnExit();
		
		//Change the state
		CurrentState = newState;
		States[(int)CurrentState].OnEntry();
	}
	
	public void Shoot()
	{
		SetState(_States.Shoot);
	}
	
	void Update ()
	{
		States[(int)CurrentState].OnUpdate();
		
	}
	
	void Waiting_Entry ()
	{
	}
	void Waiting_Update ()
	{
		float angle = Turret.eulerAngles.y;
		// Recomputed each frame so the idle pose follows the turret.
		direction = Direction2D.FromAngleDiagonals(angle);
		Direction2D.SetAnim<DirectionData>(ref IdleData, direction, ref catSprite, ref catAnimatedSprite);
	}
	void Waiting_Exit ()
	{
		
	}
	
	void Shoot_Entry ()
	{
		float angle = Turret.eulerAngles.y;
		direction = Direction2D.FromAngleDiagonals(angle);
		Direction2D.SetAnim<DirectionData>(ref ShootData, direction, ref catSprite, ref catAnimatedSprite);
		// Each animation event in the shoot clip calls ShootLaser, so a clip with two events
		// schedules two strikes. Assigning with = replaces any earlier handler.
		catAnimatedSprite.AnimationEventTriggered = (a,b,c) =>
		{
			ShootLaser();
		};
	}
	void Shoot_Update ()
	{
		if(!catAnimatedSprite.Playing)
		{
			SetState(_States.Waiting);
		}
	}
	void Shoot_Exit ()
	{
		// Cleared so events from idle clips cannot fire the laser.
		catAnimatedSprite.AnimationEventTriggered = null;
	}
	
	void ShootLaser()
	{
		laserAnim.Play();
		// SatFire is invoked by name, so renaming it needs a matching change to this string.
		Invoke("SatFire", 0.5f);
		MasterAudio.PlaySound("Laser", 2f);
	}
	
	void SatFire()
	{
		// The sphere is centred on the world origin, not on the tower.
		Collider[] hitcolliders = Physics.OverlapSphere(Vector3.zero, 1000, Mask);
		
		Debug.Log("Lightning Kill " + hitcolliders.Length + " " + gameObject.name);
		MasterAudio.PlaySound("Laser", 1f);
		int id = 0;
		
		// Only creeps with life above 0 can win, and ties keep the first found: lives 20, 80, 80
		// pick the first 80.
		float mosthealth = 0;
		UnitCreep mostunit = null;
		
		for (; id < hitcolliders.Length; id++)
		{
			if(hitcolliders[id] != null)
			{
				UnitCreep c = hitcolliders[id].GetComponent<UnitCreep>();
				
				if(c != null && c.life > mosthealth)
				{
					mosthealth = c.life;
					mostunit = c;
				}
				
			}
		}
		
		// A positive mosthealth guarantees mostunit was assigned.
		if(mosthealth > 0)
		{
			
			Debug.Log("Laser Damage onto " + mostunit.name);
			LaserAnimSat.Play();
			// Moves the strike effect onto the chosen creep.
			LaserAnimSat.transform.position = mostunit.transform.position;
			// DontRequireReceiver means a creep without an AOEDamage handler raises no error.
			mostunit.gameObject.SendMessage("AOEDamage", tower.baseStat.damage,
		                                    SendMessageOptions.DontRequireReceiver);
			
		}
	}
}
