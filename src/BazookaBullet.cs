using UnityEngine;


public class BazookaBullet : MonoBehaviour
{
    public Vector3 TargetPos;
    public Vector3 StartPos;
    public Transform sprite;
    public GameObject Explosion;

    public float t = 0f;
    public float tstep;
    public float Speed = 4f;
    private float height = 5f;
    

    /// <summary>
    /// Distance is measured on the ground plane only. A 5-unit throw at Speed 4 takes 1.25 s and
    /// arcs to height 2.
    /// </summary>
    public void StartBullet(Vector3 start, Vector3 target)
    {
        TargetPos = target;
        StartPos = start;
        var dist = (TargetPos - StartPos);
        dist.y = 0;
        float flytime = dist.magnitude / Speed;
        height = Mathf.Clamp(dist.magnitude * .4f, 1f, 5f);
        // If start and target are the same point, flytime is 0 and tstep becomes infinite, so the
        // bullet lands on the next frame.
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
            // sin(pi t) peaks at t = 0.5 and is back to 0 at t = 1, so the bullet lands on the
            // ground.
            sprite.localPosition = new Vector3(0, 0, Mathf.Sin(t * Mathf.PI) * height);
            t += tstep * Time.deltaTime;
        }
    }
}
