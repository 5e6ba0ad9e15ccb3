/*
 * Applies one burst of area damage and removes itself: it reads Damage and Range from the Zombies
 * sheet, waits 0.4 s, sends AOEDamage to every collider in Mask within Range, then destroys the
 * object 0.5 s later.
 */
using UnityEngine;
using System.Collections;



public class Toxic : MonoBehaviour {
    public float Damage = 1f;
    public float Range = 5f;
    public LayerMask Mask;

    IEnumerator Start() 
    {
        // These sheet values replace the inspector defaults.
        Damage = GoogleDataController.GetValue("Zombies", "ToxicDamage", 3, 0.75f);
        Range = GoogleDataController.GetValue("Zombies", "ToxicRange", 3, 1.56f);
        yield return new WaitForSeconds(0.4f);
        DoDamage();
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    void DoDamage()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, Range, Mask);
        Debug.Log("AOE Explosion " + Damage + "  " + colliders.Length);
        for (var i= 0; i<colliders.Length; i++)
        {
            colliders[i].SendMessage("AOEDamage", Damage);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, Range);
    }
}
