using System.Collections.Generic;
using UnityEngine;

// The idle objects of one Resources path, waiting to be handed out again.
public class ObjectPool
{
    public Stack<GameObject> Objects = new Stack<GameObject>();
}
