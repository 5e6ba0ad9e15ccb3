using UnityEngine;

/// <summary>
/// Keeps a label showing the current skull balance.
/// </summary>
public class UpdateSkullsLabel : MonoBehaviour
{
    UILabel label;

    void OnEnable()
    {
        label = GetComponent<UILabel>();
    }

    void Update()
    {
        // Rewritten every frame, so any change to the balance shows on the next frame.
        label.text = GlobalGameData.instance.Skulls.ToString();
    }


}
