using UnityEngine;

public class Link
{
    public Node From;
    public Node To;
    public float Weight;

    public Link(Node from,Node to,float weight)
    {
        From = from;
        To = to;
        Weight = weight;
    }

    /// <summary>
    /// Any node other than From, including one not on the link, gets From back.
    /// </summary>
    public Node GetNeighbourNodeOf(Node pickedNode)   //метод для получения ноды напротив от той, с которой мы пришли
    {
        if (pickedNode == From)     //если выбранная нода равна фром
        {
            return To;   //то возвращем ту        
        }
        else
        {
            return From;   //иначе возварщаем фром
        }
    }
}
