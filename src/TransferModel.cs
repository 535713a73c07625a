/*
 * Builds a nine-node graph from an edge table and logs the node indices on the shortest path from
 * 0 to 7. By the table's lengths that route is 0, 1, 2, 5, 6, 7, with a total of 122.
 */
using System;
using UnityEngine;

public class TransferModel : MonoBehaviour {
    void Start()
    {
        object[,] nodeEdges =
        {
            //{Index, Neighbour index, Way lengh}

            {0,1,25f}, //0
            {1,2,27f}, //1
            {2,3,25f}, //2
            {3,4,26f}, //3
            {4,5,27f}, //4
            {2,5,28f}, //5
            {5,6,30f}, //6
            {6,7,12f}, //7
            {7,8,11f}, //8
            {6,8,12f}, //9
        };

        Graph graph = new Graph(9, nodeEdges);
        WeightedGraph.Path p = graph.GetShortestPath(0, 7);
        foreach(Node node in p.Nodes)
        {
            Debug.Log(node.Index);
        }
    }
}
