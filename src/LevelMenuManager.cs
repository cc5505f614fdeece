/*
 * Drives the level UI from GameManager events and state. It updates the move counter on each step
 * and toggles the pause menu on state changes. Each frame it polls the state so it can show the
 * fail or finish panel 1.5 seconds after the level ends. It fetches GameManager with GetComponent,
 * so both must sit on the same GameObject. Its public methods resume the game, retry, go to the
 * next level or return to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelMenuManager : MonoBehaviour
{
    [SerializeField] private Text _movesCounterText;
    [SerializeField] private GameObject _levelFinishPanel;
    [SerializeField] private GameObject _levelFailPanel;
    [SerializeField] private GameObject _pauseMenu;
    [SerializeField] private GameObject _enterPanel;

    private GameManager _gm;

    /// <summary>
    /// Seconds spent in FINISHED before the panel appears; the flag stops the timer once the panel
    /// is shown.
    /// </summary>
    float LEVEL_FINISH_DELAY = 1.5f;
    float _levelFinishActualDelay = 0f;
    bool _alreadyFinished = false;

    float LEVEL_FAIL_DELAY = 1.5f;
    float _levelFailActualDelay = 0f;
    bool _alreadyFailed = false;

    private void Start()
    {
        _enterPanel.SetActive(true);

        _levelFinishPanel.SetActive(false);
        _gm = GetComponent<GameManager>();
        _gm.StepCountUpdated += DisplayMovesCount;
        _gm.LevelEnded += FinishLevel;
        _gm.VisitCountExceeded += FailLevel;
        _gm.GameStateChanged += OnGameStateChange;
    }

    private void Update()
    {
        // At 60 frames per second, about 91 frames in ENDED pass before the total exceeds 1.5.
        if (!_alreadyFailed && _gm.ActualGameState == GameManager.GameState.ENDED)
        {
            _levelFailActualDelay += Time.deltaTime;
            if (_levelFailActualDelay > LEVEL_FAIL_DELAY)
            {
                _levelFailPanel.SetActive(true);
                _alreadyFailed = true;
            }
        }
        if (!_alreadyFinished && _gm.ActualGameState == GameManager.GameState.FINISHED)
        {
            _levelFinishActualDelay += Time.deltaTime;
            if (_levelFinishActualDelay > LEVEL_FINISH_DELAY)
            {
                ShowFinishLevelPanel();
                _alreadyFinished = true;
            }
        }
    }

    public void DisplayMovesCount()
    {
        _movesCounterText.text = _gm.StepCounter.ToString();
    }

    public void FinishLevel()
    {

    }

    public void ShowFinishLevelPanel()
    {
        _levelFinishPanel.SetActive(true);
    }
    public void BackToMenu()
    {
        // Build index 0 must hold the main menu.
        SceneManager.LoadScene(0);
    }

    public void FailLevel()
    {

    }

    public void OnGameStateChange(GameManager.GameState state)
    {
        switch(state)
        {
            case GameManager.GameState.PAUSED:
                _pauseMenu.SetActive(true);
                break;
            case GameManager.GameState.STARTED:
                _pauseMenu.SetActive(false);
                break;

        }
    }

    public void ResumeGame()
    {
        _gm.resumeGame();
    }

    public void Retry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void NextLevel()
    {
        // Loads the scene one build index after the current one, so level order follows build
        // order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
