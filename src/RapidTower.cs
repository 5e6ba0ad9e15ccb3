/*
 * Drives a tower's cat sprite through a two-state machine keyed to the turret's yaw. Start fills
 * the state table, enters Waiting, looks up the nearest platform and keeps the cat hidden until
 * the UnitTower reports built. An outside Shoot call plays the casing particles and the
 * directional shoot clip. When that clip stops, Shoot_Update returns to Waiting, which then tracks
 * the turret with the idle clip each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class RapidTower : MonoBehaviour
{
    private FSMData[] States;
    #region FSM
    public enum _States
    {
        Waiting,
        Shoot,

        /// <summary>
        /// MAX is both the state count for the array and the marker for no state yet.
        /// </summary>
        MAX
    };
    public delegate void FC();
    // The status of the current tower.
    public _States CurrentState = _States.MAX;
    // This struct contains all the functions that make the FSM system run, doesn't need to be end user supplied.
    struct FSMData
    {
        // Give the structure a name.
        public FSMData(string _name, FC _OnEntry, FC _OnUpdate, FC _OnExit)
        {
            name = _name;
            OnEntry = _OnEntry;
            OnUpdate = _OnUpdate;
            OnExit = _OnExit;
        }
        // Name of the structure.
        public string name;
        // Functions of the structure i.e. once activated perform.
        public FC OnEntry, OnUpdate, OnExit;
    }
    #endregion
    
    private UnitTower tower;
    private PlatformTD platform;
    public DirectionData[] IdleData;
    public DirectionData[] ShootData;

    public tk2dSpriteAnimator catAnimatedSprite;
    public tk2dSprite catSprite;
    public Direction2D direction = new Direction2D();

    public Transform Turret;

    public ParticleSystem casingeffect;

    /// <summary>
    /// Hides the cat on every enable; only the Start coroutine shows it again, and Start runs once
    /// per component.
    /// </summary>
    private void OnEnable()
    {
        catSprite.gameObject.SetActive(false);
    }
    IEnumerator Start()
    {
        catSprite.gameObject.SetActive(false);
        States = new FSMData[(int)_States.MAX];
        int i = 0;
        States[i++] = new FSMData("Waiting", Waiting_Entry, Waiting_Update, Waiting_Exit);
        States[i++] = new FSMData("Shoot", Shoot_Entry, Shoot_Update, Shoot_Exit);

        // Starting from MAX lets SetState enter Waiting without calling an OnExit first.
        CurrentState = _States.MAX;
        SetState(_States.Waiting);


        float distance = float.MaxValue;
        //go through platforms and find the closest
        Transform bestChoice = null;
        // Picks the platform with the smallest straight-line distance to this tower.
        foreach (Transform p in BuildManager.buildManager.platforms)
        {
            float d = Vector3.Distance(p.position, transform.position);
            if (d < distance)
            {
                distance = d;
                bestChoice = p;
            }
        }
        if (bestChoice == null)
        {
            Debug.LogError("Cant find platform");
        }

        platform = bestChoice.GetComponent<PlatformTD>();

        tower = GetComponent<UnitTower>();
        Debug.Log("Range Tower Start!");
        // Checks twice a second; the state machine already runs while the cat is hidden.
        while (!tower.built)
        {
            yield return new WaitForSeconds(0.5f);
        }
        catSprite.gameObject.SetActive(true);
        Debug.Log("Range Tower Built!");
    }

    private void SetState(_States newState)
    {
        if (newState == CurrentState)
            return;
        // Exit runs before CurrentState changes and Entry runs after, so each handler sees the
        // state it belongs to.
        if (CurrentState < _States.MAX)
            States[(int)CurrentState].OnExit();
        CurrentState = newState;
        States[(int)CurrentState].OnEntry();
    }


    public void Shoot()
    {
        SetState(_States.Shoot);
    }


    void Update()
    {
        States[(int)CurrentState].OnUpdate();
    }

    private void Waiting_Entry()
    {
    }

    private void Waiting_Update()
    {
        float t = Turret.eulerAngles.y;
        direction = Direction2D.FromAngleDiagonals(t);
        Direction2D.SetAnim(ref IdleData, direction, ref catSprite, ref catAnimatedSprite);
    }

    private void Waiting_Exit()
    {
    }

    private void Shoot_Entry()
    {
        // Casing particles are optional and play once per entry into Shoot.
        if (casingeffect != null)
        {
            casingeffect.Play();
        }
        float t = Turret.eulerAngles.y;
        direction = Direction2D.FromAngleDiagonals(t);
        Direction2D.SetAnim(ref ShootData, direction, ref catSprite, ref catAnimatedSprite);
    }

    private void Shoot_Update()
    {
        // Returns to Waiting once the shoot clip finishes; a looping clip would keep the tower in
        // Shoot.
        if (catAnimatedSprite.Playing == false)
        {
            SetState(_States.Waiting);
        }
    }

    private void Shoot_Exit()
    {
    }
}
