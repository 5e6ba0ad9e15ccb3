using UnityEngine;


//The class that contains info of an individual sub-wave, defining the unit, amount, delay and path to use
[System.Serializable]
public class SubWave{
	public GameObject unit;			//				the unit (prefab) to spawn
	public int count=1;				//default=1		the amount of unit to spawn

	public float interval=1.0f;		//default=1		the delay between spawning each individual unit, in second
	public float delay=0.0f;		//default=0		the initial delay before the wave start spawning this sub-wave (the whole sub-wave), in second
	
	public PathTD path;				//				the particular path this unit should follow

	//*these stats would be used to override the default stats of the unit prefab (instead of change the units stat globally)
	public float overrideHP=-1.0f;					//default=-1
	public float overrideShield=-1.0f;				//default=-1
	public float overrideMoveSpd=-1.0f;				//default=-1

	public int overrideLifeCost=-1;					//default=-1
	public int overrideScoreCost=-1;				//default=-1

	public int[] overrideValue=new int[0];			//default=empty array
	
	#region nonInspectorVar
	[HideInInspector] public int totalUnitCount=0;
	[HideInInspector] public bool spawned=false;
	#endregion
	
	#region nonInspectorFunc
	[HideInInspector] public Unit unitComponent;
	/// <summary>
	/// Caches the first non-null lookup. If unit changes later, the old component is still returned
	/// until SetUnitComponent is called. Returns null when unit is unset or has no Unit.
	/// </summary>
	public Unit GetUnitComponent(){
		if(unitComponent!=null) return unitComponent;
		if(unit!=null) unitComponent=unit.GetComponent<Unit>();
		return unitComponent;
	}
	
	public void SetUnitComponent(){
		// Leaves the cached value unchanged when unit is null.
		if(unit!=null) unitComponent=unit.GetComponent<Unit>();
	}
	
	/// <summary>
	/// Resizes overrideValue to length and keeps existing entries. Added slots get -1, but starting
	/// from empty gives all zeros. [5,7] with length 4 becomes [5,7,-1,-1]; length 1 becomes [5].
	/// </summary>
	public void MatchValue(int length){
		if(overrideValue.Length==0){
			overrideValue=new int[length];
		}
		else{
			int[] valList=new int[length];
			for(int i=0; i<valList.Length; i++){
				if(i<overrideValue.Length) valList[i]=overrideValue[i];
				else valList[i]=-1;
			}
			overrideValue=valList;
		}
	}
	
	public int CalculateTotalUnit(){
		totalUnitCount=count;
		
		// unit must be set and carry a UnitCreep, or this throws.
		UnitCreep unitC=unit.GetComponent<UnitCreep>();
		if(unitC.spawnUponDestroyed!=null){
			// With count 3, recursive count 2 and spawnNumber 4, this adds 24 to the 3 units themselves.
			totalUnitCount+=count*SpawnManager.GetUnitCountForSpawnUnitRecursively(unitC.spawnUponDestroyed)*unitC.spawnNumber;
		}
		return totalUnitCount;
	}
	#endregion
}

[System.Serializable]
public class Wave{
	public float waveInterval;										//default=0		the wait time before the next wave start spawning

	public bool bossWave=false;										//default=false	is this a boss wave?
	public SubWave[] subWaves=new SubWave[1];						//				the list of sub-wave that comprise the wave

	public int scoreGain=100;										//default=100	the score gain for clearing this wave
	public int[] resourceGain=new int[1];							//				the resource gain for clearing this wave
	
	#region nonInspectorVar
	[HideInInspector] public bool cleanWave=true;
	
	[HideInInspector] public int totalUnitCount=0;
	[HideInInspector] public int clearedUnitCount=0;
	[HideInInspector] public int activeUnitCount=0;
	
	[HideInInspector] public bool spawned=false;
	[HideInInspector] public bool cleared=false;
	
	[HideInInspector] public int waveID=-1;

	#endregion
	
	#region nonInspectorFunc
	//determine the accumulative time between the first unit start spawn till the last unit spawned (assume the wave is 100% clean)
	public float CalculateSpawnDuration(){
		float time=0;
		foreach(SubWave subWave in subWaves){
			// count 5, interval 2, delay 3 gives 13. The wave takes the longest sub-wave, not the
			// sum; an empty array gives 0.
			float t=subWave.count*subWave.interval+subWave.delay;
			if(t>time)time=t;
		}
		return time;
	}
	
	/// <summary>
	/// Also overwrites each sub-wave's totalUnitCount.
	/// </summary>
	public int InitUnitCountStats(){
		totalUnitCount=0;
		
		foreach(SubWave subWave in subWaves){
			totalUnitCount+=subWave.CalculateTotalUnit();
		}
		
		return totalUnitCount;
	}
	
	public int GetRemainingUnit(){ return totalUnitCount-clearedUnitCount; }
	#endregion
	
}
