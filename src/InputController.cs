/*
 * Turns raw touches, or mouse input in the editor, into broadcast messages. TouchTap, TouchHeld
 * and TouchRelease carry a TouchInformation with integer screen coordinates, and the pinch
 * messages carry distance and angle changes. Update uses mouse emulation in the editor unless
 * UseIphoneInput is set, and real touches otherwise. Per-finger latches ensure a finger sends held
 * or release messages only after its tap. In the mouse path, holding left shift turns the drag
 * into a pinch against a fixed point 300 pixels left of where it started.
 */
using UnityEngine;

/// <summary>
/// Payload for touch messages; the callers truncate coordinates to whole pixels.
/// </summary>
public class TouchInformation
{
    public Vector2  Position;
	public int 		TouchNumber;
    public bool     used;

	public TouchInformation(int number, int x, int y)
	{
		Position.x      = x;
		Position.y      = y;
		TouchNumber     = number;
        used            = false;
	}
}

public class InputController : MonoBehaviour
{
    public  bool        UseIphoneInput;

	private bool[]      TapLatch	    = new bool[10];
	private bool        TouchDown;
	private Vector3     LastTouchPosition;

	private bool        PinchLatch;
	private float       PinchFirstDistance;
	private float       PinchDistance;
	private float       PinchFirstAngle;
	private float       PinchAngle;
	private Vector3     MousePinchFirst;

	private void Awake()
	{
        TouchDown   = false;
        PinchLatch  = false;
        // Overwrites the inspector value, so mouse input is selected in the editor unless
        // something sets this flag later.
        UseIphoneInput = false;
	}

	private void Start()
	{}
	
	private void Update()
	{
        if (Application.isEditor && !UseIphoneInput)
            CheckMouse();
        else
            CheckTouch();
	}

