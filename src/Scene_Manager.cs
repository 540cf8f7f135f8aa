/*
 * Handles menu panels and scene loading for UI buttons. Start shows the start panel if one is set,
 * and ChangeWindow swaps the visible panel with a click sound. LoadScene with no argument reloads
 * the current scene, with an index it loads that build index, and EndGame quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Manager : MonoBehaviour
{
    [SerializeField] private Audio_Handler _audioHandler;
    [SerializeField] private GameObject _startPanel;

    private GameObject _currentPanel;

    private void Start()
    {
        if (_startPanel != null)
        {
            _startPanel.SetActive(true);
            _currentPanel = _startPanel;
        }
    }

    public void ChangeWindow(GameObject window)
    {
        _audioHandler.PlayButtonClick();
        // _currentPanel is set only in Start from _startPanel, so this needs _startPanel assigned
        // in the inspector.
        _currentPanel.SetActive(false);
        window.SetActive(true);
        _currentPanel = window;
    }

    public void LoadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }

    public void EndGame()
    {
        Application.Quit();
    }
}
