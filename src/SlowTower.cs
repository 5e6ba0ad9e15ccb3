/*
 * Spawns a ring of fighter units around a tower's platform once the tower finishes building. Start
 * picks the nearest platform from BuildManager, checks UnitTower.built every half second, waits
 * one more second, then starts SpawnFighters. SpawnFighters reads the fighter count and stats from
 * GoogleDataController, falling back to defaults, and spreads the fighters around a circle.
 * OnDestroy and OnSell share the Fighters array: each destroys or recalls the fighters, then nulls
 * the array so the other one does nothing.
 */
using TowerDefense;
using UnityEngine;
using System.Collections;

public class SlowTower : MonoBehaviour {

    public UnitFighter fighterunitprefab;

    public PlatformTD platform;


    private UnitTower tower = null;
    public UnitFighter[] Fighters = null;

    void OnEnable()
    {
    }

	// Use this for initialization
	IEnumerator Start () {
        // Nearest-platform search by straight-line distance; with no platforms, best stays null
        // and the coroutine stops.
        float distance = float.MaxValue;
        Transform best = null;
        foreach (var t in BuildManager.buildManager.platforms)
        {
            float d = Vector3.Distance(t.position, transform.position);
            if (d < distance)
            {
                Debug.Log("Found " + t.name);
                distance = d;
                best = t;
            }
        }

        if (best == null)
        {
            Debug.LogError("Cant find platform");
            yield break;
        }

        platform = best.GetComponent<PlatformTD>();

        Debug.Log("Slow Tower Start!");

        tower = GetComponent<UnitTower>();
        // Needs a UnitTower on this object; checks twice a second until it is built.
        while (tower.built == false)
        {
            yield return new WaitForSeconds(0.5f);
        }

        Debug.Log("Slow Tower Built!");

        yield return new WaitForSeconds(1.0f);

        StartCoroutine("SpawnFighters");
	}

    void OnDestroy()
    {
        if (Fighters == null)
            return;

        foreach (var fighter in Fighters)
        {
            if (fighter != null)
                fighter.DestroyForever();
        }
        Fighters = null;
    }

    void OnSell()
    {
        if (Fighters == null)
            return;

        foreach (var fighter in Fighters)
        {
            if (fighter != null)
                fighter.ReturnToBase();
        }
        Fighters = null;
    }


    IEnumerator SpawnFighters()
    {
        if (platform != null)
        {
            var fp = platform.GetComponent<FighterPoint>();
            var center = fp.worldposition;

            Debug.Log("Spawing fighters");

            int numfighters = (int)GoogleDataController.GetValue(tower.GoogleSheetName, "CatNum", tower.GoogleRowNum, 5f);
            Fighters = new UnitFighter[numfighters];

            float radius = 1.25f;
            // Integer division of the full circle: 5 fighters give 360/5 = 72 degrees apart, and 7
            // give 360/7 truncated to 51. For one fighter the divisor is 2, but only i = 0 is
            // placed.
            float angle = 360 / (Mathf.Max(1, numfighters - 1) + 1);

            int factor = numfighters % 2;

            float startAngleOffset = -factor *0;

            for (int i = 0; i < numfighters; i++)
            {
                var pos = center;
                // Angle 0 lands at radius 1.25 on the negative z side of the centre. With a
                // 72-degree step, i = 1 lands at about x +1.19, z -0.39.
                pos.x += radius * Mathf.Sin( (startAngleOffset) * Mathf.Deg2Rad + i * angle * Mathf.PI / 180);
                pos.z += radius * -Mathf.Cos((startAngleOffset) * Mathf.Deg2Rad + i * angle * Mathf.PI / 180);

                // Fighters appear at the tower and walk out to their ring spot, which also becomes
                // their default position.
                var fighter = Instantiate(fighterunitprefab, transform.position, Quaternion.identity) as UnitFighter;
                Fighters[i] = fighter;
                Debug.DrawLine(transform.position, center, Color.red, 10.0f);

                // The default keeps the prefab's fullHP, and HP starts full.
                fighter.HP = fighter.fullHP = GoogleDataController.GetValue(tower.GoogleSheetName, "CatHP", tower.GoogleRowNum, fighter.fullHP);
                fighter.MeleeDamage = GoogleDataController.GetValue(tower.GoogleSheetName, "CatDamage", tower.GoogleRowNum, 1f);
                fighter.AttackRange = GoogleDataController.GetValue(tower.GoogleSheetName, "CatRange", tower.GoogleRowNum, 10f);
                fighter.HealPerSecond = GoogleDataController.GetValue(tower.GoogleSheetName, "CatGainHP", tower.GoogleRowNum, 0.001f);

                fighter.WalkToPoint(pos);

                fighter.SetDefaultPosition(pos);

                yield return new WaitForSeconds(0.5f);
            }
        }


    }

	// Update is called once per frame
	void Update () 
    {
	}
}
