/*
 * Shows one tower upgrade's lock state on a button sprite, reading the unlock table of the current
 * save slot. When this button is the one being clicked, it also passes the tower and level to the
 * ArsenalSideInfo panel.
 */
using UnityEngine;

public class ArsenalButton : MonoBehaviour
{
    public UISprite target;
   
    public int towernumber;
    public int towerlevel;

    public string unlockedSprite;
    public string lockedSprite;
    public string selectedSprite;

    private bool unlocked;
    public bool debug;
   
    private void OnEnable()
    {
        if (target == null)
        {
            // Falls back to the first UISprite on this object or its children.
            target = GetComponentInChildren<UISprite>();
        }

        UpdateImage();
    }

    public void UpdateImage()
    {
        if (target != null)
        {
            
			unlocked = GlobalGameData.instance.Slots[GlobalGameData.instance.CurrentSlot].TowerUnLocked[towernumber, towerlevel];
           
            if (unlocked == true)
            {
                target.spriteName = unlockedSprite;
                // UIButton.current is the NGUI button whose event is being handled. If it matches
                // this object's parent, this button is the one pressed.
                if (UIButton.current != null && UIButton.current.gameObject == this.gameObject.transform.parent.gameObject)
                    ArsenalSideInfo.instance.SetTower(towernumber, towerlevel);

            }
            else
            {
                string spritename = lockedSprite;
                if (UIButton.current != null && UIButton.current.gameObject == this.gameObject.transform.parent.gameObject)
                {
                    spritename = selectedSprite;
                    ArsenalSideInfo.instance.SetTower(towernumber, towerlevel);
                }


                if (debug == true)
                    Debug.Log("Set Sprite ! " + spritename);
                
                target.spriteName = spritename;
            }
            // Resizes the sprite to the pixel size of the newly chosen image.
            target.MakePixelPerfect();
        }
    }
}
