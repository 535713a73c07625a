/*
 * Editor tool that flood-fills free grid cells from a start point and saves them as an area's
 * position file. StartCheck resets the list and counter and places one DebugBlock. One frame
 * later, each block records its cell if nothing overlaps it and spawns blocks on its four
 * neighbours. SaveData writes the cells as JSON, advances AreaIndex and calls Clear, which
 * destroys every spawned block.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AreaRegionSaver : Singleton.Singleton<AreaRegionSaver>
{
	[Multiline(10)]
    [SerializeField]
    private string descrption;
    
    public bool IsEnabled;

    /// <summary>
    /// This is null until StartCheck runs, so AddPosition, ContainsPos and Clear need StartCheck
    /// first.
    /// </summary>
    private List<IntVector2> positions;
    public GameObject Container;

    [SerializeField]
    private int AreaIndex;

    public int maxIterationsCount;
    public int currentIteration;

    public GameObject DebugBlock;

    public void StartCheck(Vector3 startPos)
    {
        if (!IsEnabled)
        {
            return;
        }
        positions = new List<IntVector2>();
        currentIteration = 0;
        // World x and z become a grid cell; the cast truncates toward zero, so x 3.7 becomes 3.
        var pos = new IntVector2((int)startPos.x, (int)startPos.z);
        var block = Instantiate(Instance.DebugBlock, Vector3.zero, Quaternion.identity, Container.transform);
        block.GetComponent<DebugBlock>().Initialize(pos);
    }

    public void AddPosition(IntVector2 pos)
    {
        positions.Add(pos);
    }

    public bool ContainsPos(IntVector2 pos)
    {
        return positions.Contains(pos);
    }

    [Kilosoft.Tools.EditorButton("Save Data")]
    public void SaveData()
    {
        var data = new AreaPositionsData();
        data.Positions = positions;
        var json = JsonUtility.ToJson(data);
        string path = "Assets/Resources/PermanentData/Cities/" + World.CurrentCity.Name + "/";
        Directory.CreateDirectory(path);
        // City ID 1 with AreaIndex 2 gives Area12.txt, the name that AreaModel.Positions loads.
        File.WriteAllText(path + "Area" + World.CurrentCity.ID + AreaIndex + ".txt", json);
        AreaIndex++;
        Clear();
    }

    public void Clear()
    {
        positions.Clear();
        for (int i = Container.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(Container.transform.GetChild(i).gameObject);
        }
    }
}

public class DebugBlock : MonoBehaviour
{
    private IntVector2 pos;

    [SerializeField]
    private BoxCollider _collider;

    public void Initialize(IntVector2 pos)
    {
        StartCoroutine(init(pos));
    }

    private void spawn()
    {
        // Only the four side neighbours are probed, so cells joined only diagonally are not
        // reached.
        instantiate(new IntVector2(pos.x + 1, pos.y));
        instantiate(new IntVector2(pos.x - 1, pos.y));
        instantiate(new IntVector2(pos.x, pos.y + 1));
        instantiate(new IntVector2(pos.x, pos.y - 1));
    }

    private void instantiate(IntVector2 pos)
    {
        var block = Instantiate(AreaRegionSaver.Instance.DebugBlock, Vector3.zero, Quaternion.identity, AreaRegionSaver.Instance.Container.transform);
        block.GetComponent<DebugBlock>().Initialize(pos);
    }

    /// <summary>
    /// currentIteration counts every probe of the fill, from 0 at StartCheck. Once it reaches
    /// maxIterationsCount, probes stop without spreading.
    /// </summary>
    private System.Collections.IEnumerator init(IntVector2 pos)
    {
        yield return null;
        AreaRegionSaver.Instance.currentIteration++;
        if (AreaRegionSaver.Instance.currentIteration >= AreaRegionSaver.Instance.maxIterationsCount)
        {
            yield break;
        }
        if (AreaRegionSaver.Instance.ContainsPos(pos))
        {
            yield break;
        }

        this.pos = pos;
        transform.position = new Vector3(pos.x, 1.5f, pos.y);
        // Half extents of 0.45 give a 0.9-wide box inside the one-unit cell, so a collider that
        // only touches the cell's edge doesn't count.
        if (!Physics.CheckBox(transform.position, new Vector3(0.45f, 0.45f, 0.45f)))
        {
            _collider.enabled = true;
            // The cell is recorded before spawning so that ContainsPos turns away neighbours that
            // probe back into it.
            AreaRegionSaver.Instance.AddPosition(pos);
            spawn();
        }
    }

}
