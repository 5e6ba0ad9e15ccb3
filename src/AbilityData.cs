using UnityEngine;

/// <summary>
/// Runtime state of one ability: cooldown, on-screen slide target and whether it is waiting for a
/// ground tap.
/// </summary>
[System.Serializable]
public class SpecialWeapon
{
    public int index;

    public string name;
    public string prefab;
    public float reloaddelay;
    public float xCoord;
    public bool instant;
    public float currentdelay;   // value between 0 and reload delay, determines Ability availability
    public bool WeaponActive;


    public SpecialWeapon(string _name, string _prefab, float _reloaddelay, bool _instant, int _index)
    {
        index = _index;

        name = _name;
        prefab = _prefab;
        reloaddelay = _reloaddelay;
        currentdelay = 0f;
        WeaponActive = false;
        instant = _instant;
    }

}




/// <summary>
/// Persistent singleton owning the ability list; buttons read it by fixed index, so list order
/// matters.
/// </summary>
public class AbilityData : MonoBehaviour
{
    /// <summary>
    /// True while a targeted ability waits for its ground tap; blocks firing any other ability.
    /// </summary>
    public static bool Busy; // message director to supress player input (IE pause)> false means ok to travel
    public static bool ControlInput; // player input based on tap, used to override normal process 

    public static float AbilitySlideSpeed = 3;
    
    public System.Collections.Generic.List<SpecialWeapon> Weapons = new System.Collections.Generic.List<SpecialWeapon>();

    private static AbilityData s_Instance = null; // Our instance to allow this class to be a singleton

	void Start () {
	
        // not a real inplementation
        // add ones to the list that you player can actually use - out of game
        // affects the available buttons
        Weapons.Add(new SpecialWeapon("AirStrike", @"Prefabs/FX/AirStrike", 20, false,0));
        // List order must match the fixed indices used by the GUI buttons: 0 airstrike, 1
        // kamikaze, 2 catnip.
        Weapons.Add(new SpecialWeapon("Kamikaze", @"Prefabs/FX/SmartBomb", 20, true,1));
        // Empty prefab: firing spawns nothing and the effect comes from the Accepted listeners.
        Weapons.Add(new SpecialWeapon("Catnip", @"", 20, true,2));

        Messenger<string>.AddListener("AbilityFireWeapon", this.AbilityFireWeapon);
        // While an ability waits for its ground tap, the tap InputController reports drops it.
        Messenger<TouchInformation>.AddListener("TouchTap", t => { if (ControlInput) AbilityTap(t.Position); });

        // Survives scene loads, so Start and the listener registration run once.
        DontDestroyOnLoad(this);

	}

    /// <summary>
    /// Lays owned abilities out left to right 120 units apart from x 80; unowned ones park
    /// off-screen at -100.
    /// </summary>
    void Update()
    {
        // tween in the weapons
        float current = 80;
        foreach (SpecialWeapon w in Weapons)
        {
            // Specials is indexed by the ability's own index field, not its position in Weapons.
            if (GlobalGameData.instance.GetCurrentSlot().Specials[w.index] > 0)
            {
                w.xCoord = current;
                current += 120;
            }
            else
                w.xCoord = -100;

            // cool down the weapons - each weapon has a currentdelay that needs to be 0 to trigger
            if (w.currentdelay > 0)
                w.currentdelay -= Time.deltaTime;
        }
        

        
    }
    

    /// <summary>
    /// Returns the list position of the first ability with this name, or -1 when none matches.
    /// </summary>
    public int FindAbility(string name)
    {
        int i = 0;
        foreach (SpecialWeapon s in Weapons)
        {
            if (s.name == name)
                return i;

            i++;
        }
        return -1;
    }

