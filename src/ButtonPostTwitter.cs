/*
 * On click, opens the Twitter login dialog if the player is not logged in, then posts a fixed
 * status update in the same call.
 */
using UnityEngine;

public class ButtonPostTwitter : MonoBehaviour
{


	private void OnClick()
	{
		
		Debug.Log("Post to twitter!");

		if (!TwitterAndroid.isLoggedIn())
		{
			TwitterAndroid.showLoginDialog();
		}

		string message = "Awesome game! Highly Recommended!! :D";

		TwitterAndroid.postStatusUpdate(message);

	}
}
