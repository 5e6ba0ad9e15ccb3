using UnityEngine;

public class DestroyBody : MonoBehaviour
{
    public float DestroyTime = 3.0f;
    public tk2dSprite Sprite;

    void Update()
    {
        // Fades out over the last half-second: alpha drops 2 per second, from 1 to 0 in 0.5 s.
        // The object is destroyed once the timer runs out.
        DestroyTime -= Time.deltaTime;
        if (DestroyTime < 0.5f)
        {
            Color c = Sprite.color;
            c.a -= Time.deltaTime * 2;
            Sprite.color = c;
        }
        if (DestroyTime < 0)
            Destroy(gameObject);
    }
}
