/*
 * Main menu that swaps between its main and level-selection panels. It loads a level scene whose
 * build index equals the level number, so level 1 loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField] private GameObject _mainMenuPanel;
    [SerializeField] private GameObject _levelSelectionPanel;

    void Start()
    {
        _levelSelectionPanel.SetActive(false);
    }

    void Update()
    {
        
    }

    public void GoToLevelSelection()
    {
        _levelSelectionPanel.SetActive(true);
        _mainMenuPanel.SetActive(false);
    }

    public void BackToMainMenu()
    {
        _levelSelectionPanel.SetActive(false);
        _mainMenuPanel.SetActive(true);
    }

    public void PlayLevel(int levelNumber)
    {
        SceneManager.LoadScene(GetSceneBuildIndex(levelNumber));
    }

    private int GetSceneBuildIndex(int levelNumber)
    {
        return levelNumber;
    }

    public void ExitGame()
    {
        // Application.Quit does nothing inside the editor.
        Application.Quit();
    }
}
