/*
 * Runs four player abilities: dash, bubble, pause-rotate and teleport. Each one needs an inspector
 * flag that enables it for the level and a cooldown counter. Update counts every counter down by
 * frame time and turns it into an availability flag. The Activate methods, called from
 * PlayerInput, check that flag before acting and restart the counter. Dash and bubble run
 * coroutines and restart their cooldown only when the effect ends, while pause-rotate restarts it
 * on release. Dash and pause-rotate work with PlayerMovement through its IsMovingAvailable and
 * IsRotateAvailable flags and change the shared Rigidbody2D velocity.
 */
using UnityEngine;

public class ArrowAbilityManager : MonoBehaviour
{
    [SerializeField] private PlayerComponentManager _copmonentManager;
    [SerializeField] private Audio_Handler _audioHandler;

    [Space(11)]
    [Header("Dash")]
    [SerializeField] private bool _isDashUseable;
    [SerializeField] private GameObject _dashSprite;
    [SerializeField] private float _dashPower;
    [SerializeField] private float _dashDuration;
    [SerializeField] private float _dashRechargeTime;


    [Space(5)]
    [Header("Bubble")]
    [SerializeField] private bool _isBubbleUseable;
    [SerializeField] private GameObject _bubbleSprite;
    [SerializeField] private float _bubbleDuration;
    [SerializeField] private float _bubbleRechargeTime;

    [Space(5)]
    [Header("Pause Rotate")]
    [SerializeField] private bool _isPauseRotateUseable;
    [SerializeField] private GameObject _pauseRotateSprite;
    [SerializeField] private float _pauseRotateRechargeTime;

    [Space(5)]
    [Header("Teleport")]
    [SerializeField] private bool _isTeleportUseable;
    [SerializeField] private ParticleSystem _teleportParticles;
    [SerializeField] private float _teleportDistance;
    [SerializeField] private float _teleportRechargingTime;

    private PlayerInput _inputScr;
    private PlayerMovement _movementScr;
    private Rigidbody2D _rb;

    /// <summary>
    /// Each availability flag is recomputed every frame from its matching counter and is true only
    /// once that counter has reached zero or below.
    /// </summary>
    private bool _isDashAvailable;
    private bool _isInDash;
    private float _currentDashRechargeTime;
    private bool _isBubbleAvailable;
    private bool _isInBubble;
    private float _currentBubbleRechargeTime;
    private bool _isPauseRotateAvailable;
    private float _currentPauseRotateRechargeTime;
    private bool _isTeleportAvailable;
    private float _currentTeleportRechargeTime;

    public bool IsDashUsable { get { return _isDashUseable; } }
    public bool IsBubbleUseable { get { return _isBubbleUseable; } }
    public bool IsInBubble { get { return _isInBubble; } }
    public bool IsPauseRotateUseable { get { return _isPauseRotateUseable; } }
    public bool IsTeleportUseable { get { return _isTeleportUseable; } }


    private void Awake()
    {
        _inputScr = _copmonentManager.PlayerInputScr;
        _movementScr = _copmonentManager.PlayerMovementScr;
        _rb = _copmonentManager.Rigidbody2D;

        // Counters start at the full recharge time, so each ability stays locked for that long
        // after the scene loads; with _dashRechargeTime 3, dash becomes usable about 3 seconds in.
        _currentDashRechargeTime = _dashRechargeTime;
        _currentBubbleRechargeTime = _bubbleRechargeTime;
        _currentPauseRotateRechargeTime = _pauseRotateRechargeTime;
        _currentTeleportRechargeTime = _teleportRechargingTime;
    }

    void Update()
    {
        // Availability is refreshed once per frame here, so a counter that crosses zero unlocks
        // its ability on the following check.
        CheckDash();
        CheckBubble();
        CheckPauseRotate();
        CheckTeleport();
    }

