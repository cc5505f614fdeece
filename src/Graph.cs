/*
 * Adjacency structure built from serialized definitions, mapping each node id to a Node that holds
 * the ids it links to. Links are stored exactly as listed, so a pair is two-way only if both
 * definitions name each other. connected and connectedNodes throw ArgumentException when the first
 * id is not in the graph.
 */
using System;
using System.Collections.Generic;


public class Graph
{
    private Dictionary<int, Node> _nodes;



    public Graph(List<NodeDefinition> nodeDefinitions)
    {
        _nodes = new Dictionary<int, Node>();
        createFromDefinitions(nodeDefinitions);
    }
    public Dictionary<int, Node> Nodes { get => _nodes; set { } }

    private void createFromDefinitions(List<NodeDefinition> nodeDefinitions)
    {
        foreach (var nodeDef in nodeDefinitions) 
        { 
            Node node = new Node(nodeDef.Id);
            foreach (var connectedNode in nodeDef.Connecions)
            {
                node.addNode(connectedNode);
            }
            // A repeated definition id makes Add throw.
            _nodes.Add(node.Id, node);
        }
    }

    public bool removeNode(Node node)
    {
        return _nodes.Remove(node.Id);

    }

    public bool removeNode(int id)
    {
        return _nodes.Remove(id);
    }

    public bool connected(int nodeId1, int nodeId2)
    {
        Node node;
        bool found = _nodes.TryGetValue(nodeId1, out node);
        if (found)
        {
            return node.ConnectedNodes.Contains(nodeId2);
        } else
        {
            throw new ArgumentException($"Node with id {nodeId1} not presented in graph");
        }
    }

    public HashSet<int> connectedNodes(int nodeId)
    {
        Node node;
        bool found = _nodes.TryGetValue(nodeId, out node);
        if (found)
        {
            // Returns the node's own set, so a caller that changes it changes the graph.
            return node.ConnectedNodes;
        } else
        {
            throw new ArgumentException($"Node with id {nodeId} not presented in graph");
        }
    }
}
