/*
 * Spins this object each frame at a rate set by rot and speed, independent of frame rate.
 */
using UnityEngine;

public class Rotate2 : MonoBehaviour
{
    public Vector3 rot;
    public float speed = 5.0f;
    private Transform thisT;

    void Start()
    {
        thisT = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The rate is rot*speed*35 degrees per second in local space, e.g. rot (0,1,0) with speed
        // 5 gives 175°/s about Y.
        thisT.Rotate((rot * speed) * Time.deltaTime * 35.0f);
    }
}