    public void ActivateDash()
    {
        // During a dash the counter is still at or below zero, so _isDashAvailable stays true; the
        // _isInDash check is what stops a second press from starting another coroutine and
        // multiplying the velocity again.
        if (_isDashUseable && _isDashAvailable && !_isInDash)
        {
            StartCoroutine(DashTimer());
        }
    }
    private System.Collections.IEnumerator DashTimer()
    {
        _isInDash = true;
        _movementScr.IsMovingAvailable = false;
        _movementScr.IsRotateAvailable = false;
        // The current velocity is scaled rather than replaced, so the dash follows the arrow's
        // heading; velocity (5,0) with power 3 becomes (15,0). Moving is switched off first
        // because PlayerMovement's FixedUpdate would otherwise reset the speed on the next physics
        // step.
        _rb.linearVelocity *= _dashPower;
        _audioHandler.PlayArrowDash();

        _dashSprite.SetActive(true);
        yield return new WaitForSeconds(_dashDuration);

        // The cooldown restarts only after the dash ends, so the time from one dash to the next is
        // at least duration plus recharge; 0.5 s plus 3 s gives 3.5 s.
        _currentDashRechargeTime = _dashRechargeTime;
        _dashSprite.SetActive(false);
        _movementScr.IsRotateAvailable = true;
        _movementScr.IsMovingAvailable = true;
        _isInDash = false;
    }
    private void CheckDash()
    {
        if (_currentDashRechargeTime <= 0)
        {
            _isDashAvailable = true;
        }
        else
        {
            _isDashAvailable = false;
            _currentDashRechargeTime -= Time.deltaTime;
        }
    }

    public void ActivateBubble()
    {
        if(_isBubbleUseable && _isBubbleAvailable && !_isInBubble)
        {
            StartCoroutine(BubbleTimer());
        }
    }
    /// <summary>
    /// Works like the dash coroutine: the bubble shows for _bubbleDuration, then the cooldown
    /// restarts.
    /// </summary>
    private System.Collections.IEnumerator BubbleTimer()
    {
        _bubbleSprite.SetActive(true);
        // Magick_Stones reads this through IsInBubble to spare the player while the bubble is up.
        _isInBubble = true;
        _audioHandler.PlayArrowBubble();
        yield return new WaitForSeconds(_bubbleDuration);
        _currentBubbleRechargeTime = _bubbleRechargeTime;
        _bubbleSprite.SetActive(false);
        _isInBubble = false;
    }
    private void CheckBubble()
    {
        if(_currentBubbleRechargeTime <= 0)
        {
            _isBubbleAvailable = true;
        }
        else
        {
            _isBubbleAvailable = false;
            _currentBubbleRechargeTime -= Time.deltaTime;
        }
    }

    public void ActivatePauseRotate()
    {
        // The counter is not restarted on press, so availability stays true for the whole time R
        // is held, and the effect lasts until DeactivatePauseRotate.
        if (_isPauseRotateUseable && _isPauseRotateAvailable)
        {
            _movementScr.IsMovingAvailable = false;
            // Only moving is switched off, not rotating, so the arrow can turn in place while it
            // is stopped.
            _rb.linearVelocity = Vector2.zero;
            _pauseRotateSprite.SetActive(true);
            _audioHandler.PlayArrowPauseRotate();
        }
    }
    public void DeactivatePauseRotate()
    {
        if(_isPauseRotateAvailable)
        {
            // Restarting the cooldown on release means how long the key is held is not limited by
            // the cooldown.
            _currentPauseRotateRechargeTime = _pauseRotateRechargeTime;
            _movementScr.IsMovingAvailable = true;
            _pauseRotateSprite.SetActive(false);
        }
    }
    private void CheckPauseRotate()
    {
        if (_currentPauseRotateRechargeTime <= 0)
        {
            _isPauseRotateAvailable = true;
        }
        else
        {
            _isPauseRotateAvailable = false;
            _currentPauseRotateRechargeTime -= Time.deltaTime;
        }
    }

    public void ActivateTeleport()
    {
        if(_isTeleportUseable && _isTeleportAvailable)
        {
            // Teleport restarts its cooldown at once, because it has no lasting effect to wait
            // for.
            _currentTeleportRechargeTime = _teleportRechargingTime;
            // transform.right is the facing direction PlayerMovement also moves along; facing up
            // (0,1) with distance 4 from (2,0) gives destination (2,4).
            Vector2 teleportDistance = transform.right * _teleportDistance;
            Vector2 destination = (Vector2)transform.position + teleportDistance;
            _rb.MovePosition(destination);
            _teleportParticles.Play();
            _audioHandler.PlayArrowTeleport();
        }
    }
    private void CheckTeleport()
    {
        if (_currentTeleportRechargeTime <= 0)
        {
            _isTeleportAvailable = true;
        }
        else
        {
            _isTeleportAvailable = false;
            _currentTeleportRechargeTime -= Time.deltaTime;
        }
    }
}
