/*
 * Deactivates each OffList object and its children whenever this component is enabled.
 */
using UnityEngine;

public class TowerOnEnable : MonoBehaviour {
    public GameObject[] OffList;
    void OnEnable()
    {
        foreach (GameObject g in OffList)
        {
            g.SetActiveRecursively(false);
        }
    }
}
