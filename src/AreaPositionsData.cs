/*
 * JSON wrapper so JsonUtility can read and write a list of cells.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class AreaPositionsData
{
	public List<IntVector2> Positions; 
}
