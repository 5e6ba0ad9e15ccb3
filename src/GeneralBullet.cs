/*
 * Moves a projectile in a straight line from StartPos to TargetPos while its sprite arcs along
 * local z, then spawns Explosion and destroys itself.
 */
using UnityEngine;



public class GeneralBullet : MonoBehaviour
{
    public Vector3 TargetPos;
    public Vector3 StartPos;
    public Transform sprite;
    public GameObject Explosion;

    /// <summary>
    /// Until StartBullet runs, tstep is 0 and t never advances.
    /// </summary>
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
        // Only horizontal distance counts: 10 units at Speed 4 gives 2.5 s of flight, a tstep of
        // 0.4 and a height of clamp(4, 1, 5) = 4.
        float flytime = dist.magnitude / Speed;
        height = Mathf.Clamp(dist.magnitude * .4f, 1f, 5f);
        tstep = 1f / flytime;
        t = 0;
    }



    // Update is called once per frame
    void Update()
    {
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
