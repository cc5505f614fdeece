/*
 * Builds the Graph from the inspector list, pairs it with the child NodeComponents by id, and
 * draws one line per stored pair. A click from a NodeComponent goes through NodeClicked, which
 * forwards it to the parent LayerComponent only while the game is STARTED and the node links to
 * the active one. GameManager calls NodeSelected after the player arrives. NodeSelected greys
 * every edge, stops every node's animation, refreshes visit marks, and lights the links of the new
 * active node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GraphComponent : MonoBehaviour
{
    [SerializeField]
    List<NodeDefinition> NodeDefinitions;
    [SerializeField]
    GameObject _edgePrefab;
    [SerializeField]
    GameObject _edgeContainer;
    [SerializeField]
    Color _edgeEnabledColor;
    [SerializeField]
    Color _edgeDisabledColor;

    Graph _graph;
    Dictionary<int, NodeComponent> _nodes;
    Dictionary<Edge, EdgeComponent> _edges;
    [SerializeField]
    GameManager _gm;
    LayerComponent _layer;

    /// <summary>
    /// Starts at 0 and is set by NodeSelected; NodeClicked tests adjacency from this node.
    /// </summary>
    int _activeNodeId;

    public Graph Graph { get => _graph; }
    public Dictionary<int, NodeComponent> Nodes { get => _nodes; set => _nodes = value; }

    void Awake()
    {
        _graph = new Graph(NodeDefinitions);
        _layer = GetComponentInParent<LayerComponent>();

        NodeComponent[] comps = GetComponentsInChildren<NodeComponent>();
        Nodes = new Dictionary<int, NodeComponent>();
        foreach (var compNode in comps)
        {
            // Two children with the same Id make Add throw.
            Nodes.Add(compNode.Id, compNode);
        }
        CreateEdges();

        Debug.Log("Graph created"+Nodes.Count);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void CreateEdges()
    {
        _edges = new Dictionary<Edge, EdgeComponent>();
        foreach (NodeComponent node in Nodes.Values)
        {
            int nodeId = node.Id;
            // create edges
            Node actualNode = _graph.Nodes[nodeId];
            foreach (var connectedNodeId in actualNode.ConnectedNodes)
            {

                // Skips a pair only when an equal Edge key is already stored; whether Edge(a,b)
                // equals Edge(b,a) depends on Edge's own equality.
                if(!_edges.ContainsKey(new Edge(nodeId, connectedNodeId)))
                {
                    _edges.Add(new Edge(nodeId, connectedNodeId),
                    CreateAndSetUpEdge(node.gameObject.transform.position, GetPositionOfNode(connectedNodeId)));
                }
            }
        }
    }

    EdgeComponent CreateAndSetUpEdge(Vector3 start, Vector3 end)
    {
        GameObject edge;
        edge = Instantiate(_edgePrefab, _edgeContainer.transform);
        LineRenderer lineRenderer = edge.GetComponent<LineRenderer>();
        // World-space points keep the line where the nodes are, whatever transform the container
        // has.
        lineRenderer.useWorldSpace = true;
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
        return edge.GetComponent<EdgeComponent>();
    }

    Vector3 GetPositionOfNode(int nodeId)
    {
        if(Nodes.ContainsKey(nodeId))
        {
            return Nodes[nodeId].gameObject.transform.position;
        }
        // A missing id logs an error and returns the origin, so that line ends at world zero.
        Debug.LogError("no node position for id: " + nodeId);
        return Vector3.zero;
    }

    public void NodeClicked(int nodeId)
    {
        if(_gm.ActualGameState == GameManager.GameState.STARTED)
        {
            Node activeNode = _graph.Nodes[_activeNodeId];
            // Only neighbours of the active node pass; clicks on any other node are dropped.
            if (activeNode.ConnectedNodes.Contains(nodeId))
            {
                _layer.NodeClicked(nodeId);
            }
            else
            {
                return;
            }
        }
        return;
    }

    public void NodeSelected(int nodeId)
    {
        // deactivate all edges and nodes
        DeselectAllEdges();
        // Everything is reset first so that SelectNode leaves only the new node's neighbours lit.
        DisableAllNodes();

        UpdateNodeVisit();
        SelectNode(nodeId);
        _activeNodeId = nodeId;
    }

    public void SelectNode(int nodeId)
    {
        NodeComponent actualNode = Nodes[nodeId];
        Node node = _graph.Nodes[nodeId];
        foreach (var connectedNodeId in node.ConnectedNodes)
        {
            NodeComponent connectedNodeComp = Nodes[connectedNodeId];
            connectedNodeComp.Enable();
            EdgeComponent edge = null;
            // The edge is found under the (nodeId, neighbour) key used in CreateEdges.
            if(_edges.ContainsKey(new Edge(nodeId, connectedNodeId)))
            {
                edge = _edges[new Edge(nodeId, connectedNodeId)];
            }
            LineRenderer line = edge.GetComponent<LineRenderer>();
            line.SetColors(_edgeEnabledColor, _edgeEnabledColor);
        }
    }

    private void DeselectAllEdges()
    {
        foreach (var edge in _edges.Values)
        {
            LineRenderer line = edge.GetComponent<LineRenderer>();
            line.SetColors(_edgeDisabledColor, _edgeDisabledColor);
        }
    }

    private void DisableAllNodes()
    {
        foreach (var node in Nodes.Values)
        {
            node.Disable();
        }
    }

    private void UpdateNodeVisit()
    {
        if(_gm == null)
        {
            return;
        }
        foreach (var node in Nodes.Values)
        {
            // Nodes with no visits keep whatever graphic they already show.
            if(_gm.getNodeVisitCount(node.Id) > 0)
            {
                node.DisplayVisitedCount(_gm.getNodeVisitCount(node.Id));
            }
        }
    }
}

/// <summary>
/// Inspector data for one node: its id and the ids it links to, read by the Graph constructor.
/// </summary>
[Serializable]
public class NodeDefinition
{
    public int Id;
    public List<int> Connecions;


}
