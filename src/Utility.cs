using UnityEngine;

/// <summary>
/// Small helpers shared by the UI scripts.
/// </summary>
public static class Utility
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
