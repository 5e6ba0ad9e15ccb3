using UnityEngine;

/// <summary>
/// Front-end screen switcher: shows the root of the screen asked for by a "ChangeScreen" message
/// and hides all the others.
/// </summary>
public class FrontendMaster : MonoBehaviour
{
    public enum Screens
    {
        MainMenu,
        Loading,
        Achievements,
        Arsenal,
        Overview,       // pre-level screen with the ability buy buttons
        CardBonus,
        Store,
        Comic
    }

    // One root per screen, indexed by (int)Screens.
    public GameObject[] Roots;

    void OnEnable()
    {
        Messenger<Screens, string>.AddListener("ChangeScreen", this.ChangeScreen);
    }

    void OnDisable()
    {
        Messenger<Screens, string>.RemoveListener("ChangeScreen", this.ChangeScreen);
    }

    /// <summary>
    /// The string argument is not used; senders pass string.Empty.
    /// </summary>
    void ChangeScreen(Screens screen, string param)
    {
        Debug.Log("ChangeScreen " + screen);

        for (int i = 0; i < Roots.Length; i++)
        {
            Roots[i].SetActive(i == (int)screen);
        }
    }
}
