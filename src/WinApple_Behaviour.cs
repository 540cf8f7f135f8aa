/*
 * The win trigger. When the player enters, it stops the arrow, turns off moving and rotating,
 * places the touching object at the apple's position, plays the hit sound and opens the win
 * window.
 */
using UnityEngine;

public class WinApple_Behaviour : MonoBehaviour
{
    [SerializeField] private Game_UI_Handler _uiHandler;
    [SerializeField] private Audio_Handler _audioHandler;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.gameObject.GetComponentInParent<Rigidbody2D>().linearVelocity = Vector2.zero;
            collision.gameObject.GetComponentInParent<PlayerMovement>().IsMovingAvailable = false;
            collision.gameObject.GetComponentInParent<PlayerMovement>().IsRotateAvailable = false;
            collision.gameObject.transform.position = this.transform.position;
            _audioHandler.PlayApplePenetration();
            _uiHandler.ActivateWinWindow();
        }
    }
}