	private void CheckTouch()
	{
		int TouchCount = Input.touchCount;
		if (TouchCount > 0)
		{
			// Any pinch started by the mouse path is ended before touches are processed.
			if (PinchLatch)
				PinchLast();

			for(int i = 0; i < TouchCount; i ++)
			{
				Touch t			= Input.GetTouch(i);
				int fingerId	= t.fingerId;

				Vector3 pos     = Vector3.zero;
                pos.x           = t.position.x ;
                pos.y           = t.position.y ;

                // TapLatch holds one flag per fingerId from 0 to 9. A tap sets the flag, and only
                // latched fingers send held or release.
                if (t.phase == TouchPhase.Began && TapLatch[fingerId] == false)
                {
                    TouchTap(t.fingerId, pos);
                    TapLatch[fingerId] = true;
                }
                if (t.phase == TouchPhase.Moved && TapLatch[fingerId] == true)
                    TouchHeld(t.fingerId, pos);
                
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    if (TapLatch[fingerId] == true)
                    {
                        TouchRelease(t.fingerId, pos);
                        TapLatch[fingerId] = false;
                    }
                }
			}
		}
        else
        {
			// With no touches at all, every latch is cleared without sending releases.
			for(int i = 0; i < TapLatch.Length; i ++)
				TapLatch[i] = false;
			if (PinchLatch)
				PinchLast();
        }
	}

	private void CheckMouse()
	{
        Vector3 pos = Input.mousePosition;
        pos.x       = Mathf.Clamp(pos.x, 0, Screen.width);
        pos.y       = Mathf.Clamp(pos.y, 0, Screen.height);
        pos.z       = 0;

        if (Input.GetMouseButton(0))
        {
            // Shift-drag emulates a pinch. Any ongoing tap is released first so that a tap and a
            // pinch do not overlap.
            if (Input.GetKey(KeyCode.LeftShift))
            {
                if (TouchDown)
				{
					TouchDown = false;
					TouchRelease(0, pos);
				}
						
				if (PinchLatch == false)
				{
                    MousePinchFirst = pos + new Vector3(-300,0,0);
					PinchLatch = true;
					PinchFirst(MousePinchFirst, 0, pos, 1);
				}
				else
					PinchUpdate(MousePinchFirst, 0, pos, 1);
            }
            else
            {
				if (PinchLatch == true )
					PinchLast();
						
                if (TouchDown == false)
                {
                    if(Input.GetMouseButtonDown(0))
                    {
                        TouchDown = true;
                        TouchTap(0,pos);
                    }
                }
                else
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        TouchDown = false;
                        TouchRelease(0, pos);
                    }
                    else
                    {
                        // Held is sent only when the mouse has moved since the previous frame,
                        // which the last line of this method records.
                        if (LastTouchPosition != pos)
                            TouchHeld(0, pos);
                    }
                }
            }
        }
        else
        {
			if (PinchLatch == true)
				PinchLast();

            if (TouchDown == true)
            {
                TouchDown = false;
                TouchRelease(0, pos);
            }
        }
        LastTouchPosition = pos;
    }

	private void PinchFirst(Vector3 v0, int id0, Vector3 v1, int id1)
	{
		PinchFirstDistance  = Vector3.Distance(v0, v1);
		PinchFirstAngle     = GetAngle(v0, v1);

		Messenger<float>.Broadcast("PinchFirstDistance", 0);
		Messenger<float>.Broadcast("PinchFirstAngle", PinchFirstAngle);
	}
	        
	private void PinchUpdate(Vector3 v0, int id0, Vector3 v1, int id1)
	{
		float dist = Vector3.Distance(v0, v1);
		// Distance and angle are reported as the change since the previous update, because the
		// stored first values are overwritten on each call. Points 300 and then 310 pixels apart
		// broadcast 10.
		PinchDistance       = dist - PinchFirstDistance;
		PinchFirstDistance  = dist;
		
		float NewAng        = GetAngle(v0, v1);
		PinchAngle          = CalculateDifferenceBetweenAngles(PinchFirstAngle, NewAng);
		PinchFirstAngle     = NewAng;
		
		Messenger<float>.Broadcast("PinchDistance", PinchDistance);
		Messenger<float>.Broadcast("PinchAngle", PinchAngle);
	}

        
	private void PinchLast()
	{            
		PinchLatch = false;

		Messenger<float>.Broadcast("PinchLastDistance", 0);
		Messenger<float>.Broadcast("PinchLastAngle", 0);
	}
	        
	/// <summary>
	/// Returns 0 to 360 degrees measured from the left direction, using the y order of the points
	/// to pick the half. P2 directly above P1 gives 270, directly below gives 90, and to the right
	/// gives 180.
	/// </summary>
	private float GetAngle(Vector3 P1, Vector3 P2)
	{
		float ang;
		
		Vector3 Left    = new Vector3(-1, 0, 0) ;
		Vector3 Delta   = P2 - P1;
		ang = Vector3.Angle (Delta,  Left);

		if (P1.y <= P2.y) 	
			ang = 360 - ang;
		
		return ang;
	}

	/// <summary>
	/// Wraps the difference into -180..180, so going from 350 to 10 gives 20 instead of -340.
	/// </summary>
	private float CalculateDifferenceBetweenAngles( float a0, float a1)
	{
		float a = a1 - a0;
		while(a < -180)
			a += 360;
		while(a > 180)
			a -= 360;
		
		return a;
	}
	
    private void TouchTap(int touchNumber, Vector3 pos)
    {
		TouchInformation TI = new TouchInformation(touchNumber, (int)pos.x, (int)pos.y);
		Messenger<TouchInformation>.Broadcast("TouchTap", TI);
    }
	        
	private void TouchRelease(int touchNumber, Vector3 pos)
	{
        TouchInformation TI = new TouchInformation(touchNumber, (int)pos.x, (int)pos.y);
		Messenger<TouchInformation>.Broadcast("TouchRelease", TI);
	}

	private void TouchHeld(int touchNumber, Vector3 pos)
	{
		TouchInformation TI = new TouchInformation(touchNumber, (int)pos.x, (int)pos.y);
		Messenger<TouchInformation>.Broadcast("TouchHeld", TI);
	}
}
