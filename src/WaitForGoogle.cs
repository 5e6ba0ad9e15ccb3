using UnityEngine;
using System.Collections;

/// <summary>
/// Shows load progress of the sheet data, then moves to the main menu once it is ready.
/// </summary>
public class WaitForGoogle : MonoBehaviour {

    public UILabel label;
	// Use this for initialization
    IEnumerator Start () {

        do
        {
            // Completion is read once per loop, so both writes below show the same value. For
            // example, 0.42 shows as 042.
            float percent = GoogleDataController.Complete()*100;
            label.text = "WAITING FOR GOOGLE DOCS DATA " + percent.ToString("000") + "% ";

            yield return new WaitForSeconds(0.1f);

            label.text = "WAITING FOR GOOGLE DOCS DATA " + percent.ToString("000") + "%>";

            yield return new WaitForSeconds(0.1f);

        } while (!GoogleDataController.Ready());


        Messenger<FrontendMaster.Screens, string>.Broadcast("ChangeScreen", FrontendMaster.Screens.MainMenu, string.Empty);

	}

}
