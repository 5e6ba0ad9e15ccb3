/*
 * Keeps a GUI button over the spawn path set by "SetSpawnPath" messages. The path's world position
 * goes to the screen through the main camera, then to a 0–1 viewport, then to the GUI camera.
 * Without a path the button sits at (0.8, 1).
 */
using UnityEngine;

public class SpawnButtonTrack : MonoBehaviour {
	
	public Transform ButtonPos;
	public Camera nGUICam;
	
	void OnEnable ()
	{
		Messenger<Transform>.AddListener("SetSpawnPath", SetSpawnPath);
	}
	
	void OnDisable ()
	{
		Messenger<Transform>.RemoveListener("SetSpawnPath", SetSpawnPath);
	}
	
	void SetSpawnPath (Transform path)
	{
		ButtonPos = path;
	}
	
	void LateUpdate () {
		
		Vector3 screenpos = Vector3.zero;
		if(ButtonPos != null)
		{
			screenpos = Camera.main.WorldToScreenPoint(ButtonPos.position);
		}
		
		Vector3 viewportPos;
		viewportPos.x = Mathf.Clamp01(screenpos.x / Screen.width);
		viewportPos.y = Mathf.Clamp01(screenpos.y / Screen.height);
		viewportPos.z = 0;
		
		Vector3 pos = nGUICam.ViewportToWorldPoint(viewportPos);
		
		if(ButtonPos == null)
		{
			pos = new Vector3(0.8f, 1, 0);
		}
		
		float aspect = nGUICam.aspect;
		
		pos.y = Mathf.Clamp(pos.y, -0.9f, 0.9f);
		// The x limit is 0.9 × aspect: aspect 1.5 gives ±1.35, while y is capped at ±0.9.
		pos.x = Mathf.Clamp(pos.x, -(aspect - 0.1f * aspect), (aspect - 0.1f * aspect));
		
		transform.position = pos;
	}
}
