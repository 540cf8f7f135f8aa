/*
 * A trigger hazard that can be broken. When an object tagged "Breakable" enters, every collider on
 * this object is switched off, the stones are hidden and dust plays, so the hazard no longer
 * triggers. When a player enters while it is still whole, the player gets the same death handling
 * as with Hazard_Behaviour.
 */
using UnityEngine;

public class Breakable_Hazard : MonoBehaviour
{
    [SerializeField] private GameObject _stones;
    [SerializeField] private ParticleSystem _dust;
    private Game_UI_Handler _uiHandler;
    private Audio_Handler _audioHandler;
    private Collider2D[] _col;

    private void Awake()
    {
        // GetComponents collects every Collider2D on this object, so breaking it turns off all of
        // its trigger shapes, not just the first.
        _col = GetComponents<Collider2D>();
        _uiHandler = FindAnyObjectByType<Game_UI_Handler>();
        _audioHandler = FindAnyObjectByType<Audio_Handler>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Breakable"))
        {
            foreach (Collider2D col in _col) { col.enabled = false; }
            _stones.SetActive(false);
            _dust.Play();
        }

        // This check is separate from the Breakable branch; a collider carries one tag, so only
        // one branch runs per contact.
        if(collision.CompareTag("Player"))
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
