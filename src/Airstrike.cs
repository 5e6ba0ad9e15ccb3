/*
 * Runs a timed strike sequence once the object spawns: a warning sound first, then the impact
 * effects.
 */
using UnityEngine;

public class Airstrike : MonoBehaviour {

    public ParticleSystem ExplosionEffect;
    public Animation ExplosionAnimation;

    public float Delay = 3;
    
    // Use this for initialization
	void Start () {
        // With the default Delay of 3, the beeps play at 2 seconds and the explosion at 3 seconds,
        // so the warning always comes one second before impact.
        Invoke("PlayBeeps", Delay - 1);
        Invoke("Explosion", Delay);

	}

    void Explosion()
    {
        AchievementController.instance.GainAchievement("com.zombiecat.achieve6", 100);
        MasterAudio.PlaySound("AirstrikeHit");
        ExplosionEffect.Play();
        ExplosionAnimation.Play();
    }

    void PlayBeeps()
    {
        MasterAudio.PlaySound("Missile_Attack");
    }
	
}
