/*
 * Runs a tower's cat sprite through a two-state machine and fires a flame at whatever the
 * UnitTower targets. Start builds the state table, enters Waiting, finds the nearest platform,
 * starts two coroutines and shows the cat only once tower.built is true. Outside calls to Shoot
 * switch to the shoot clip, and Shoot_Update returns to Waiting when that clip stops playing.
 * UpdateFlame turns the particles, looping sound and light on or off as a target appears or goes.
 * ApplyFlameDamage reads the shared FlameOn flag to damage the target once per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class RapidFlameTower : MonoBehaviour
{
    private FSMData[] States;
    #region FSM
    public enum _States
    {
        Waiting,
        Shoot,

        /// <summary>
        /// MAX sizes the States array and also marks that no state has been entered yet.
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
    public string GoogleSheetName = "RapidTower";
    private UnitTower tower;
    private PlatformTD platform;
    public DirectionData[] IdleData;
    public DirectionData[] ShootData;

    public tk2dSpriteAnimator catAnimatedSprite;
    public tk2dSprite catSprite;
    public Direction2D direction = new Direction2D();

    public Transform Turret;

    public ParticleSystem flameEffect;
    public bool FlameOn;
    public Transform FlameTrans;
    public Light FlameLight;
    private float FlameLightInt;
    public float smoothTime = 0.3F;
    public string FlameSound;
    private float yVelocity = 0.0F;
    private PlaySoundResult FlameSoundResult;
    IEnumerator Start()
    {
        //Start Off
        FlameOn = false;
        // The flame starts off so the first target seen runs UpdateFlame's start sequence.
        flameEffect.loop = false;
        flameEffect.Stop();
        FlameLightInt = 0;
        FlameSoundResult = null;

        catSprite.gameObject.SetActive(false);

        States = new FSMData[(int)_States.MAX];
        int i = 0;
        States[i++] = new FSMData("Waiting", Waiting_Entry, Waiting_Update, Waiting_Exit);
        States[i++] = new FSMData("Shoot", Shoot_Entry, Shoot_Update, Shoot_Exit);

        // Resetting to MAX makes SetState skip OnExit and still enter Waiting.
        CurrentState = _States.MAX;
        SetState(_States.Waiting);


        float distance = float.MaxValue;
        //go through platforms and find the closest
        Transform bestChoice = null;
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

        // tower must be set before the coroutines start, because both read it on their first pass.
        tower = GetComponent<UnitTower>();
        StartCoroutine("UpdateFlame");
        StartCoroutine("ApplyFlameDamage");
        Debug.Log("Range Tower Start!");
        // Polled every half second; the coroutines already run but do nothing until the tower is
        // built.
        while (!tower.built)
        {
            yield return new WaitForSeconds(0.5f);
        }
        catSprite.gameObject.SetActive(true);
        Debug.Log("Range Tower Built!");
    }

    public IEnumerator UpdateFlame()
    {
        while (true)
        {

            if (tower.built && gameObject.active)
            {
                // The target is checked after this frame's updates and rendering.
                yield return new WaitForEndOfFrame();
                if (tower.target != null)
                {
                    if (FlameOn == false)
                    {
                        MasterAudio.PlaySound("FlameStart");
                        FlameSoundResult = MasterAudio.PlaySound(FlameSound);
                        FlameOn = true;
                        flameEffect.loop = true;
                        flameEffect.Play();
                        FlameLightInt = 3;
                    }
                }
                else
                {
                    if (FlameOn == true)
                    {
                        // The looping flame sound fades over 0.5 s before its handle is dropped.
                        if (FlameSoundResult != null)
                        {
                            FlameSoundResult.ActingVariation.FadeOutNow(0.5f);
                        }
                        FlameSoundResult = null;
                        FlameOn = false;
                        flameEffect.loop = false;
                        flameEffect.Stop();
                        FlameLightInt = 0;
                    }
                }
                // Eases the light toward 3 while firing and 0 otherwise; yVelocity must persist
                // across frames for SmoothDamp.
                FlameLight.intensity = Mathf.SmoothDamp(FlameLight.intensity, FlameLightInt, ref yVelocity, smoothTime);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Deactivating or destroying the tower stops UpdateFlame, so the looping sound is faded here.
    /// </summary>
    void OnDisable()
    {
        if (FlameSoundResult != null)
            FlameSoundResult.ActingVariation.FadeOutNow(0.5f);
        FlameSoundResult = null;
        FlameOn = false;
    }

    public IEnumerator ApplyFlameDamage()
    {
        while (true)
        {
            // The first tick comes a second after Start, then one per second.
            yield return new WaitForSeconds(1);
            if (tower.built && gameObject.active)
            {
                if (tower.target != null && FlameOn)
                {
                    // Damage is read from the sheet named by GoogleSheetName; BurnTime is reset to
                    // 3 on every tick while the flame stays on the target.
                    tower.target.ApplyDamage(GoogleDataController.GetValue(GoogleSheetName, "ShotDamage", 7, 1f));
                    tower.target.BurnTime = 3;
                }
            }
        }
    }

    private void SetState(_States newState)
    {
        // Asking for the current state again is ignored, so repeated Shoot calls don't restart the
        // clip.
        if (newState == CurrentState)
            return;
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

    private void LateUpdate()
    {
        // Only the turret's yaw is copied, in LateUpdate, so the flame follows this frame's final
        // turret rotation.
        var ang = Turret.rotation.eulerAngles;
        FlameTrans.rotation = Quaternion.Euler(0, ang.y, 0);
    }

    private void Waiting_Entry()
    {
    }

    private void Waiting_Update()
    {
        float t = Turret.eulerAngles.y;
        // Facing is recomputed from the turret's yaw every frame, with diagonals allowed.
        direction = Direction2D.FromAngleDiagonals(t);
        Direction2D.SetAnim(ref IdleData, direction, ref catSprite, ref catAnimatedSprite);
    }

    private void Waiting_Exit()
    {
    }

    private void Shoot_Entry()
    {
        float t = Turret.eulerAngles.y;
        direction = Direction2D.FromAngleDiagonals(t);
        Direction2D.SetAnim(ref ShootData, direction, ref catSprite, ref catAnimatedSprite);
    }

    private void Shoot_Update()
    {
        // Shoot ends when the shoot clip stops playing, so that clip must not loop.
        if (catAnimatedSprite.Playing == false)
        {
            SetState(_States.Waiting);
        }
    }

    private void Shoot_Exit()
    {
    }
}
