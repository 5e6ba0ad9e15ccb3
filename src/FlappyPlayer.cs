/*
 * Controls a flap-to-fly player. A tap opens a 0.25 s boost window that FixedUpdate turns into
 * upward acceleration against constant gravity, and height is clamped to ±0.9. Any collision
 * records the high score in PlayerPrefs and zeroes the static Score, and unless the player is
 * already dead it starts a restart. The restart coroutines broadcast Reset and Go through the
 * parent's hierarchy, hide the sprite, and show a blinking prompt until a tap is released. Dead,
 * Press and Hide drive both collision handling and the text that Update shows.
 */
using UnityEngine;
using System.Collections;

public class FlappyPlayer : MonoBehaviour
{
    public static int Score = 0;

    public float Gravity = -0.05f;
    public float Boost = 0.1f;

    public tk2dTextMesh ScoreMesh;
    public tk2dTextMesh HiScoreMesh;
    public GameObject Sprite;
    public GameObject Explosion;
    public tk2dSpriteAnimator Anim;
    public float DoBoost;
    public bool Hide = true;
    public bool Dead = false;
    public bool Press = false;
    public int HighScore;


    void Start()
    {
        // On a first run the high score is a random value from 32 to 63. It is written back at
        // once, so later runs read the same value.
        HighScore = PlayerPrefs.GetInt("FZMHighScore", Random.Range(32, 64));

        PlayerPrefs.SetInt("FZMHighScore", HighScore);

        StartCoroutine("WaitStart");
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A tap opens a 0.25 s window rather than giving one impulse, and FixedUpdate applies
            // Boost on each physics step while the window is open.
            DoBoost = 0.25f;
        }

        DoBoost -= Time.deltaTime;

        if (Hide)
        {
            ScoreMesh.text = string.Empty;
            HiScoreMesh.text = string.Empty;
        }
        else if (Press)
        {
            HiScoreMesh.text = "HighScore:" + HighScore;

            // Truncating Time.time * 2 flips parity every 0.5 s, so the prompt blinks on and off.
            if ((int)(Time.time * 2.0f) % 2 == 0)
            {
                ScoreMesh.text = "Tap Screen To Play\nFlappy Zombie Madness!";
            }
            else
            {
                ScoreMesh.text = string.Empty;
            }
        }
        else
        {
            ScoreMesh.text = "Score:" + Score;
            HiScoreMesh.text = "HighScore:" + HighScore;
        }
    }

    void FixedUpdate()
    {
        rigidbody.AddForce(new Vector3(0f, Gravity, 0f), ForceMode.Acceleration);

        if (DoBoost > 0.0f)
        {
            rigidbody.AddForce(new Vector3(0f, Boost, 0f), ForceMode.Acceleration);

            Anim.Play("Flying");
        }
        else if (!Anim.IsPlaying("Flying"))
        {
            Anim.Play("Glide");
        }

        Vector3 pos = rigidbody.position;

        // Reaching either ±0.9 bound pins the body at the bound and zeroes its velocity, so it
        // carries no speed past the edge.
        if (pos.y < -0.9f)
        {
            pos.y = -0.9f;
            rigidbody.MovePosition(pos);
            rigidbody.velocity = Vector3.zero;
        }
        else if (pos.y > 0.9f)
        {
            pos.y = 0.9f;
            rigidbody.MovePosition(pos);
            rigidbody.velocity = Vector3.zero;
        }
    }

    void OnCollisionEnter()
    {
        if (Score > HighScore)
        {
            HighScore = Score;
            PlayerPrefs.SetInt("FZMHighScore", HighScore);
        }

        Score = 0;

        // Dead stays true through the restart wait, so later collisions only reset the score and
        // do not start a second restart.
        if (!Dead)
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
            StartCoroutine("StartGame");
        }
    }
    
    /// <summary>
    /// Velocity is zeroed and the body is made kinematic around the position write, so it jumps to
    /// y 0.5 without keeping its old motion.
    /// </summary>
    void Reset()
    {
        DoBoost = 0.0f;
        rigidbody.velocity = Vector3.zero;
        rigidbody.isKinematic = true;
        Vector3 p = transform.position;
        p.y = 0.5f;
        rigidbody.position = p;
        rigidbody.isKinematic = false;
        rigidbody.velocity = Vector3.zero;
    }

    IEnumerator StartGame()
    {
        Dead = true;
        Press = false;

        // BroadcastMessage reaches the parent and every child, this object included, so every
        // listener in the hierarchy resets.
        transform.parent.gameObject.BroadcastMessage("Reset");
        Sprite.SetActive(false);

        yield return new WaitForSeconds(5.0f);

        Press = true;
        Hide = false;

        // Waits frame by frame for the button release, not the press, before resetting again.
        while (!Input.GetMouseButtonUp(0))
        {
            yield return null;
        }

        transform.parent.gameObject.BroadcastMessage("Reset");

        // One frame passes after Reset before the sprite is shown and Go is broadcast.
        yield return null;

        Sprite.SetActive(true);
        transform.parent.gameObject.BroadcastMessage("Go");

        Dead = false;
        Press = false;
    }

    IEnumerator WaitStart()
    {
        Dead = true;
        Hide = true;
        Sprite.SetActive(false);

        // The first round begins 20 s after Start, and until then the sprite is hidden and the
        // text stays blank.
        yield return new WaitForSeconds(20.0f);

        StartCoroutine("StartGame");
    }
}
