// Stand-in for the Tower Defense ToolKit (TDTK): only the members this game's scripts call. Not the real package.
// The scene sets the state; nothing here targets, fires, follows paths or spawns waves.
using UnityEngine;

public class BuildManager : MonoBehaviour
{
    public static BuildManager buildManager;

    public Transform[] platforms = new Transform[0];

    private void Awake()
    {
        buildManager = this;
    }
}

public class PlatformTD : MonoBehaviour
{
}

public class PathTD : MonoBehaviour
{
}

public class Unit : MonoBehaviour
{
}

public class UnitCreep : Unit
{
    public float fullLife = 10;
    public float life = 10;
    public float BurnTime;
    public float BoostTime;
    public int zombieType;   // index into GameController.ZombiesKilled

    public GameObject spawnUponDestroyed;
    public int spawnNumber;

    private bool dead;

    public Quaternion rotation
    {
        get { return transform.rotation; }
    }

    public void ApplyDamage(float dmg)
    {
        if (dead)
        {
            return;
        }
        life -= dmg;
        if (life <= 0)
        {
            dead = true;
            GameController.ZombiesKilled[zombieType]++;
            GlobalGameData.instance.Stat_ZombiesKilled++;
            Debug.Log(name + " died");
            Destroy(gameObject);
        }
    }

    public void MeleeAttack()
    {
        Debug.Log(name + " made a melee attack");
    }

    public void ThrowAttack()
    {
        Debug.Log(name + " made a throw attack");
    }

    private void Update()
    {
        BurnTime = Mathf.Max(0f, BurnTime - Time.deltaTime);
        BoostTime = Mathf.Max(0f, BoostTime - Time.deltaTime);
    }

    // Messages sent by area effects.
    private void AOEDamage(float dmg)
    {
        ApplyDamage(dmg);
    }

    private void AOEBoost(float time)
    {
        BoostTime = time;
    }

    private void AOEHeal(float percent)
    {
        life = Mathf.Min(fullLife, life + fullLife * percent / 100f);
    }
}

[System.Serializable]
public class UnitStat
{
    public float damage = 1;
}

public class UnitTower : Unit
{
    public bool built;
    public UnitCreep target;
    public UnitStat baseStat = new UnitStat();
    public string GoogleSheetName = "";
    public int GoogleRowNum;
}

public class SpawnManager : MonoBehaviour
{
    public static int currentWaveID;

    public static int GetCurrentWaveID()
    {
        return currentWaveID;
    }

    // How many units one spawned unit makes: itself plus, recursively, what it spawns when destroyed.
    public static int GetUnitCountForSpawnUnitRecursively(GameObject unit)
    {
        UnitCreep creep = unit.GetComponent<UnitCreep>();
        if (creep.spawnUponDestroyed != null)
        {
            return 1 + creep.spawnNumber * GetUnitCountForSpawnUnitRecursively(creep.spawnUponDestroyed);
        }
        return 1;
    }
}

public class GameControl : MonoBehaviour
{
    public static int playerLife = 10, playerLifeStart = 10;

    public static int GetPlayerLife()
    {
        return playerLife;
    }

    public static int GetPlayerLifeStart()
    {
        return playerLifeStart;
    }
}

public class ResourceManager : MonoBehaviour
{
    public static int[] resources = new int[1];

    public static int GetResourceVal(int index)
    {
        return resources[index];
    }
}
