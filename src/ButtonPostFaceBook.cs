/*
 * On click, posts a fixed recommendation through the Facebook plugin with a store link, caption,
 * image link and title. The completion handler logs the error if one is given, and otherwise logs
 * the result.
 */
using UnityEngine;

public class ButtonPostFaceBook : MonoBehaviour
{
	
	private void OnClick()
	{
		Debug.Log("Post to facebook!");
		string message = "Awesome game! Highly Recommended!! :D";
		Facebook.instance.postMessageWithLinkAndLinkToImage(message, "http://play.google.com/store/apps/details?id=<com.example.zombiecat>", "Avaliable from the Play Store", "http://www.games-studio.example/ZCMFacebook.jpg", "Zombie Cat Madness!", completionHandler);
	}

	void completionHandler(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError(error);
			return;
		}

		Debug.Log(result);
	}
}
