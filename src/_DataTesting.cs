/*
 * Keyboard test harness for JSON save data. Start sets the file path. Update loads, saves or
 * builds a sample tree of data, nestedData and subNestedData objects, depending on the key
 * pressed.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class _DataTesting : MonoBehaviour 
{
    private string rootPath;
    private string playerData;

    private data data;


    private static string GetRootPath () 
    {
        if (Application.isEditor) 
        {
            return "Assets/Data/";
        }

        if (Application.isMobilePlatform) 
        {
            return Application.persistentDataPath + "/";
        }
        // On other platforms the root is null, and concatenation then leaves the relative path
        // data.txt.
        return null;
    }

	void Start () 
    {
        rootPath = GetRootPath();
        playerData = rootPath + "data.txt";
	}
	
	/// <summary>
	/// L loads from the file once one is saved, S saves to it, and C builds a sample in memory only.
	/// </summary>
	void Update () 
    {
	    if (Input.GetKeyDown("l") && File.Exists(playerData))
        {
            this.data = JsonUtility.FromJson<data>(File.ReadAllText(playerData));
        }

        if (Input.GetKeyDown("s"))
        {
            // Saves whatever data currently holds, whether it was loaded or built as a sample.
            string json = JsonUtility.ToJson(this.data);
            File.WriteAllText(playerData, json);
        }
        

        if (Input.GetKeyDown("c"))
        {
            createNewDataSample();
        }
	}

    private void createNewDataSample()
    {
        List<subNestedData> subItems1 = new List<subNestedData>();
        subItems1.Add(new subNestedData(3, TimeState.Proceccing));
        subItems1.Add(new subNestedData(6, TimeState.Unlocked));
        nestedData nd1 = new nestedData(12, subItems1);
        // Both entries share one subItems list in memory, but JsonUtility writes it out twice, so
        // loading gives two separate lists.
        nestedData nd2 = new nestedData(23, subItems1);

        List<nestedData> nestedData = new List<nestedData>();
        nestedData.Add(nd1);
        nestedData.Add(nd2);

        this.data = new data(133, 233, nestedData, Vector3.one);
    }

}



[System.Serializable]
public class data
{
    public Vector3 pos;
    public int soft;
	public int hard;
    public List<nestedData> nestedDataList;

    public data(int soft, int hard, List<nestedData> nestedDataList, Vector3 pos)
    {
        this.soft = soft;
        this.hard = hard;
        this.nestedDataList = nestedDataList;
        this.pos = pos;
    }
    public data(){}
}

[System.Serializable]
public class nestedData
{
    public int count;
    public List<subNestedData> subItems;
    public nestedData(int count, List<subNestedData> items)
    {
        this.count = count;
        subItems = items;
    }

}
[System.Serializable]
public class subNestedData
{
    /// <summary>
    /// This field is private but serialized because of SerializeField, so state survives a save and
    /// load.
    /// </summary>
    [SerializeField]
    private TimeState state;
    public int count;
    public subNestedData(int count, TimeState state)
    {
        this.count = count;
        this.state = state;
    }
}
