/*
 * Draws one straight segment with the LineRenderer on its own GameObject, setting point 0 to the
 * start and point 1 to the end.
 */
using UnityEngine;

public class EdgeComponent : MonoBehaviour
{
    private Vector3 _startPosition;
    private Vector3 _endPosition;
    private LineRenderer _lineRenderer;
    public LineRenderer EdgeLineRenderer { get => _lineRenderer; set => _lineRenderer = value; }

    // Start is called before the first frame update
    void Start()
    {
        EdgeLineRenderer = GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Needs Start to have fetched the renderer first, unless EdgeLineRenderer was assigned from
    /// outside.
    /// </summary>
    public void SetUp(Vector3 start, Vector3 end)
    {
        _startPosition = start;
        _endPosition = end;
        EdgeLineRenderer.SetPosition(0, start);
        EdgeLineRenderer.SetPosition(1, end);
    }
}
