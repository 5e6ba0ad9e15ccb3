/*
 * Drives the kamikaze button from AbilityData state: it slides toward its x slot, shows the
 * cooldown as a fill and lights one bulb per SpecialKamakazi charge. Its broadcast handlers only
 * check the name and take no further action.
 */
using UnityEngine;

public class KamikazeButton : MonoBehaviour {

    public string abilityname;
    public UISprite fade;
    public GameObject[] Bulbs;
    public UISprite BulbAnim;

    

    Transform MyTransform;

	// Use this for initialization
    void OnEnable()
    {
        Messenger<string>.AddListener("AbilityFireWeaponAccepted", this.AbilityFireWeaponAccepted);
        Messenger<string>.AddListener("AbilityFireWeaponDeploy", this.AbilityFireWeaponDeploy);

        MyTransform = transform;
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("AbilityFireWeaponAccepted", this.AbilityFireWeaponAccepted);
        Messenger<string>.RemoveListener("AbilityFireWeaponDeploy", this.AbilityFireWeaponDeploy);

        MyTransform = transform;
    }


	// Update is called once per frame
    void Update()
    {

        // Index 1 matches the order AbilityData.Start adds its weapons, where Kamikaze comes
        // second.
        int index = 1; // kamikaze
        Vector3 v = MyTransform.localPosition;
        // AbilityData.Update sets xCoord to -100 when the slot has no charges, so this moves the
        // button off screen.
        v.x += (AbilityData.instance.Weapons[index].xCoord - v.x) * (Time.deltaTime * AbilityData.AbilitySlideSpeed);
        MyTransform.localPosition = v;



        float delay = AbilityData.instance.Weapons[index].reloaddelay;
        float cool = AbilityData.instance.Weapons[index].currentdelay;

        // The fill equals the cooldown left divided by the reload time. With 5 of 20 seconds left
        // it shows 0.25.
        fade.fillAmount = 1/delay*cool;

        if (cool <= 0)
        {
            BulbAnim.enabled = true;
        }
        else
        {
            BulbAnim.enabled = false;
        }

        // bulb anims
        int bulbs = GlobalGameData.instance.SpecialKamakazi;
        // Caps the lit bulbs at five.
        if (bulbs > 5)
            bulbs = 5;

        for (int i = 0; i < Bulbs.Length; i++)
        {
            if (i < bulbs)
                Bulbs[i].active = true;

            else
                Bulbs[i].active = false;


        }
    }


    void AbilityFireWeaponAccepted(string name)
    {
        if (name != abilityname)
            return;


    }

    void AbilityFireWeaponDeploy(string name)
    {
        if (name != abilityname)
            return;


    }

}
