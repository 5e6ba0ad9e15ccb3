/*
 * Drives the airstrike's on-screen button from state that AbilityData owns. Each frame the button
 * slides toward the x slot AbilityData gives it, shows the remaining cooldown as a fill, and
 * lights one bulb per armed charge. The AbilityData broadcasts fade a radar overlay in when the
 * strike is accepted and out when it is deployed.
 */
using UnityEngine;

public class AirstrikeButton : MonoBehaviour {

    public string abilityname;
    public UISprite fade;
    public UISprite Radar;
    public GameObject[] Bulbs;
    public UISprite BulbAnim;

    

    Transform MyTransform;

	// Use this for initialization
    void OnEnable()
    {
        // These listeners are paired with the removals in OnDisable, so a disabled button stops
        // reacting to broadcasts.
        Messenger<string>.AddListener("AbilityFireWeaponAccepted", this.AbilityFireWeaponAccepted);
        Messenger<string>.AddListener("AbilityFireWeaponDeploy", this.AbilityFireWeaponDeploy);

        MyTransform = transform;
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("AbilityFireWeaponAccepted", this.AbilityFireWeaponAccepted);
        Messenger<string>.RemoveListener("AbilityFireWeaponDeploy", this.AbilityFireWeaponDeploy);
    }


	// Update is called once per frame
    void Update()
    {

        // Index 0 matches the order AbilityData.Start adds its weapons, where AirStrike comes
        // first.
        int index = 0; // airstrike
        Vector3 v = MyTransform.localPosition;
        // Each frame the button moves a fraction of the gap to its target. From x 0 toward 80,
        // with deltaTime 0.02 and speed 3, it moves 4.8.
        v.x += (AbilityData.instance.Weapons[index].xCoord - v.x) * (Time.deltaTime * AbilityData.AbilitySlideSpeed);
        MyTransform.localPosition = v;



        float delay = AbilityData.instance.Weapons[index].reloaddelay;
        float cool = AbilityData.instance.Weapons[index].currentdelay;

        // The fill is the share of the cooldown still left. A 20 second reload with 10 seconds
        // left gives 0.5.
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
        int bulbs = GlobalGameData.instance.SpecialAirStrike;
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

        // The radar stays visible from acceptance until the ground tap in AbilityTap broadcasts
        // the deploy.
        Radar.enabled = true;
        TweenAlpha.Begin(Radar.gameObject, 0.25f, 1);
    }

    void AbilityFireWeaponDeploy(string name)
    {
        if (name != abilityname)
            return;


        TweenAlpha.Begin(Radar.gameObject, 0.25f, 0);
    }

}
