// Stand-in for the Facebook and Twitter sharing plug-ins: only the members this game's scripts call. Not the real packages.
// Nobody is ever signed in, so nothing is posted.
using UnityEngine;

public class Facebook
{
    private static Facebook single;

    public static Facebook instance
    {
        get
        {
            if (single == null)
            {
                single = new Facebook();
            }
            return single;
        }
    }

    public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, System.Action<string, object> completionHandler)
    {
        completionHandler("Facebook: not signed in", null);
    }
}

public static class TwitterAndroid
{
    public static bool isLoggedIn()
    {
        return false;
    }

    public static void showLoginDialog()
    {
        Debug.Log("TwitterAndroid: login dialog shown");
    }

    public static void postStatusUpdate(string status)
    {
        Debug.Log("TwitterAndroid: not logged in, status not posted: " + status);
    }
}
