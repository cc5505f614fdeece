using UnityEngine;

public class LevelFinishComponent : MonoBehaviour
{
    LineRenderer[] _edges;
    Vector3[] _edgeTargetPositions;
    // Start is called before the first frame update
    void Start()
    {
        _edges = GetComponentsInChildren<LineRenderer>();
        // One slot for each child LineRenderer found at Start.
        _edgeTargetPositions = new Vector3[_edges.Length];

        int count = 0;
        foreach (var edge in _edges)
        {

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
