/*
 * Turns published tab-separated sheet text into tables that game code can query by sheet name.
 * TSV.Load splits the text into header keys and one dictionary per row. OnGlobalDataLoaded copies
 * each table into a SingleSheet grid held in a static list, which all the static getters share.
 * Start must run before the first message, since it creates that list and reads how many
 * GlobalData components sit on the same GameObject. Once that many distinct sheet names have
 * arrived, GoogleDataReady is broadcast.
 */
using UnityEngine;
using System.Collections.Generic;

public class TSV
{
    public string name ;
    public List<string> keys;
    List<Dictionary<string, string>> records;
    public TSV()
    {
    }

    public void Load(string text)
    {
        char[] cr = new char[1]{'\n'};
        char[] tb = new char[1]{'\t'};
        // Only '\n' splits lines; a trailing '\r' from CRLF text is cut off the header and trimmed off each cell.
        string[] lines = text.Split(cr);
        // The first line is the header, and its cells become the keys in column order.
        keys = new List<string>(lines[0].TrimEnd('\r').Split(tb));

        records = new List<Dictionary<string, string>>();
        for(int i=1; i < lines.Length; i++)
        {
            Dictionary<string, string> rec = new Dictionary<string,string>();
            string[] vals = lines[i].Split(tb);
            int j=0;
            // Each line needs at least as many tab-separated cells as the header. Extra cells are
            // dropped, and when a header name repeats, the later cell wins.
            foreach(string key in keys)
            {
                rec[key] = vals[j].Trim();
                j++;
            }
            records.Add(rec);
        }
    }
    
    public Dictionary<string,string>[] All()
    {
        return records.ToArray();
    }

    /// <summary>
    /// tests holds alternating key and value pairs, and all of them must match exactly. A trailing
    /// unpaired key is ignored, so Query("Name","Ann","Age") checks only Name, and passing no tests
    /// returns every record.
    /// </summary>
    public List<Dictionary<string, string>> Query(params string[] tests)
    {
        List<Dictionary<string, string>> results = new List<Dictionary<string, string>>();
        foreach(Dictionary<string,string> d in records)
        {
            bool resultValid = true;
            for(int i=0; i < tests.Length -1; i+=2)
            {
                if(d[tests[i]] != tests[i+1])
                    resultValid = false;
            }
            if(resultValid)
                results.Add(d);
        }
        return results;
    }

    public Dictionary<string,string> First(params string[] tests)
    {
        List<Dictionary<string,string>> results = Query(tests);
        if(results.Count>0)
            return results[0];
        else
            return null;
    }
}
public class SingleSheet
{
    public string name;
    public int numrows;
    public int numkeys;
    public List<string> Keys;
    /// <summary>
    /// Indexed [row, column], where column order matches Keys and row 0 is the first line after the
    /// header.
    /// </summary>
    public string[,] Sheet;
    public bool Ready;
    public SingleSheet()
    {
    }
}


public class GoogleDataController : MonoBehaviour
{

	
    /// <summary>
    /// Static, so every controller instance and the static getters share one set of sheets; it
    /// stays null until Start runs.
    /// </summary>
    private static List<SingleSheet> Sheets = null;
    static int NumSheets;
    static int NumSheetsLoaded;
	
	
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        Sheets = new List<SingleSheet>();
        GlobalData[] gds = this.GetComponents<GlobalData>();

        NumSheets = gds.Length;
        NumSheetsLoaded = 0;
    }
	
    /// <summary>
    /// Each message appends one new sheet; GoogleDataReady is sent when the count reaches the number of
    /// GlobalData components.
    /// </summary>
    void OnGlobalDataLoaded(TSV receivedTable)
    {
        Debug.Log("Google Sheet=" + receivedTable.name);
        Dictionary<string,string>[] d = receivedTable.All();
        SingleSheet ss = new SingleSheet();
        ss.name = receivedTable.name;
        // Keys shares the TSV's list rather than copying it.
        ss.Keys = receivedTable.keys;
        ss.numrows = d.Length;
        ss.numkeys = receivedTable.keys.Count;
        ss.Sheet = new string[ss.numrows,ss.numkeys];
        ss.Ready = true;
        for(int i=0; i<d.Length; i++)
        {
	     int j=0; 
            foreach(string key in receivedTable.keys)
            {
                ss.Sheet[i,j] = d[i][key];
                j++;
            }


        }
        // A refreshed sheet replaces its earlier copy and is not counted again.
        int old = Sheets.FindIndex(s => s.name == ss.name);
        if (old >= 0)
        {
            Sheets[old] = ss;
            return;
        }
        Sheets.Add(ss);
        NumSheetsLoaded++;
        if (NumSheetsLoaded == NumSheets)
        {
            Messenger.Broadcast("GoogleDataReady");
        }	
    }



    public static bool Ready()
    {
        return (NumSheetsLoaded == NumSheets);
    }

    public static float Complete()
    {
        // With no GlobalData components this is 0f/0, which yields NaN.
        return (float) NumSheetsLoaded / NumSheets;
    }
	
    /// <summary>
    /// Finds the row whose first column equals row, then parses the cell under column with the
    /// invariant culture, so "0.5" reads as one half on any device locale. def is returned when no
    /// row matches.
    /// </summary>
    public static float GetValueTable(string sheet, string column, string row, float def)
    {
        foreach (SingleSheet item in Sheets)
        {
            if( item.name == sheet )
            {
                int c_num = item.Keys.IndexOf(column);
                for(int r_num = 0; r_num <  item.numrows; r_num++)
                {
                    Debug.Log("Search " + item.Sheet[ r_num, 0] );
                    if( item.Sheet[ r_num, 0] == row)
                    {
                        return float.Parse(item.Sheet[ r_num, c_num], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }
        Debug.LogWarning("ERROR find failed! GetValueTable() " + sheet + " " + column + " " + row);
        return def;
    }
	
    /// <summary>
    /// level is a zero-based data row index, so level 0 reads the first line after the header. An
    /// unknown key returns def.
    /// </summary>
    public static float GetValue(string sheet, string key, int level, float def)
    {
        foreach (SingleSheet item in Sheets)
        {
            if( item.name == sheet )
            {	
                int c_num = item.Keys.IndexOf(key);
                if( c_num < 0)
                {
                    Debug.Log("Cant Find " + key + " " + level);
                    return def;
                }
                return float.Parse(item.Sheet[ level, c_num], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
	 Debug.LogWarning("ERROR find failed! GetValue() " + sheet + " key: " + key + " level: " + level);
	 return def;
    }
	
    public static string GetValueString(string sheet, string key, int level, string def)
    {
        foreach (SingleSheet item in Sheets)
        {
            if( item.name == sheet )
            {	
                int c_num = item.Keys.IndexOf(key);
                if( c_num < 0)
                {
                    Debug.Log("Cant Find " + key + " " + level);
                    return def;
                }
                // Returns the raw cell text, trimmed by TSV.Load but not parsed.
                return item.Sheet[ level, c_num];
            }
        }
	 Debug.LogWarning("ERROR find failed! GetValue() " + sheet + " " + key);
	 return def;
    }

    /// <summary>
    /// Counts data rows, excluding the header, or returns -1 when no sheet has that name.
    /// </summary>
    public static int GetLength(string sheet)
    {
        foreach (SingleSheet item in Sheets)
        {
            if( item.name == sheet )
            {	
                return(item.Sheet.GetLength(0));
            }
        }
        return(-1);
    }
}
