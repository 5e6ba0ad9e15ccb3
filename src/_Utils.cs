using UnityEngine;

/// <summary>
/// Animation name and horizontal flip for one of the eight directions.
/// </summary>
[System.Serializable]
public class DirectionData
{
    public string anim;
    public bool flipx;
}

//
// Generic 2d directional helper class
//
[System.Serializable]
public class Direction2D
{
    private int _direction;

    public Direction2D()
    {
        _direction = 0; // Direcion.Right
    }

    public Direction2D(int d)
    {
        _direction = d;
    }


    public int direction { get { return _direction; } set { _direction = value; } }

    /// <summary>
    /// Wraps only one turn either way, so input must lie in -360 to 720.
    /// </summary>
    public static float ClampAngle(float a)
    {
        if (a < 0)
            a += 360; // (-1)-> 359
        if (a >= 360)
            a -= 360; // 360 -> 0

        return a;
    }

    /// <summary>
    /// Eight-way direction from an angle in degrees.
    /// </summary>
    public static Direction2D FromAngle(float Angle)
    {
        Angle -= 22.5F; // This is now (-22.5) -> 337.5

        if (Angle < 0) // This is now 0 -> 337.5
            Angle += 360;
        if (Angle >= 360)
            Angle -= 360;

        // Values above 337.5 give 8; SetAnim masks with & 7, so 8 acts as 0.
        int i = Mathf.CeilToInt(Angle / 45); // This is now 0 -> 7 , perfect for directions

        return new Direction2D(i);
    }

    /// <summary>
    /// Maps a quadrant to one of the odd diagonal indices 1, 3, 5 or 7.
    /// </summary>
    public static Direction2D FromAngleDiagonals(float Angle)
    {
        if (Angle < 0) 
            Angle += 360;
        if (Angle >= 360)
            Angle -= 360;

        int i = 7; // Neg ZX // bottom left
        if (Angle >= 0 && Angle < 90)
            i = 1; // POS ZX // top-right
        if (Angle >= 90 && Angle < 180)
            i = 3; // POS X  top left
        if (Angle >= 180 && Angle < 270)
            i = 5; // Neg Z bottom left


        return new Direction2D(i);
    }

    /// <summary>
    /// Four-way direction using 90 degree sectors centred on right, up, left and down; e.g. 100
    /// degrees gives 2.
    /// </summary>
    public static Direction2D FromAnglePoles(float Angle)
    {
        if (Angle < 0)
            Angle += 360;
        if (Angle >= 360)
            Angle -= 360;

        int i = 0; // right
        if (Angle >= 45 && Angle < 135)
            i = 2; // up
        if (Angle >= 135 && Angle < 225)
            i = 4; // left
        if (Angle >= 225 && Angle < 315)
            i = 6; // down

        return new Direction2D(i);
    }

    /// <summary>
    /// The data array must hold at least eight entries, one per masked direction index.
    /// </summary>
    public static void SetAnim<T>(ref T[] data, Direction2D dir, ref tk2dSprite sprite, ref tk2dSpriteAnimator animatedSprite) where T : DirectionData
    {
        animatedSprite.Play(data[(dir.direction & 7)].anim);
        sprite.FlipX = (data[(dir.direction & 7)].flipx);
    }
}
