/*
 * Treats its trigger as the play area. When a Player-tagged collider leaves it, the player is
 * frozen, the death sound plays and the defeat window opens. Unlike the other hazards, the handler
 * references here are set in the inspector.
 */
using UnityEngine;

public class MapBehaviour : MonoBehaviour
{
    [SerializeField] private Game_UI_Handler _uiHandler;
    [SerializeField] private Audio_Handler _audioHandler;

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.gameObject.GetComponentInParent<PlayerInput>().enabled = false;
            collision.gameObject.GetComponentInParent<Rigidbody2D>().linearVelocity = Vector2.zero;
            collision.gameObject.GetComponentInParent<PlayerMovement>().IsMovingAvailable = false;
            collision.gameObject.GetComponentInParent<PlayerMovement>().IsRotateAvailable = false;
            _audioHandler.PlayArrowDeath();
            _uiHandler.ActivateDefeatWindow();
            collision.gameObject.GetComponent<Collider2D>().enabled = false;
        }
    }
}
