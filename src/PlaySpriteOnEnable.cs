/*
 * Calls Play on the object's tk2dSpriteAnimator each time it is enabled.
 */
using UnityEngine;

public class PlaySpriteOnEnable : MonoBehaviour {
	void OnEnable ()
	{
		gameObject.GetComponent<tk2dSpriteAnimator>().Play();
	}
}
