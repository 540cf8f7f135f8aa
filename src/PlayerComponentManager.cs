/*
 * Holds the player's components, set in the inspector and exposed read-only, so PlayerInput,
 * PlayerMovement, ArrowAbilityManager and Game_UI_Handler fetch each other from one place in their
 * Awake methods.
 */
using UnityEngine;

public class PlayerComponentManager : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _rb;
    [SerializeField] private PlayerInput _inputScr;
    [SerializeField] private ArrowAbilityManager _arrowAbilities;
    [SerializeField] private PlayerMovement _playerMovement;

    public Rigidbody2D Rigidbody2D { get { return _rb; } }
    public PlayerInput PlayerInputScr { get { return _inputScr; } }
    public ArrowAbilityManager ArrowAbilityManagerScr { get { return _arrowAbilities; } }
    public PlayerMovement PlayerMovementScr { get { return _playerMovement; } }
}
