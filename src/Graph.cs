using System.Collections.Generic;
using UnityEngine;
using WeightedGraph;
using System;


/// <summary>
/// Undirected weighted graph that grows branches from the start node one link per pass.
/// </summary>
public class Graph
{
    private enum result
    {
        emptyBranch,
        completedBranch,
        uncompletedBranch
    }

    public Node[] Nodes;

    List<Path> uncompletedBranches;
    List<Path> successfulBranches;
    List<Path> insertBranches;
    List<Path> EmptyBranches;

    private Node startNode;
    private Node endNode;

    /// <summary>
    /// Each links row is {from, to, weight} and must box exactly int, int, float, or the unboxing
    /// casts throw.
    /// </summary>
    public Graph (int nodesCount, object[,] links)
    {
        uncompletedBranches = new List<Path>();
        successfulBranches = new List<Path>();
        insertBranches = new List<Path>();
        EmptyBranches = new List<Path>();
 
        Nodes = new Node[nodesCount];


        for (int i = 0; i < nodesCount; i++)
        {
            Nodes[i] = new Node(i);
        }


        for (int i = 0; i < links.GetLength(0); i++)
        {
            addLink((int)links[i,0], (int)links[i, 1], (float)links[i, 2]);
        }
    }

    private void addLink(int fromIndex, int toIndex, float weight)      //метод для создания обьекта лнк
    {
        // An out-of-range link is logged and skipped, so construction continues without it.
        if ((fromIndex < 0 || toIndex < 0 || fromIndex >= Nodes.Length || toIndex >= Nodes.Length)) //проверка ил. аргументов
        {
            Debug.LogException(new Exception("Out of range exception"));
            return;
        }

        Node fromNode = null;
        Node toNode = null;

        bool fromNodeFinded = false;
        bool toNodeFinded = false;

        // Node indexes equal their array positions, so this scan finds the same nodes that direct
        // indexing would.
        for (int i = 0; i < Nodes.Length; i++)
        {
            if (!fromNodeFinded && Nodes[i].Index == fromIndex) //ищем ноду с индексом фром
            {
                fromNode = Nodes[i];
                fromNodeFinded = true;
            }
            if (!toNodeFinded && Nodes[i].Index == toIndex) //ищем ноду с индексом ту
            {
                toNode = Nodes[i];
                toNodeFinded = true;
            }
        }

        Link link = new Link(fromNode, toNode, weight); //создаем линк для этих двух нодов

        // The same link is stored on both ends, which makes the graph undirected.
        fromNode.Add(link);     //добачяем линк в ноду фром
        toNode.Add(link);       //добавляем линк в ноду ту
    }

    public Path GetShortestPath(int startIndex, int endIndex)        // метод для получение короткого пути
    {
        // Branches of an earlier call are dropped, so each call starts anew.
        uncompletedBranches.Clear();
        successfulBranches.Clear();
        this.startNode = Nodes[startIndex];   //далее задаем переменные стартовой и конечной нод по входным аргументам
        this.endNode = Nodes[endIndex];

        Path path = new Path(startNode);      //создаем первый путь как экземпляр класса
        uncompletedBranches.Add(path);        //добвляем его в список путей

        int debugLastCounter = 0;
        int debugCounter = 0;

        while (uncompletedBranches.Count > 0) // сердцевина метода
        {  
            debugLastCounter++;
            debugCounter = 0;
            Debug.Log("debugCounter is " + debugLastCounter);

            for (int i = 0; i < uncompletedBranches.Count; i++)
            {
                debugCounter++;
                Path lastPath = uncompletedBranches[i];
                IteratePath(ref lastPath);
                 
                // A pass handles at most 11 branches.
                if(debugCounter > 10)
                {
                    break;
                }
            }

            Debug.Log("uncompletedBranches.Count is " + uncompletedBranches.Count);
            // New branches join after the loop so the list is not changed while it is being
            // indexed.
            uncompletedBranches.AddRange(insertBranches);
            insertBranches.Clear();

            Debug.Log("uncompletedBranches.Count is " + uncompletedBranches.Count);
            EmptyBranches.ForEach(p => uncompletedBranches.Remove(p));
            EmptyBranches.Clear();

            Debug.Log("uncompletedBranches.Count is " + uncompletedBranches.Count);
            successfulBranches.ForEach(p => uncompletedBranches.Remove(p));

            Debug.Log("uncompletedBranches.Count is " + uncompletedBranches.Count);
            // Stops after 11 passes, so longer routes may never be found.
            if (debugLastCounter > 10) { break; }
        }

        // No branch reached the end node: there is no path.
        if (successfulBranches.Count == 0)
        {
            return null;
        }
        float minWeight = successfulBranches[0].Weight;
        foreach (Path successfulPath in successfulBranches)
        {
            if(successfulPath.Weight < minWeight)
            {
                minWeight = successfulPath.Weight;
            }
        }

        // Of branches with equal weight, the first found is returned.
        return successfulBranches.Find(p => (p.Weight == minWeight));
    }

