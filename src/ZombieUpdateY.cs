/*
 * Each late update sets the draw order from world z: z 0 gives 250, and z 1 gives 230.
 */
using UnityEngine;

public class ZombieUpdateY : MonoBehaviour {
    tk2dSprite sprite;
    public Transform Parent;
	// Use this for initialization
	void Start () {
        sprite = GetComponent<tk2dSprite>();
	}

    void LateUpdate()
    {
        var t = transform.position;
        float z = -t.z * 20;
        sprite.SortingOrder = (int)(z + 250);
    }
}
