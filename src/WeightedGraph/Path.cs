using System.Collections.Generic;
using UnityEngine;
using System;

namespace WeightedGraph
{
    /// <summary>
    /// Ordered node sequence from the start, together with the links it has already used.
    /// </summary>
    public class Path
    {
        public LinkedList<Node> Nodes;

        public Node StartNode;
        public Node EndNode;

        public List<Link> TracedLinks;

        /// <summary>
        /// Recomputed on each read as the sum of the links between consecutive nodes; for example
        /// links of 2 and 3 give 5.
        /// </summary>
        public float Weight
        {
            get
            {
                float weight = 0;
                foreach(Node node in Nodes)    //перебираем все ноды 
                {
                    if(GetFrontLinkBy(node) != null)    //берем пока->спереди нода  ->не последняя
                    {
                        weight += GetFrontLinkBy(node).Weight;      //и сумирууем их веса
                    }
                    
                }
                return weight;
            }
        }

        public Link GetFrontLinkBy(Node node)
        {
            // Find returns the first occurrence, so a node that appears twice in a path always
            // resolves to its first position.
            if(Nodes.Find(node) == Nodes.Last)
            {
                return null;
            }

            Node nextNode = Nodes.Find(node).Next.Value;
            int nextNodeIndex = nextNode.Index;

            // Matches by index and takes the first link touching the next node, so with parallel
            // links between two nodes the first one's weight counts.
            for(int i = 0; i < node.Links.Count; i++)
            {
                if (node.Links[i].From.Index == nextNodeIndex)    
                {
                    return node.Links[i];
                }

                if((node.Links[i].To.Index == nextNodeIndex))
                {
                    return node.Links[i];
                }
            }

            throw new Exception("Link not found Exception for this node " + node.Index);

            
        }


        public Node CurrentNode
        {
            get
            {
                return Nodes.Last.Value;
            }
        }

        public Path (Node startNode)
        {
            StartNode = startNode;
            Nodes = new LinkedList<Node>();           //создается двусвязных список
            TracedLinks = new List<Link>();           //создется лист пройденных путей

            Nodes.AddFirst(startNode);              //первый элемент листа обязательно долен быт стартовая нода
        }

        public void AddNode(Node node)              //метод для добавления ноды в путь
        {
            Nodes.AddLast(node);
        }

        public bool Contains(Node node)
        {
            if (this.Nodes.Contains(node))
            {
                return true;                        //с логической точки зрения не нужен но иначе со стороны меня не поймут 
            }
            return false;
        }

        /// <summary>
        /// Copies the node and traced-link lists so a forked branch can grow without changing its
        /// source; EndNode is not copied.
        /// </summary>
        public Path(Path original)                  //конструктор для дубликата пути 
        {
            Nodes = new LinkedList<Node>(original.Nodes);       
            
            StartNode = Nodes.First.Value;     //задаем стартовую точку из имеющегося листа

            TracedLinks = new List<Link>(original.TracedLinks);
        }
        


    }
}