    private void IteratePath(ref Path path)    //метод для прохода по одному пути
    {
        Node currentNode = path.CurrentNode;       //сначала получаем ноду из последнего пути
        Debug.Log(currentNode.Index);

        Node nextNode;
        Path currentPath = null;
        Path arrivedPath = new Path(path);

        // A node with one link is a dead end or the start; the branch moves on only if that link
        // is untraced.
        if (currentNode.Links.Count == 1)   //если кол-во линков в ноде = 1 то переходим дальше
        {
            currentPath = path;

            if (!(path.TracedLinks.Contains(currentNode.Links[0])))
            {
                Debug.Log("!path.TracedLinks.Contains(currentNode.Links[0])");
                nextNode = currentNode.Links[0].GetNeighbourNodeOf(currentNode);    //задаем следующую ноду
                Debug.Log("nextNode is " + nextNode.Index);

                path.AddNode(nextNode);                      //добвляем в путь следующую ноду

                if (currentPath.CurrentNode == endNode)
                {
                    Debug.Log("Brunch Succed");
                    successfulBranches.Add(currentPath);
                }

                path.TracedLinks.Add(currentNode.Links[0]);            //добавялем линк в лист уже пройденных линков
            }
            else
            {
                Debug.Log("EmptyBranches.Add(path)");
                EmptyBranches.Add(path);
            }

            return;
        }

        for (int i = 0; i < currentNode.Links.Count; i++)   //цикл прохода по линкам в ноде
        {

            if (!(path.TracedLinks.Contains(currentNode.Links[i])))
            {

                Debug.Log("currentNode.Links.Count is " + currentNode.Links.Count);
                Debug.Log("currentNode is " + currentNode.Index);

                nextNode = currentNode.Links[i].GetNeighbourNodeOf(currentNode);    //задаем следующую ноду
                Debug.Log("nextNode is " + nextNode.Index);
                // The first untraced link extends this branch in place and every other link forks
                // a copy of the branch as it arrived, so N untraced links give N-1 new branches.
                if (currentPath == null)                             //если линк первый непройденный в листе
                {
                    currentPath = path;                  //то мы добавляем следующую ноду в наш текущий путь
                    currentPath.AddNode(nextNode);

                    if (currentPath.CurrentNode == endNode)
                    {
                        Debug.Log("Brunch Succed");
                        successfulBranches.Add(currentPath);
                    }
                }
                else
                {
                    currentPath = new Path(arrivedPath);          //иначе мы создаем дубликат старого пути
                    currentPath.AddNode(nextNode);          //добвляем в путь следующую ноду

                    setPathState(currentPath);         //выюираем статус пути
                }

                currentPath.TracedLinks.Add(currentNode.Links[i]);            //добавялем линк в лист уже пройденных линков
            }
        }

        // With every link traced the branch is a dead end and retires.
        if (currentPath == null)
        {
            Debug.Log("EmptyBranches.Add(path)");
            EmptyBranches.Add(path);
        }
    }

    private void setPathState(Path currentPath)      //метод для выбора статуса пути
    {
        if (currentPath.CurrentNode == endNode) //если текущая нода путн равна конечной то помечаем это д успешных
        {
            Debug.Log("Brunch Succed");
            successfulBranches.Add(currentPath);       //помечаем как успешный
        }
        else
        {
            Debug.Log("insert the Branche");
            insertBranches.Add(currentPath);       //добавляем в новые ветки
        }           //иначе продолжаем итерацию

    }

}
