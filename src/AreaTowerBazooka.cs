/*
 * Runs the same Waiting/Shoot state machine as the other towers, with facing from
 * FromAngleDiagonals. On entering Shoot it hooks the animator's animation-event callback to
 * ShootLaser and clears it again on exit, so only events from the shoot clip reach it. SatFire
 * searches a sphere of radius 1000 around the world origin on the Mask layers, picks the UnitCreep
 * with the most life and sends it AOEDamage equal to the tower's base damage. Start hides the
 * sprite, finds the nearest platform and shows the sprite only once the tower is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AreaTowerBazooka : MonoBehaviour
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
	/// Layers that SatFire's overlap sphere takes into account.
	/// </summary>
	public LayerMask Mask;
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
	/// Indexed by (int)_States, so the entry order in Start must follow the enum.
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
		// Reset to MAX so SetState(Waiting) below runs only Waiting_Entry.
		CurrentState = _States.MAX;
		SetState(_States.Waiting);
		
		float distance = float.MaxValue;
		Transform best = null;
		// Keeps the platform transform nearest to this tower; an empty list leaves best null.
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
		
		Debug.Log("Area Bazooka Tower Start!");
		
		// Polls every 0.5 s while Update already runs Waiting.
		while(!tower.built) { yield return new WaitForSeconds(0.5f); }
		
		catSprite.gameObject.SetActive(true);
		Debug.Log("Area Bazooka Tower Built!");
	}
	
	//Safely sets the state
	void SetState(_States newState)
	{
		// Asking for the current state again does nothing, so a running shot is not restarted.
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
		// Yaw is recomputed each frame so the idle pose follows the turret.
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
		// Any animation event raised while the shoot clip plays calls ShootLaser, and its three
		// arguments are ignored. Assigning with = replaces any earlier handler instead of stacking
		// them.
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
		// Cleared so events from later clips, such as idle, do not call ShootLaser.
		catAnimatedSprite.AnimationEventTriggered = null;
	}

	void ShootLaser()
	{
	}

	void SatFire()
	{
		
		// The sphere is centred on the world origin, not on the tower, and is filtered by Mask.
		Collider[] hitcolliders = Physics.OverlapSphere(Vector3.zero, 1000, Mask);
		
		Debug.Log("Lightning Kill " + hitcolliders.Length + " " + gameObject.name);
		int id = 0;
		
		// Starting at 0 means only creeps with life above zero qualify, and ties keep the first
		// one found: lives 30, 50, 50 pick the first 50.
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
		
		// mosthealth above 0 implies mostunit was set in the loop.
		if(mosthealth > 0)
		{
			
			Debug.Log("Laser Damage onto " + mostunit.name);
			// DontRequireReceiver avoids an error when the creep has no AOEDamage handler.
			mostunit.gameObject.SendMessage("AOEDamage", tower.baseStat.damage,
		                                    SendMessageOptions.DontRequireReceiver);
			
		}
		
	}
}
