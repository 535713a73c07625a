/*
 * Models one grid cell of road. Each Road registers itself in BuildController.Roads, chooses a
 * prefab from which of its four orthogonal neighbours exist, and spawns decorations and a traffic
 * waypoint. Construction only places the cell in the grid. Draw must then run to cache the
 * neighbours, pick the type and instantiate objects, and Erase and Delete undo that. Straight
 * pieces carry no waypoint, so WayPoint links walk across them to the next turn, junction or end.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Road
{
	#region Fields
	public Block ParentBlock;
	public Block PrevParentBlock;
	public int x, z;

	Vector3 pos;
	Vector3 rot;
	public GameObject roadGO;
	GameObject treeGO;

	public types type;

	/// <summary>
	/// False when this cell or the road it replaced lies within one cell of its parent block's
	/// position.
	/// </summary>
	public bool flag;

	public Road previousRoad;
	Road ForwardRoad;
	Road BackRoad;
	Road LeftRoad;
	Road RightRoad;
	Road Diagonalright;

	public WayPoint Waypoint;

	public enum types
	{
		Road_Hor,
		Road_Hor_V1,
		Road_Hor_V2,
		Road_Vert,
		Road_Vert_V1,
		Road_Vert_V2,
		Road_turn_1,
		Road_turn_2,
		Road_turn_3,
		Road_turn_4, 
		Road_T_Up, 
		Road_T_D,
		Road_T_R, 
		Road_T_L, 
		Road_X,
		Road_end_L,
		Road_end_R,
		Road_end_D, 
		Road_end_Up,
		Empty
	}
	#endregion

	public Road(int x, int z, Block parentBlock, bool hasDrawDebugCube = false)
	{
		ParentBlock = parentBlock;
		this.x = x;
		this.z = z;

		pos = new Vector3(x, 1.01f, z);
		rot = new Vector3(0, 0, 0);
		// Keeps the cell's previous occupant, which getResultFlag reads just below.
		previousRoad = BuildController.Roads[x, z];
		BuildController.Roads[x, z] = this;

		flag = getCurrentFlag();
		flag = getResultFlag(previousRoad, this);
	}

	/// <summary>
	/// Besides reference equality, a non-null Road with flag false compares equal to null. Code
	/// testing road == null therefore also treats such roads as absent.
	/// </summary>
	public static bool operator==(Road m1, Road m2)
	{
		if (ReferenceEquals (m1, m2))
			return true;
		if ((object)m1 == null)
			return false;

		if ((object)m2 == null && !m1.flag)
			return true;
		return m1.Equals (m2);
	}

	public static bool operator!=(Road m1, Road m2)
	{
		return !(m1 == m2);
	}

	#region Building

	/// <summary>
	/// Reads x±1 and z±1, so the cell must not sit on the grid's edge. Neighbours are cached only
	/// here, and a road drawn before its neighbours existed keeps the older shape until it is drawn
	/// again.
	/// </summary>
	public void Draw()
	{
		ForwardRoad = BuildController.Roads[x, z + 1];
		BackRoad = BuildController.Roads[x, z - 1];
		LeftRoad = BuildController.Roads[x - 1, z];
		RightRoad = BuildController.Roads[x + 1, z];
		Diagonalright = BuildController.Roads[x + 1, z + 1];

		type = getRoadType();
		string path = Materializer.GetRootPath() + "Road/" + type;
		roadGO = Util.instantiate(path, pos, rot);
		drawTree();
		createWayPoint();
	}

	public void Erase()
	{
		// Square() uses the neighbours cached by the last Draw, which matches when the tree was
		// created.
		if (roadGO != null)
			roadGO.GetComponent<PoolObject>().Push();
		if (Square())
			treeGO.GetComponent<PoolObject>().Push();
		if (Waypoint != null)
			Waypoint.Remove();
	}

	public void Delete()
	{
		Erase();
		// Clears the grid slot rather than restoring previousRoad.
		BuildController.Roads[x, z] = null;
	}

	void createWayPoint()
	{
		// Straight pieces get no waypoint. Only turns, T-junctions, crossings and dead ends become
		// nodes of the traffic graph.
		if (type == types.Empty || type == types.Road_Hor || type == types.Road_Hor_V1 || type == types.Road_Hor_V2 ||
		    type == types.Road_Vert || type == types.Road_Vert_V1 || type == types.Road_Vert_V2)
			return;
		Waypoint = new WayPoint(x, 1, z, this);
	}

	/// <summary>
	/// Returns up to four adjacent roads from the last Draw, in forward, back, left, right order.
	/// </summary>
	public List<Road> GetRoadNeighbs()
	{
		List<Road> result = new List<Road> ();
		if (ForwardRoad != null)
			result.Add(ForwardRoad);
		if (BackRoad != null)
			result.Add(BackRoad);
		if (LeftRoad != null)
			result.Add(LeftRoad);
		if (RightRoad != null)
			result.Add(RightRoad);
		return result;
	}
	#endregion

	#region Extra

	void drawTree()
	{
		// A tree fills the gap enclosed when the right, forward and diagonal cells are all roads.
		// It is centred at (x+0.5, z+0.5).
		if (Square())
		{
			string path = Materializer.GetRootPath() + "Road/Decore/Small_Tree";
			treeGO = Util.instantiate (path, new Vector3 (x + 0.5f, 0.4f, z + 0.5f), new Vector3 (0, Rand.NextBySeed (x * z, 10), 0));
			// The random integer is divided by ten, so 9 gives a uniform scale of 0.9.
			float s = Rand.NextBySeed (x * z, 8, 12) / 10.0f;
			treeGO.transform.localScale = new Vector3 (s, s, s);
			treeGO.AddComponent<PoolObject>();
		}
	}

	bool getCurrentFlag()
	{
		// Example: with the parent block at (5,5), cells from (4,4) to (6,6) return false and
		// (7,5) returns true.
		if (Math.Abs(ParentBlock.X - x) <= 1 && Math.Abs(ParentBlock.Z - z) <= 1)
			return false;
		return true;
	}

	bool getResultFlag(Road elder, Road current)
	{
		// The result is true only if the new road and any road it replaced are both flagged.
		if ((object)elder != null)
			if (!elder.flag || !current.flag)
				return false;
		return current.flag;
	}

	#endregion

	/// <summary>
	/// Forward is z+1, back z−1, left x−1, right x+1. For example, only left and back present gives
	/// Road_turn_1, and only right present gives Road_end_L. With no neighbours the result is
	/// Empty.
	/// </summary>
	types getRoadType()
	{
		if (Road_Hor())
		{
			// Weighted choice of a straight variant, seeded with x * z. An index outside 0–2
			// throws.
			int type = Rand.GetIndexByWeight(new int[]{75, 25, 15}, x * z);
			switch(type)
			{
			case 0:
					return types.Road_Hor;
				case 1:
					return types.Road_Hor_V1;
				case 2:
					return types.Road_Hor_V2;
				default:
					throw new Exception("Unknwon Road type detected");
			}
		}
		else if (Road_Vert())
		{
			int type = Rand.GetIndexByWeight(new int[]{75, 75, 15}, x * z);
			switch(type)
			{
				case 0:
					return types.Road_Vert;
				case 1:
					return types.Road_Vert_V1;
				case 2:
					return types.Road_Vert_V2;
				default:
					throw new Exception("Unknwon Road type detected");
			}
		}
		else if (Road_turn_1())
			return types.Road_turn_1;
		else if (Road_turn_2()) 
			return types.Road_turn_2;
		else if (Road_turn_3()) 
			return types.Road_turn_3;
		else if (Road_turn_4()) 
			return types.Road_turn_4;
		else if (Road_T_Up()) 
			return types.Road_T_Up;
		else if (Road_T_D()) 
			return types.Road_T_D;
		else if (Road_T_R()) 
			return types.Road_T_R;
		else if (Road_T_L()) 
			return types.Road_T_L;
		else if (Road_X()) 
			return types.Road_X;
		else if (Road_end_L()) 
			return types.Road_end_L;
		else if (Road_end_R()) 
			return types.Road_end_R;
		else if (Road_end_Up()) 
			return types.Road_end_Up;
		else if (Road_end_D()) 
			return types.Road_end_D;
		else return types.Empty;
	}

	bool Road_Hor() 
	{ 
		if (LeftRoad != null && RightRoad != null && ForwardRoad == null && BackRoad == null) 
			return true; 
		return false; 
	} 
	bool Road_Vert() 
	{ 
		if (LeftRoad == null && RightRoad == null && ForwardRoad != null && BackRoad != null) 
			return true; 
		return false; 
	}     
	bool Road_turn_1() 
	{ 
		if (LeftRoad != null && RightRoad == null && ForwardRoad == null && BackRoad != null) 
			return true; 
		return false; 
	}     
	bool Road_turn_2() 
	{ 
		if (LeftRoad == null && RightRoad != null && ForwardRoad == null && BackRoad != null) 
			return true; 
		return false; 
	}     
	bool Road_turn_3() 
	{ 
		if (LeftRoad == null && RightRoad != null && ForwardRoad != null && BackRoad == null) 
			return true; 
		return false; 
	}     
	bool Road_turn_4() 
	{ 
		if (LeftRoad != null && RightRoad == null && ForwardRoad != null && BackRoad == null) 
			return true; 
		return false; 
	}     
	bool Road_T_Up() 
	{ 
		if (LeftRoad != null && RightRoad != null && ForwardRoad != null && BackRoad == null) 
			return true; 
		return false; 
	}     
	bool Road_T_D() 
	{ 
		if (LeftRoad != null && RightRoad != null && ForwardRoad == null && BackRoad != null) 
			return true; 
		return false; 
	}    
	bool Road_T_R() 
	{ 
		if (LeftRoad == null && RightRoad != null && ForwardRoad != null && BackRoad != null) 
			return true; 
		return false; 
	}     
	bool Road_T_L() 
	{ 
		if (LeftRoad != null && RightRoad == null && ForwardRoad != null && BackRoad != null) 
			return true; 
		return false; 
	}     
	bool Road_X() 
	{ 
		if (LeftRoad != null && RightRoad != null && ForwardRoad != null && BackRoad != null) 
			return true; 
		return false; 
	}     
	bool Road_end_L() 
	{ 
		if (LeftRoad == null && RightRoad != null && ForwardRoad == null && BackRoad == null) 
			return true; 
		return false; 
	} 
	bool Road_end_R() 
	{ 
		if (LeftRoad != null && RightRoad == null && ForwardRoad == null && BackRoad == null) 
			return true; 
		return false; 
	}     
	bool Road_end_D() 
	{ 
		if (LeftRoad == null && RightRoad == null && ForwardRoad != null && BackRoad == null) 
			return true; 
		return false; 
	} 
	bool Road_end_Up() 
	{ 
		if (LeftRoad == null && RightRoad == null && ForwardRoad == null && BackRoad != null) 
			return true; 
		return false; 
	}     



	bool Square() 
	{ 
		if (Diagonalright != null && RightRoad != null && ForwardRoad != null) 
			return true; 
		return false; 
	}     
}
