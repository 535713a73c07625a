/*
 * A graph vertex identified by Index, holding every Link that touches it, whichever end it sits
 * at.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Node
{
    public int Index;

    public List<Link> Links;

    public Node (int index)
    {
        Links = new List<Link>();

        Index = index;
    }

    public void Add(Link link)
    {
        Links.Add(link);
    }
}
