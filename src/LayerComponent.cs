/*
 * Wraps one layer: its graph's visibility, the show and hide animations of its obstacles, and the
 * table of nodes that lead to other layers. A click forwarded by the graph is matched against
 * _layersRelation, and each matching entry goes to GameManager.MoveToLayer, which then calls Show,
 * Hide and the obstacle methods on the layers.
 */
using UnityEngine;

public class LayerComponent : MonoBehaviour
{
    [SerializeField]
    private Color _hiddenColor;
    [SerializeField]
    private Color _displayedColor;
    [SerializeField]
    private int _id;
    /// <summary>
    /// In each entry, x is the node id on this layer, y the target layer id and z the target node
    /// id; all three are truncated to int.
    /// </summary>
    [SerializeField]
    private Vector3[] _layersRelation;
    [SerializeField]
    private GraphComponent _grahpComponent;
    [SerializeField]
    private GameManager _gm;

    private ObstacleScript[] _obstacles;

    public int Id { get => _id; set => _id = value; }
    public GraphComponent GraphComponent { get => _grahpComponent; set => _grahpComponent = value; }

    // Start is called before the first frame update
    void Start()
    {
        // The obstacle methods need this Start to have run, since _obstacles is filled here.
        _obstacles = GetComponentsInChildren<ObstacleScript>();
        Debug.Log("Layer: " + Id + " obstacles: " + _obstacles.Length);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NodeClicked(int nodeId)
    {
        foreach (Vector3 relation in _layersRelation)
        {
            // Several entries may share a node id, and each match triggers its own MoveToLayer.
            if((int)relation.x == nodeId)
            {
                _gm.MoveToLayer(relation);
            }
        }
    }

    public void Hide()
    {
        _grahpComponent.gameObject.SetActive(false);
    }

    public void Show()
    {
        _grahpComponent.gameObject.SetActive(true);
    }
    public void ShowObstacles()
    {
        foreach (ObstacleScript obstacle in _obstacles)
        {
            obstacle.GetComponent<Animator>().Play("ObstacleShow");
            obstacle.GetComponent<Animator>().speed = 1f;
        }
    }

    public void HideObstacles()
    {
        foreach (ObstacleScript obstacle in _obstacles)
        {
            obstacle.GetComponent<Animator>().Play("ObstacleHide");
            obstacle.GetComponent<Animator>().speed = 1f;
        }
    }

    public void HideObstaclesImmediately()
    {
        foreach (ObstacleScript obstacle in _obstacles)
        {
            obstacle.GetComponent<Animator>().Play("ObstacleHide");
            // Plays the same hide clip a hundred times faster than HideObstacles does.
            obstacle.GetComponent<Animator>().speed = 100f;
        }
    }

    public void ShowObstaclesImmediately()
    {
        foreach (ObstacleScript obstacle in _obstacles)
        {
            obstacle.GetComponent<Animator>().Play("ObstacleShow");
            obstacle.GetComponent<Animator>().speed = 100f;
        }
    }
}
