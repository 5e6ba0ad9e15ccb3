/*
 * Flies from StartPos to TargetPos on a sine arc drawn by the sprite's local z offset, then leaves
 * Explosion where it stopped and destroys itself.
 */
using UnityEngine;


public class ToxicBullet : MonoBehaviour
{
    public Vector3 TargetPos;
    public Vector3 StartPos;
    public Transform sprite;
    public GameObject Explosion;

    public float t = 0f;
    public float tstep;
    public float Speed = 4f;
    private float height = 5f;


 
    public void StartBullet(Vector3 start, Vector3 target)
    {
        TargetPos = target;
        StartPos = start;
        var dist = (TargetPos - StartPos);
        dist.y = 0;
        float flytime = dist.magnitude / Speed;
        // Height is 40% of the horizontal distance, held within 1 to 5: 2 units gives 1, and 20
        // units gives 5.
        height = Mathf.Clamp(dist.magnitude * .4f, 1f, 5f);
        tstep = 1f / flytime;
        t = 0;
    }



    void Update()
    {
        // t reaches 1 after flytime seconds, because it gains tstep = 1/flytime per second.
        if (t >= 1)
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else
        {
            transform.position = Vector3.Lerp(StartPos, TargetPos, t);
            sprite.localPosition = new Vector3(0, 0, Mathf.Sin(t * Mathf.PI) * height);
            t += tstep * Time.deltaTime;
        }
    }
}
