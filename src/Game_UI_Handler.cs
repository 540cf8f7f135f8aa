/*
 * Shows level hints at startup and the win or defeat window on request. Awake reads the ability
 * flags from ArrowAbilityManager and turns on the general hint plus one hint for each enabled
 * ability. The win and defeat calls toggle their window: a visible window is hidden, otherwise it
 * appears after a 0.2 s delay together with its sound.
 */
using System.Collections;
using UnityEngine;

public class Game_UI_Handler : MonoBehaviour
{
    [SerializeField] private PlayerComponentManager _componentManager;
    [SerializeField] private Audio_Handler _audioHandler;

    [Space(11)]
    [SerializeField] private GameObject _hintsWindow;
    [SerializeField] private GameObject[] _hints;

    [Space(5)]
    [SerializeField] private GameObject _winWindow;
    [SerializeField] private GameObject _defeatWindow;

    private ArrowAbilityManager _abilities;

    private void Awake()
    {
        _abilities = _componentManager.ArrowAbilityManagerScr;
        // Only the serialized ability flags are read, so it does not matter whether the ability
        // manager's Awake has already run.
        CheckForHints();
    }

    private void CheckForHints()
    {
        // _hints needs at least five entries: 0 is always shown, then 1 dash, 2 pause rotate, 3
        // bubble, 4 teleport. This order differs from the order of the ability fields.
        _hints[0].SetActive(true);

        if(_abilities.IsDashUsable) { _hints[1].SetActive(true); }
        if(_abilities.IsPauseRotateUseable) { _hints[2].SetActive(true); }
        if(_abilities.IsBubbleUseable) { _hints[3].SetActive(true); }
        if(_abilities.IsTeleportUseable) { _hints[4].SetActive(true); }
    }

    public void ActivateWinWindow() 
    {
        // activeInHierarchy also turns false if a parent is hidden, in which case the window is
        // scheduled to open instead of being closed.
        if (_winWindow.activeInHierarchy) 
        { 
            _winWindow.SetActive(false); 
        }
        else 
        {
            StartCoroutine(WinWindow());
        }
    }

    public void ActivateDefeatWindow() 
    {
        if (_defeatWindow.activeInHierarchy) 
        { 
            _defeatWindow.SetActive(false);
        }
        else
        {
            StartCoroutine(DefeatWindow());
        }
    }

    private IEnumerator WinWindow()
    {
        // WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds(0.2f);
        _audioHandler.PlayWinSound();
        _winWindow.SetActive(true);
    }

    private IEnumerator DefeatWindow()
    {
        yield return new WaitForSeconds(0.2f);
        _audioHandler.PlayDefeatSound();
        _defeatWindow.SetActive(true);
    }
}
