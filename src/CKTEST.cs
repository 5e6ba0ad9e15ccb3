/*
 * Logs a message to the Unity console whenever this component is disabled.
 */
using UnityEngine;

public class CKTEST : MonoBehaviour {

    private void OnDisable() {
        Debug.Log("TURNING OFF");
    }
}
