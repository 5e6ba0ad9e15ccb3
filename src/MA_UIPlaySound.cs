/*
 * Plays a MasterAudio sound group when the UI event chosen in `trigger` reaches this component,
 * passing the set volume and pitch. Each handler does nothing while the component is disabled.
 */
using UnityEngine;

/// <summary>
/// This script allows you to trigger an audio clip as a response to a number of UI events.
/// </summary>
[AddComponentMenu( "NGUI/Interaction/Play Sound" )]
public class MA_UIPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnPlay1,
    }

    public Trigger trigger = Trigger.OnClick;
    /// <summary>
    /// Group name passed as the first argument to MasterAudio.PlaySound.
    /// </summary>
    public string AudioGroup = "Tap";

    [Range( 0f, 1f )]
    public float volume = 1f;
    
    [Range( 0f, 2f )]
	public float pitch = 1f;

	void OnHover(bool isOver)
	{
        if (!enabled)
            return;

		// `&&` binds tighter than `||`, so true plays for OnMouseOver and false plays for
		// OnMouseOut.
		if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)
		{
			MasterAudio.PlaySound(AudioGroup, volume, pitch);
		}
	}

    void OnPress(bool isPressed)
    {
        if (!enabled)
            return;

        // A press (true) plays for OnPress and a release (false) plays for OnRelease.
        if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)
        {
			MasterAudio.PlaySound(AudioGroup, volume, pitch);
        }
    }

    void OnClick()
    {
        if (!enabled)
            return;

		if (trigger == Trigger.OnClick)
		{
			MasterAudio.PlaySound(AudioGroup, volume, pitch);
		}
    }
	void OnPlay1()
	{
		if (!enabled)
			return;
		
		if (trigger == Trigger.OnPlay1)
		{
			MasterAudio.PlaySound(AudioGroup, volume, pitch);
		}
	}
}
