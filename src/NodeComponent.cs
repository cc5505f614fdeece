/*
 * Clickable node in a layer; a mouse press sends its id to the parent GraphComponent, which
 * decides whether the click counts. The bounce animator's speed marks its state: 1 when it is a
 * reachable neighbour, 0 otherwise. DisplayVisitedCount shows one of three graphics chosen by
 * visit count.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeComponent : MonoBehaviour
{
    [SerializeField]
    private int _id;
    [SerializeField]
    private GameObject _visitedOnceGraphic;
    [SerializeField]
    private GameObject _visitedTwiceGraphic;
    [SerializeField]
    private GameObject _notVisitedGraphic;
    [SerializeField]
    Animator _bounceAnimation;

    GraphComponent _graph;
    bool _visited = false;
    int _visitedCount = 0;

    public int Id { get => _id; set => _id = value; }

    // Start is called before the first frame update
    void Start()
    {
        _graph = GetComponentInParent<GraphComponent>();
        _bounceAnimation.speed = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void SetUp(List<Vector3> connectedNodesPositions)
    {

    }

    private void OnMouseDown()
    {
        _graph.NodeClicked(_id);
    }

    public void Disable()
    {
        _bounceAnimation.speed = 0f;
    }

    public void Enable()
    {
        _bounceAnimation.speed = 1f;
    }

    public void DisplayVisitedCount(int visitedCount)
    {
        _visitedCount = visitedCount;
        _notVisitedGraphic.SetActive(_visitedCount == 0);
        _visitedOnceGraphic.SetActive(_visitedCount == 1);
        // Counts of 2 or more all show the twice graphic, while 0 shows the not-visited one.
        _visitedTwiceGraphic.SetActive(_visitedCount > 1);
    }
}
