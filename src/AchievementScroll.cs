/*
 * Scrolls the achievements panel vertically by dragging. Touch messages from InputController set a
 * target height, and Update eases the object's y toward that target every frame.
 */
using UnityEngine;

public class AchievementScroll : MonoBehaviour
{
	private Vector2 		Last;
	private float 			scale; //scale for screen resolution
	public Transform		root;
	
	private float CurrentY;
	private float WantY;
	
	private void OnEnable()
	{
		Messenger<TouchInformation>.AddListener ("TouchTap", new Callback<TouchInformation> (TouchTap));
		Messenger<TouchInformation>.AddListener ("TouchRelease", new Callback<TouchInformation> (TouchRelease));
		Messenger<TouchInformation>.AddListener ("TouchHeld", new Callback<TouchInformation> (TouchHeld));
		
		transform.position = Vector3.zero;
		
		// The root's y scale converts screen pixels into the panel's units and also scales the
		// scroll limit.
		scale = root.localScale.y;
		CurrentY = 0;
		WantY = 0 ;
	}
	       
	private void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener ("TouchTap", new Callback<TouchInformation> (TouchTap));
		Messenger<TouchInformation>.RemoveListener ("TouchRelease", new Callback<TouchInformation> (TouchRelease));
		Messenger<TouchInformation>.RemoveListener ("TouchHeld", new Callback<TouchInformation> (TouchHeld));
	}
	
	private void Update()
	{
		// Moves a fixed fraction of the remaining gap each frame: at 50 fps, deltaTime*5 is 0.1 of
		// the gap.
		CurrentY = Mathf.Lerp(CurrentY, WantY, Time.deltaTime*5);
		
		Vector3 pos = transform.position;
		pos.y = CurrentY;
		transform.position = pos;
	}
	
	private void TouchTap(TouchInformation TI)
	{
		Last = TI.Position;
	}

	private void TouchRelease(TouchInformation TI)
	{}
	
	private void TouchHeld(TouchInformation TI)
	{
		Vector2 delta = Last - TI.Position;
		
		// A finger moving up from y 100 to 120 gives delta.y -20, so with scale 1 the target rises
		// by 20. The target is then clamped to 0..810 times the scale.
		WantY -= delta.y * scale;
		
		WantY = Mathf.Clamp(WantY, 0, 810 * scale);
		
		Last = TI.Position;
	}
}
