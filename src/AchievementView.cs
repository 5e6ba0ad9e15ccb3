/*
 * Shows one achievement, chosen by identifier in the inspector. Every frame it copies the entry's
 * name, description and progress from AchievementController into NGUI labels.
 */
using UnityEngine;

public class AchievementView : MonoBehaviour
{
	public UILabel			Name;
	public UILabel			Desc;
	public UISprite			Icon;
	public string			Achivement = "com.zombiecat.achieve1";
	
	private void Update()
	{
		int index = AchievementController.instance.FindAchievement(Achivement);
		// An unknown identifier leaves the labels untouched.
		if (index < 0)
			return;
		
		if (AchievementController.instance.AchievementList[index]._hidden == true)
		{
			Name.text = "Hidden";
			Desc.text = string.Empty;
		}
		else
		{
			Name.text = AchievementController.instance.AchievementList[index]._NameText;
			if (AchievementController.instance.AchievementList[index]._completed == true)
			{
				Desc.text = AchievementController.instance.AchievementList[index]._Desc;
			}
			else
			{		
				// An unfinished entry gets its percentage added on a second line.
				Desc.text = AchievementController.instance.AchievementList[index]._Desc + "\n[999999] (" + AchievementController.instance.AchievementList[index]._percentComplete + "%)";
			}

			// The icon sprite is swapped only at 100 percent. Below that, the sprite set in the
			// scene stays.
			if (AchievementController.instance.AchievementList[index]._percentComplete >= 100)
			{
                Icon.spriteName = AchievementController.instance.AchievementList[index]._IconName;
			}
		}
	}
}
