using UnityEngine;

/// <summary>
/// Fires a string event when clicked, so buttons can drive Messenger listeners.
/// </summary>
public class UIBroadcastMessage : MonoBehaviour
{
    public string Function;
    public string Param;
    public void OnClick()
    {
        // For example, Function AbilityFireWeapon with Param AirStrike reaches AbilityData.
        Messenger<string>.Broadcast(Function, Param);
    }
}
