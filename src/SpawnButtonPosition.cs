/*
 * Empty behaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class SpawnButtonPosition : MonoBehaviour {
	void Start ()
	{
	}
	void Update () {
	
	}
}
