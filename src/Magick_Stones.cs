/*
 * A hazard that kills the player unless the bubble is up. It uses OnTriggerStay2D, so the check
 * repeats on every physics step while the objects overlap. A player who enters inside the bubble
 * and is still there when the bubble ends is killed then.
 */
using UnityEngine;

public class Magick_Stones : MonoBehaviour
{
    private Game_UI_Handler _uiHandler;
    private Audio_Handler _audioHandler;

    private void Awake()
    {
        _uiHandler = FindAnyObjectByType<Game_UI_Handler>();
        _audioHandler = FindAnyObjectByType<Audio_Handler>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !collision.gameObject.GetComponentInParent<ArrowAbilityManager>().IsInBubble)
        {
            collision.gameObject.GetComponentInParent<PlayerInput>().enabled = false;
            collision.gameObject.GetComponentInParent<Rigidbody2D>().linearVelocity = Vector2.zero;
            collision.gameObject.GetComponentInParent<PlayerMovement>().IsMovingAvailable = false;
            collision.gameObject.GetComponentInParent<PlayerMovement>().IsRotateAvailable = false;
            _audioHandler.PlayArrowDeath();
            _uiHandler.ActivateDefeatWindow();
            // Switching off the player's collider ends the overlap, so the stay callback stops and
            // the death sequence does not repeat every step.
            collision.gameObject.GetComponent<Collider2D>().enabled = false;
        }
    }
}
