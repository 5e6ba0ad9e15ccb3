/*
 * Drives a tower's cat sprite through a two-state machine, Waiting and Shoot, whose entry, update
 * and exit delegates sit in an array indexed by the enum value. Start fills that array, enters
 * Waiting, finds the nearest build platform, then polls every half second until the UnitTower
 * reports built before showing the sprite. Each frame Waiting picks the idle animation for the
 * turret's yaw via FromAngle. Shoot, called from outside, switches to the shoot animation and
 * falls back to Waiting once the animator stops playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AreaTower : MonoBehaviour
{
	//Alias
	public delegate void FC();
	
	//State enums
	public enum _States
	{
		Waiting=0,	//Looking for target
		Shoot,
		
		/// <summary>
		/// MAX counts the real states and also means "no state yet", so SetState skips OnExit when
		/// leaving it.
		/// </summary>
		MAX,
	}
	
	//States
	public _States CurrentState = _States.MAX;
	
	//Special idle animations
	public DirectionData[] IdleData;
	public DirectionData[] ShootData;
	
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
	/// Indexed by (int)_States, so the order of entries in Start must match the enum order.
	/// </summary>
	FSMData[] States;
	
	UnitTower tower;

	PlatformTD platform;

	void OnEnable ()
	{
		// Hides the sprite on each enable; Start shows it only after the tower is built.
		catSprite.gameObject.SetActive(false);
	}
	
	
	IEnumerator Start ()
	{
		catSprite.gameObject.SetActive(false);
		States = new FSMData[2];
		int i = 0;
		States[i++] = new FSMData("Waiting", new FC(Waiting_Entry), new FC(Waiting_Update), new FC(Waiting_Exit));
		States[i++] = new FSMData("Shoot", new FC(Shoot_Entry), new FC(Shoot_Update), new FC(Shoot_Exit));
		// Resetting to MAX makes the first SetState run only Waiting_Entry, with no OnExit on an
		// unset state.
		CurrentState = _States.MAX;
		SetState(_States.Waiting);

		float distance = float.MaxValue;
		Transform best = null;
		// Keeps the platform closest to this tower; with an empty list best stays null.
		foreach(Transform t in BuildManager.buildManager.platforms)
		{
			float dist = Vector3.Distance(t.position, transform.position);
			if(dist < distance)
			{
				Debug.Log("Found " + t.name);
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
			
		// Update already runs Waiting during this wait, so the hidden sprite keeps tracking the
		// turret.
		while(!tower.built) { yield return new WaitForSeconds(0.5f); }



		catSprite.gameObject.SetActive(true);
		Debug.Log("Range Tower Built!");
	}
	
	//Safely sets the state
	void SetState(_States newState)
	{
		// Repeated Shoot calls during a shot return here and do not restart the animation.
		if (newState == CurrentState)
			return;

		Debug.Log("fighter State: " + newState.ToString());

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
		// CurrentState is Waiting or Shoot by now, since Start sets Waiting before the first
		// Update.
		States[(int)CurrentState].OnUpdate();

	}

	void Waiting_Entry ()
	{
	}
	void Waiting_Update ()
	{
		float angle = Turret.eulerAngles.y;
		// Recomputed every frame so the idle pose follows the turret as it turns.
		direction = Direction2D.FromAngle(angle);
		Direction2D.SetAnim<DirectionData>(ref IdleData, direction, ref catSprite, ref catAnimatedSprite);
	}
	void Waiting_Exit ()
	{
		
	}
	
	void Shoot_Entry ()
	{
		float angle = Turret.eulerAngles.y;
		// Facing is taken once at entry and is not updated while the shot plays.
		direction = Direction2D.FromAngle(angle);
		Direction2D.SetAnim<DirectionData>(ref ShootData, direction, ref catSprite, ref catAnimatedSprite);
	}
	void Shoot_Update ()
	{
		// A looping shoot clip would never stop playing and would keep the tower in Shoot.
		if(!catAnimatedSprite.Playing)
		{
			SetState(_States.Waiting);
		}
	}
	void Shoot_Exit ()
	{
	}
	
}
