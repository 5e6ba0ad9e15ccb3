/*
 * Keeps a creep's directional sprite, optional shadow and boost shield in step with its UnitCreep.
 * Update shows the shield while unitCreep.BoostTime is above 0.1, and tk2d frame events named
 * MeleeAttack or ThrowAttack call the creep's attacks on those frames. The public
 * Entry/Update/Exit methods each turn the creep's yaw into a pole direction. They then set the
 * matching clip on the body and, when both shadow parts are assigned, on the shadow.
 */
using UnityEngine;

public class ZombieSpriteControl : MonoBehaviour {

    Transform MyTransform;
    tk2dSpriteAnimator animatedSprite;
    tk2dSprite sprite;
    public DirectionData[] IdleData;
    public DirectionData[] MeleeData;
    public DirectionData[] WalkData;
    public DirectionData[] Throw;
   
    public UnitCreep unitCreep;
    public Direction2D direction = new Direction2D();
    public tk2dSprite Shield;
    public tk2dSpriteAnimator ShadowanimatedSprite;
    public tk2dSprite Shadowsprite;
    public Transform ThrowLeftLaunch;
    bool BoostOn;

    void Start()
    {
        MyTransform = transform;
        animatedSprite = GetComponent<tk2dSpriteAnimator>();
        sprite = GetComponent<tk2dSprite>();
        // Set in Start, so frame events only reach animEvent after Start has run.
        animatedSprite.AnimationEventTriggered = animEvent;
        sprite.color = Color.white;
        BoostOn = false;
        // The shield starts hidden to match BoostOn being false.
        Shield.active = false;
    }

    void Update()
    {

        // BoostOn makes the shield toggle only when BoostTime crosses 0.1: a BoostTime of 2 shows
        // it once, a later 0.05 hides it, and exactly 0.1 changes nothing.
        if (unitCreep.BoostTime > 0.1f && BoostOn == false)
        {
            BoostOn = true;
            Shield.active = true;
        }
        else if (unitCreep.BoostTime < 0.1f && BoostOn == true)
        {
            Shield.active = false;
            BoostOn = false;
        }
        
    }

    void animEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
    {
        // Events are matched against the frame's eventInfo text exactly.
        tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);

        if (frame.eventInfo == "MeleeAttack")
        {
            unitCreep.MeleeAttack();
        }
        if (frame.eventInfo == "ThrowAttack")
        {
            unitCreep.ThrowAttack();
        }
    }

    public void Melee_Entry()
    {
        Debug.Log("Attack_Left");
    }

    public void Melee_Update()
    {
        // Facing is read again on each call, so the melee clip follows the creep as it turns.
        float yRot = unitCreep.rotation.eulerAngles.y;
        direction = Direction2D.FromAnglePoles(yRot);
        Direction2D.SetAnim(ref MeleeData, direction, ref sprite, ref animatedSprite);
        // The shadow mirrors the body only when both its sprite and its animator are set.
        if (Shadowsprite != null && ShadowanimatedSprite != null)
        {
            Direction2D.SetAnim(ref MeleeData, direction, ref Shadowsprite, ref ShadowanimatedSprite);
        }
    }

    public void Melee_Exit()
    {
    }

    public void Throw_Entry()
    {
        Debug.Log("Throw_Left");
    }

    public void Throw_Update()
    {
        float yRot = unitCreep.rotation.eulerAngles.y;
        direction = Direction2D.FromAnglePoles(yRot);
        Direction2D.SetAnim(ref Throw, direction, ref sprite, ref animatedSprite);
        if (Shadowsprite != null && ShadowanimatedSprite != null)
        {
            Direction2D.SetAnim(ref Throw, direction, ref Shadowsprite, ref ShadowanimatedSprite);
        }
    }

    public void Throw_Exit()
    {
    }

    public void Normal_Entry()
    {
    }

    public void Normal_Update()
    {
        float yRot = unitCreep.rotation.eulerAngles.y;
        direction = Direction2D.FromAnglePoles(yRot);
        Direction2D.SetAnim(ref WalkData, direction, ref sprite, ref animatedSprite);
        if (Shadowsprite != null && ShadowanimatedSprite != null)
        {
            Direction2D.SetAnim(ref WalkData, direction, ref Shadowsprite, ref ShadowanimatedSprite);
        }
    }

    public void Normal_Exit()
    {
    }

    /// <summary>
    /// Idle facing is set once on entry; Stop_Update is empty, so a stopped creep keeps that
    /// facing.
    /// </summary>
    public void Stop_Entry()
    {
        float yRot = unitCreep.rotation.eulerAngles.y;
        direction = Direction2D.FromAnglePoles(yRot);
        Direction2D.SetAnim(ref IdleData, direction, ref sprite, ref animatedSprite);
        if (Shadowsprite != null && ShadowanimatedSprite != null)
        {
            Direction2D.SetAnim(ref IdleData, direction, ref Shadowsprite, ref ShadowanimatedSprite);
        }
    }

    public void Stop_Update()
    {
    }

    public void Stop_Exit()
    {
    }
}
