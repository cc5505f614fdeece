/*
 * One graph vertex: an id plus a set of neighbour ids. The HashSet keeps a single copy of an id
 * added twice, and addNode returns false for that duplicate. The property setters discard assigned
 * values.
 */
using System.Collections.Generic;

[System.Serializable]
public class Node
{
    private HashSet<int> _connectedNodes;
    private int _id;
    
    public Node(int id)
    {
        _id = id;
        _connectedNodes = new HashSet<int>();
    }

    public int Id { get => _id; set { } }
    public HashSet<int> ConnectedNodes { get => _connectedNodes; set { } }

    public bool addNode(int nodeId)
    {
        return _connectedNodes.Add(nodeId);
    }

    public bool addNode(Node node)
    {
        return _connectedNodes.Add(node.Id);
    }

    public void addNodes(ICollection<int> nodeIds)
    {
        _connectedNodes.UnionWith(nodeIds);
    }

    public void addNodes(ICollection<Node> nodes)
    {
        foreach (var node in nodes)
        {
            _connectedNodes.Add(node.Id);
        }
    }

    public void clearConnectedNodes()
    {
        _connectedNodes.Clear();
    }
}
