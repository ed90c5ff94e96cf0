/*
 * Ends the match when its assigned player touches it, storing that player's enum value as Winner
 * for the End scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TargetCollider : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D winningPlayer;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.rigidbody == winningPlayer)
        {
            PlayerPrefs.SetInt("Winner", (int)winningPlayer.GetComponent<PlayerController>().PLAYER);
            SceneManager.LoadScene("End");
        }
    }
}
