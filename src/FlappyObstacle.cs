using UnityEngine;

/// <summary>
/// Obstacle of the tap-to-fly game, a sibling of the FlappyPlayer under the shared parent. "Reset"
/// puts it back where the scene placed it, still; after "Go" it moves towards the player along x and
/// comes round again from RightLimit once it has passed LeftLimit. Each pass of the player scores a
/// point; its collider ends the run when the player hits it.
/// </summary>
public class FlappyObstacle : MonoBehaviour
{
    public float Speed = 1.0f;
    public float LeftLimit = -2.0f;
    public float RightLimit = 2.0f;

    private Vector3 StartPosition;
    private bool Moving = false;
    private FlappyPlayer Player;

    void Awake()
    {
        StartPosition = transform.position;
        Player = transform.parent.GetComponentInChildren<FlappyPlayer>();
    }

    void Reset()
    {
        Moving = false;
        transform.position = StartPosition;
    }

    void Go()
    {
        Moving = true;
    }

    void Update()
    {
        if (!Moving)
            return;

        Vector3 pos = transform.position;
        float playerX = Player.transform.position.x;
        bool ahead = pos.x >= playerX;

        pos.x -= Speed * Time.deltaTime;

        if (ahead && pos.x < playerX)
            FlappyPlayer.Score++;

        if (pos.x < LeftLimit)
            pos.x = RightLimit;

        transform.position = pos;
    }
}
