/*
 * Runs a level on stacked graph layers and enforces its win and loss rules. A click reaches
 * MoveToLayer with a relation vector whose y is the target layer id and z the target node id.
 * MoveToLayer plays a sound, starts the player moving, and counts the visit and the step. When the
 * player arrives, PlayerMoveEnded calls MoveToLayerAfterPlayerMove. That method checks for a loss
 * (a node visited too often) and a win (all nodes visited), and only if the game is still STARTED
 * swaps layer and obstacle visibility and selects the node. State changes are broadcast through
 * GameStateChanged, and Escape toggles pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        STARTED,
        PAUSED,
        ENDED,
        FINISHED
    };
    /// <summary>
    /// A node reaching this many visits loses the game; for example, a third arrival at node 4 sets
    /// its count to 3.
    /// </summary>
    const int VISIT_COUNT_LIMIT = 3;
    [SerializeField] LayerComponent[] _hiddenPosition;
    [SerializeField] LayerComponent[] _showPosition;
    [SerializeField] private LayerComponent[] _layers;
    [SerializeField] private PlayerScript _player;
    [SerializeField] private GameObject _explosions;
    [SerializeField] private GameObject _layersContainer;
    [SerializeField] private GameObject _finishedLevel;
    private Dictionary<int, LayerComponent> _layerMap = null;
    [SerializeField] private int _finalNodeId;
    /// <summary>
    /// How many distinct node ids must have a count above zero before checkFinish declares a win.
    /// </summary>
    [SerializeField] private int _nodeCount;
    /// <summary>
    /// Thresholds checked in array order by getRank; the first one the total visit count reaches
    /// gives the rank index.
    /// </summary>
    [SerializeField] private int[] _rankLimits;
    /// <summary>
    /// Counts arrivals by node id alone, so the same id on different layers shares one count.
    /// </summary>
    Dictionary<int, int> _nodeVisitCount;
    /// <summary>
    /// Used both as an index into _layers and, after a move, as a layer id taken from target.y, so
    /// layer ids must match their array positions.
    /// </summary>
    private int actualLayerId = 1;

    [SerializeField] private GameObject _clickSound;
    [SerializeField] private GameObject _explosionSound;
    [SerializeField] private GameObject _layerChangeSound;
    [SerializeField] private GameObject _victorySound;

    GameState _gameState;

    public GameState ActualGameState { get => _gameState; }

    int stepCount = 0;
    public int StepCounter { get => stepCount; }

    public System.Action StepCountUpdated;
    public System.Action LevelEnded;
    public System.Action VisitCountExceeded;
    public System.Action<GameState> GameStateChanged;

    /// <summary>
    /// The last relation passed to MoveToLayer. It is still the zero vector during Start, which
    /// makes layer 0, node 0 the opening position.
    /// </summary>
    Vector3 _targetPosition;
    void Awake()
    {
        // Created in Awake so the dictionary exists before any Start runs, including the Clear in
        // this class's Start.
        _nodeVisitCount = new Dictionary<int, int>();
    }

    // Start is called before the first frame update
    void Start()
    {
        _gameState = GameState.STARTED;
        _player.PlayerMoveEnded += PlayerMoveEnded;
        stepCount = 0;
        _nodeVisitCount.Clear();
        // The starting node 0 counts as one visit, matching the zero z of _targetPosition.
        _nodeVisitCount.Add(0, 1);
        _layerMap = new Dictionary<int,LayerComponent>();
        foreach(LayerComponent layer in _layers)
        {
            // Duplicate layer ids make Add throw.
            _layerMap.Add(layer.Id, layer);
        }
        // Layers 1 and, if present, 2 start hidden, leaving layer 0 as the visible start.
        _layers[1].Hide();
        _layers[1].HideObstaclesImmediately();
        if (_layers.Length > 2)
        {
            _layers[2].Hide();
            _layers[2].HideObstaclesImmediately();
        }
        Debug.Log("gm started");
        _layers[actualLayerId].HideObstaclesImmediately();
        // With the target still at layer 0, node 0, this shows layer 0, hides _layers[1], and
        // selects node 0 without the layer-change sound.
        MoveToLayerAfterPlayerMove(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape toggles only between STARTED and PAUSED; it is ignored after the level has ended
        // or finished.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch(_gameState)
            {
                case GameState.STARTED:
                    pauseGame();
                    break;
                case GameState.PAUSED:
                    resumeGame();
                    break;
                case GameState.ENDED:
                    break;
                case GameState.FINISHED:
                    break;
                default:
                    throw new ArgumentException($"Neplatny stavy hry:{_gameState}");
            }
        }
    }

    void FinishGame()
    {
        Instantiate(_victorySound);
        _gameState = GameState.FINISHED;
        if (GameStateChanged != null)
        {
            GameStateChanged(_gameState);
        }
        Debug.Log("Game ended");
    }

    void EndGame()
    {
        Instantiate(_explosionSound);
        _gameState = GameState.ENDED;
        if(GameStateChanged != null)
        {
            GameStateChanged(_gameState);
        }
        Debug.Log("Game ended");
    }

    public void pauseGame()
    {
        _gameState = GameState.PAUSED;
        if (GameStateChanged != null)
        {
            GameStateChanged(_gameState);
        }
        Debug.Log("Game paused");
    }

    public void resumeGame()
    {
        _gameState = GameState.STARTED;
        if (GameStateChanged != null)
        {
            GameStateChanged(_gameState);
        }
        Debug.Log("Game resumed");
    }

    public bool isNodeVisited(int nodeId)
    {
        return getNodeVisitCount(nodeId) > 0;

    }

    /// <summary>
    /// Unknown ids report 0 visits.
    /// </summary>
    public int getNodeVisitCount(int nodeId)
    {
        if(_nodeVisitCount == null)
        {
            return 0;
        }

        int count;
        if(!_nodeVisitCount.TryGetValue(nodeId, out count))
        {
            count = 0;
        }
        return count;
    }

    void updateNodeVisitCount(int nodeId)
    {
        int count = getNodeVisitCount(nodeId) + 1;
        _nodeVisitCount[nodeId] = count;
        Debug.Log(String.Format("Node {0} visited {1} times", nodeId, count));
    }

    void CheckEndGame(int nodeId)
    {
        // A loss also needs a VisitCountExceeded subscriber; with none, this block does not run.
        if(getNodeVisitCount(nodeId) >= VISIT_COUNT_LIMIT && VisitCountExceeded != null)
        {
            EndGame();
            _player.gameObject.SetActive(false);
            foreach (LayerComponent layer in _layers)
            {
                layer.GraphComponent.gameObject.SetActive(false);
            }
            _explosions.SetActive(true);
            VisitCountExceeded();
            Debug.Log(string.Format("Node {0} visit count exceeded", nodeId));
        }
    }

    void updateVisitAndStepCount(int targetNodeId)
    {
        updateNodeVisitCount(targetNodeId);
        stepCount++;

        if(StepCountUpdated != null)
        {
            StepCountUpdated();
        }        
    }

    void checkFinish()
    {
        // Counts start at 1 and only grow, so every stored key is counted here.
        int visitedNodesCount= 0;
        foreach(int nodeId in _nodeVisitCount.Keys)
        {
            int visitCount = _nodeVisitCount[nodeId];
            if(visitCount > 0)
            {
                visitedNodesCount++;
            }
        }
        // A win also needs a LevelEnded subscriber.
        if(visitedNodesCount == _nodeCount && LevelEnded != null)
        {
            Debug.Log("Rank:"+getRank());
            FinishGame();
            _player.gameObject.SetActive(false);
            foreach (LayerComponent layer in _layers)
            {
                layer.GraphComponent.gameObject.SetActive(false);
                layer.HideObstacles();
            }
            _finishedLevel.SetActive(true);
            LevelEnded();
        }
    }

    /// <summary>
    /// Sums every stored visit count, the starting visit included, then returns the index of the
    /// first limit the sum reaches. With limits {20, 15, 10} and a sum of 12, it returns 2; a sum
    /// below every limit throws.
    /// </summary>
    public int getRank()
    {
        int rankValue = 0;
        foreach (int nodeId in _nodeVisitCount.Keys)
        {
            int visitCount = _nodeVisitCount[nodeId];
            if (visitCount > 0)
            {
                rankValue += visitCount;
            }
        }
        Debug.Log("Total visited count:" + rankValue);
        for (int i = 0; i < _rankLimits.Length; i++)
        {
            if(rankValue >= _rankLimits[i])
            {
                return i;
            }
        }
        throw new IndexOutOfRangeException("Invalid rank value");
    }
    
    public void PlayerMoveEnded()
    {
        MoveToLayerAfterPlayerMove(true);
    }

    public void MoveToLayer(Vector3 target)
    {
        Instantiate(_clickSound);
        _targetPosition = target;
        // The float components are truncated to ints: y selects the layer and z the node.
        LayerComponent targetLayer = _layerMap[(int)target.y];
        MovePlayer(targetLayer, (int)target.z);
        // The visit is counted at click time, while the end checks wait until the player arrives.
        updateVisitAndStepCount((int)target.z);
    }


    private void MoveToLayerAfterPlayerMove(bool runSound)
    {
        // Both end checks run before the state test, so either ending skips the layer switch
        // below.
        CheckEndGame((int)_targetPosition.z);
        checkFinish();
        if (_gameState == GameState.STARTED)
        {
            if(runSound)
            {
                Instantiate(_layerChangeSound);
            }
            LayerComponent targetLayer = _layerMap[(int)_targetPosition.y];

            targetLayer.ShowObstacles();
            // The old layer is hidden before actualLayerId changes. When the target is the current
            // layer, the Show below reactivates it.
            _layers[actualLayerId].HideObstacles();

            DeactivateOldLayer();

            actualLayerId = (int)_targetPosition.y;
            targetLayer.Show();
            int targetNodeId = (int)_targetPosition.z;
            // Refreshes highlights and sets the active node used to validate the next click.
            targetLayer.GraphComponent.NodeSelected(targetNodeId);
        }
    }

    private void MovePlayer(LayerComponent targetLayer, int targetNodeId)
    {
        // Nodes is keyed by NodeComponent.Id; an id with no component throws KeyNotFoundException.
        _player.MoveTo(targetLayer.GraphComponent.Nodes[targetNodeId].gameObject.transform.position);
    }

    private void DeactivateOldLayer()
    {
        _layers[actualLayerId].Hide();
    }

}
