using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One component per sheet, on the same GameObject as GoogleDataController, which counts these
/// components to know how many sheets to expect.
/// </summary>
public class GlobalData : MonoBehaviour
{	
    public string key;
    public int gid;
    public string Name = string.Empty;
    public string Data;
    public bool loadOnStart = false;
    public bool isDone = false;
    public bool DisplayData = false;
    public TSV table = null;
    public string URL { get { return "https://docs.google.com/spreadsheet/pub?key=" + key+ "&single=true&gid=" + gid + "&output=txt"; } }
		

    /// <summary>
    /// Release builds and the OSX player always use the embedded Data text; debug Windows players
    /// always fetch from the web; other debug players keep the inspector value.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Don't fetch from the web on the OSX player
    	if (Application.platform == RuntimePlatform.OSXPlayer)
    	{
            loadOnStart = false;
        }
		
    	// Don't fetch from the web in release mode.
	if (!Debug.isDebugBuild)
	{
            loadOnStart = false;
        }
	else
	{
	    if (Application.platform == RuntimePlatform.WindowsPlayer)
	    	loadOnStart = true;
	}
		
        table = new TSV();
        if (loadOnStart)
        {
            // Activate the _Refresh coroutine to request TSV data from Google
            StartCoroutine("_Refresh");
        }
        else
        {
            // The short delay lets GoogleDataController.Start create its sheet list before the
            // first OnGlobalDataLoaded message reaches it.
            Invoke("LocalDataInit", 0.1f);
        }
    }
	
    public void LocalDataInit( )
    {
        // We're obtaining data from a local variable, just invoke OnGlobalDataLoaded
        // as normal to parse the data.
        table.name = Name;
        table.Load(Data);

        BroadcastMessage("OnGlobalDataLoaded", table, SendMessageOptions.DontRequireReceiver);
        // If DisplayData, show the loaded data using Debug.Log
        if(DisplayData)
	 {
            foreach(string s in table.keys)
                Debug.Log("Data " + s);
        }
        isDone = true;
    }	
	
    public void Refresh()
    {
        Debug.Log("Refresh Called!");
        // _Refresh will return table data, invoking an OnGlobalDataLoaded message.
        StartCoroutine("_Refresh");
    }
    
    IEnumerator _Refresh()
    {
        isDone = false ;
        if (this.URL != null)
        {
            table.name = Name;
            WWW www = new WWW(this.URL);
            // Poll once per frame until the download finishes.
            while (!www.isDone)
                yield return new WaitForEndOfFrame();
            if (!string.IsNullOrEmpty(www.error))
	    {
                Debug.LogError(www.error);
                BroadcastMessage("OnGlobalDataError", www.error, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                table.Load(www.text);
                BroadcastMessage("OnGlobalDataLoaded", table, SendMessageOptions.DontRequireReceiver);
                // If DisplayData, show the loaded data using Debug.Log
                if( DisplayData) 
                {
                    foreach(string s in table.keys)
                        Debug.Log("Data " + s);
                }
            }
            www.Dispose();
        }
        // Set even after an error, so isDone means the attempt has ended, not that data arrived.
        isDone = true;
    }	

}
