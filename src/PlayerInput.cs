/*
 * Reads the keyboard every frame. It stores the vertical axis for PlayerMovement's turning and
 * passes key presses to ArrowAbilityManager: F dash, B bubble, R held for pause rotate, Q
 * teleport. Disabling this component, as the hazards do, stops Update, which ends both turning
 * input and ability use.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    [SerializeField] private PlayerComponentManager _componentManger;
    private ArrowAbilityManager _arrowAbilities;
    private float _verticalInputValue;

    public float VerticalInputValue { get { return _verticalInputValue; } }

    /// <summary>
    /// GetKeyDown and GetKeyUp are true only in the frame the key changes, so these properties are
    /// read from Update, where no frame is skipped.
    /// </summary>
    public bool IsDashUsed { get { return Input.GetKeyDown(KeyCode.F); } } 
    public bool IsBubbleUsed { get { return Input.GetKeyDown(KeyCode.B); } }
    public bool IsPauseRotatePressed { get { return Input.GetKeyDown(KeyCode.R);} }
    public bool IsPauseRotateUnpressed { get { return Input.GetKeyUp(KeyCode.R); } }
    public bool IsTeleportUsed { get { return Input.GetKeyDown(KeyCode.Q); } }


    private void Awake()
    {
        _arrowAbilities = _componentManger.ArrowAbilityManagerScr;
    }
    private void Update()
    {
        // GetAxis gives a smoothed value from -1 to 1, so turning eases in and out instead of
        // jumping to full speed.
        _verticalInputValue = Input.GetAxis(GlobalVars.VerticalAxis);

        ActivateDash();
        ActivateBubble();
        ActivatePauseRotate();
        ActivateTeleport();
    }

    private void ActivateDash()
    {
        if (IsDashUsed)
        {
            _arrowAbilities.ActivateDash();
        }
    }
    private void ActivateBubble()
    {
        if (IsBubbleUsed)
        {
            _arrowAbilities.ActivateBubble();
        }
    }
    private void ActivatePauseRotate()
    {
        if (IsPauseRotatePressed)
        {
            _arrowAbilities.ActivatePauseRotate();
        }

        // If R is pressed and released in the same frame, both branches run, activating and then
        // deactivating in that order.
        if (IsPauseRotateUnpressed)
        {
            _arrowAbilities.DeactivatePauseRotate();
        }
    }
    private void ActivateTeleport()
    {
        if (IsTeleportUsed)
        {
            _arrowAbilities.ActivateTeleport();
        }
    }
}
