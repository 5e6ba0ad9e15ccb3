/*
 * On an NGUI click, broadcasts a ChangeScreen message carrying the screen chosen in the inspector
 * and an empty string.
 */
using UnityEngine;

public class ButtonChangeScreen : MonoBehaviour
{
	public FrontendMaster.Screens Screen;

	private void OnClick()
	{
		Messenger<FrontendMaster.Screens, string>.Broadcast("ChangeScreen", Screen, string.Empty);
	}
}
