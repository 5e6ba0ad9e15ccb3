using UnityEngine;

public class PlaySpriteOnEnable : MonoBehaviour {
	void OnEnable ()
	{
		// Requires a tk2dSpriteAnimator on the same object, otherwise Play throws.
		tk2dSpriteAnimator _anim = gameObject.GetComponent<tk2dSpriteAnimator>();
		_anim.Play();
	}
}