    /// <summary>
    /// Ground tap while a targeted ability is armed: raycasts to the Ground layer and drops the
    /// prefab there.
    /// </summary>
    public void AbilityTap( Vector3 pointer)
    {
        Debug.Log( "Raycast");

        // NameToLayer gives a layer number; shifting builds the mask bit for that single layer.
        LayerMask layerMask = 1 << LayerMask.NameToLayer("Ground");
        Ray ray = Camera.main.ScreenPointToRay(pointer);

        Debug.DrawRay(ray.origin, ray.direction * 100.0f, Color.red, 0.5f); // debug

        RaycastHit hit;
        // return if there is no hit , nothing to do
        bool ray_hit = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask);
        if (ray_hit == false)
            return;

        Vector3 pos = hit.point;
        // Flattened onto the y = 0 plane, whatever the height of the hit.
        pos.y = 0;

        Debug.Log("Ability Ground tap " + hit.point);

        // Always fires entry 0, the airstrike, regardless of which ability was armed.
        int id = 0;


        AbilityData.Busy = false;
        AbilityData.ControlInput = false;

        Weapons[id].WeaponActive = false;
        // Starts the cooldown and consumes one charge only after a successful hit; a miss keeps
        // the ability armed.
        Weapons[id].currentdelay = Weapons[id].reloaddelay;
        Instantiate(Resources.Load(Weapons[id].prefab), pos, Quaternion.identity);

        Messenger<string>.Broadcast("AbilityFireWeaponDeploy", Weapons[id].name);
        GlobalGameData.instance.GetCurrentSlot().Specials[Weapons[id].index]--;

    }



    /// <summary>
    /// Handles a fire request by name; ignored when unknown, cooling down, out of charges or
    /// another ability is armed.
    /// </summary>
    void AbilityFireWeapon(string name)
    {
        //    Try to fire weapon

        Debug.Log("Try to Fire Weapon " + name);

        // Busy is not preventing player from acting -- its the status of the ability usage , which is only the Airstrike so far

        int id = FindAbility(name);
        if (id < 0)
        {
            return;
        }

        if (Weapons[id].currentdelay > 0)
        {
            return;
        }

        if (GlobalGameData.instance.GetCurrentSlot().Specials[Weapons[id].index] <= 0)
        {
            return;
        }


        if (AbilityData.Busy == true) // this is exclusively the ability 
        {
            return;
        }

        // if instant , just fire it off and send the deploy message, prefab can send the message also, by default this info
        // should be predefined in the FX when spawned (in case its spawned by something else)
        // instant means only one can be active at any time (usually global effect)
        if (Weapons[id].instant == true)
        {
            // Instant abilities take effect now: cooldown starts, one charge is used and deploy is
            // announced.
            AbilityData.ControlInput = false;

            Weapons[id].WeaponActive = false;
            Weapons[id].currentdelay = Weapons[id].reloaddelay;

            if (Weapons[id].prefab != string.Empty)
                Instantiate(Resources.Load(Weapons[id].prefab));

            Messenger<string>.Broadcast("AbilityFireWeaponDeploy", Weapons[id].name);
            GlobalGameData.instance.GetCurrentSlot().Specials[Weapons[id].index]--;
        }
        else
        {
            // Targeted abilities only arm here; cooldown and charge are spent later in AbilityTap.
            AbilityData.Busy = true;
            AbilityData.ControlInput = true;
            Weapons[id].WeaponActive = true;
        }

        Messenger<string>.Broadcast("AbilityFireWeaponAccepted", name);
    }



    
    //  A way to call the instance for the Singleton
    public static AbilityData instance
    {
        get
        {
            // If s_Instance is == null then find the AbilityData
            if (s_Instance == null)
            {
                // Located lazily on first access and cached; may still be null when none exists in
                // the scene.
                s_Instance = FindObjectOfType(typeof(AbilityData)) as AbilityData;
            }

            if (s_Instance == null)
            {
                Debug.Log("Could not locate an AbilityData object. UIController was Generated Automaticly.");
            }

            // return the s_Instance
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // Cleared on quit so the cached reference does not outlive the instance.
        s_Instance = null;
    }


}
