/*
 * Displays a loaded TSV as a grid. The OnGlobalDataLoaded and OnGlobalDataError messages broadcast
 * by GlobalData either store the table or log the error, and OnGUI then draws a header row of keys
 * and one row of cells per record.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalDataTest : MonoBehaviour
{
    TSV table;

    void OnGlobalDataLoaded(TSV receivedTable)
    {
        table = receivedTable;
        // First returns null when no record matches both pairs.
        Debug.Log(table.First("Name", "Jane Sample", "Password", "PASSWORD_PLACEHOLDER"));
    }

    void OnGlobalDataError(string error)
    {
        Debug.LogError("An exception has occured:" + error);
    }

    void OnGUI()
    {
        if(table!=null)
        {
            GUILayout.BeginArea(new Rect(0, 0, 800, 600));
            GUILayout.BeginHorizontal();
            foreach (string s in table.keys)
                GUILayout.Label(s);
            GUILayout.EndHorizontal();
            foreach (Dictionary<string, string> record in table.All())
            {
                GUILayout.BeginHorizontal();
                foreach (string key in table.keys)
                    GUILayout.Label(record[key]);
                GUILayout.EndHorizontal();
            }
            GUILayout.EndArea();
        }
    }
}
