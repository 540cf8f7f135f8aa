/*
 * Drives the arrow forward at a constant speed along its local right axis and turns it with
 * vertical input. Turning runs in Update, scaled by frame time, while velocity is set on every
 * physics step in FixedUpdate. Two public flags let abilities and hazards suspend moving or
 * turning.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private PlayerComponentManager _componentManager;
    [Space(10)]
    [SerializeField] private float _moveSpeed;
    [SerializeField] private float _rotationSpeed;

    private PlayerInput _inputScr;
    private Rigidbody2D _rb;
    private float _inputRotateValue;
    private bool _moveFlag = true;
    private bool _rotateFlag = true;

    public bool IsMovingAvailable { get { return _moveFlag; } set { _moveFlag = value; } }
    public bool IsRotateAvailable { get { return _rotateFlag; } set { _rotateFlag = value; } }

    private void Awake()
    {
        _rb = _componentManager.Rigidbody2D;
        _inputScr = _componentManager.PlayerInputScr;
    }
    private void Update()
    {
        RotatePlayer();
    }
    private void FixedUpdate()
    {
        MovePlayer();
    }

    private void MovePlayer()
    {
        if (IsMovingAvailable)
        {
            Vector2 direction = transform.right;
            // Velocity is overwritten on every physics step, so any outside change such as a dash
            // boost or a stop only lasts while moving is switched off.
            _rb.linearVelocity = direction * _moveSpeed;
        }
    }
    private void RotatePlayer()
    {
        if (IsRotateAvailable)
        {
            _inputRotateValue = _inputScr.VerticalInputValue;
            // With input 1, rotation speed 180 and a deltaTime of 0.02, this gives 3.6 degrees
            // this frame; positive input turns counterclockwise about Z.
            float degreesToRotate = _inputRotateValue * _rotationSpeed * Time.deltaTime;

            transform.Rotate(0, 0, degreesToRotate);
        }
    }
}
