using UnityEngine;

/// <summary>
/// Calls a named method on this object's components when clicked.
/// </summary>
public class UISendMessage : MonoBehaviour
{
    public string Message;

    public void OnClick()
    {
        // For example, BackClicked would reach a buy button on the same object.
        gameObject.SendMessage(Message);
    }

}
