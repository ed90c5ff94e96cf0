/*
 * Pans the main camera sideways by moveDistance when the permitted player touches this collider,
 * and moves both players to suit the new view. InitCameraMovement disables this collider and its
 * paired one, records the start and target camera positions, and starts MoveCamera. That coroutine
 * eases the camera along aniCurve, moves the players once past halfway, and gives control back
 * near the end. It then re-enables both colliders and shuffles the mover's keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class CameraMoveCollider : MonoBehaviour
{
    [SerializeField]
    private CameraMoveCollider otherCollider;
    [SerializeField]
    private Direction cameraMovementDirection;
    private Rigidbody2D allowedPlayer;
    private Rigidbody2D blockedPlayer;
    [SerializeField]
    private Rigidbody2D playerRight;
    [SerializeField]
    private Rigidbody2D playerLeft;
    [SerializeField]
    private float moveDistance;
    [SerializeField]
    private AnimationCurve aniCurve;
    private Vector3 newCameraPos;
    private Vector3 oldCameraPos;
    private float lerpAlpha = 0.0f;

    [SerializeField]
    private float time;

    private float sumDeltaTime = 0.0f;

    private bool movingCamera = false;

    private Camera mainCamera;

    private bool playerPorted = false;

    // Start is called before the first frame update
    void Start()
    {
        this.mainCamera = Camera.main;
        this.newCameraPos = this.mainCamera.transform.position;
        // Only playerLeft can trigger a left pan; for right, playerRight triggers it and the other
        // player becomes the blocked one.
        if(this.cameraMovementDirection == Direction.left)
        {
            this.allowedPlayer = this.playerLeft;
            this.blockedPlayer = this.playerRight;
        }
        else
        {
            this.allowedPlayer = this.playerRight;
            this.blockedPlayer = this.playerLeft;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.rigidbody == this.allowedPlayer)
        {
            InitCameraMovement();
        }
    }

    private void RespawnPlayer()
    {
        if (this.cameraMovementDirection == Direction.left)
        {
            // The blocked player is placed 2 units past the new camera centre at y 0, and the
            // mover is nudged 1 unit the same way; for example, a left pan to camera x -10 puts
            // the blocked player at x -12.
            this.blockedPlayer.transform.position = new Vector3(this.newCameraPos.x - 2, 0, 0);
            this.allowedPlayer.transform.position -= new Vector3(1, 0, 0);
        }
        else
        {
            this.blockedPlayer.transform.position = new Vector3(this.newCameraPos.x + 2, 0, 0);
            this.allowedPlayer.transform.position += new Vector3(1, 0, 0);
        }
    }

    private void InitCameraMovement()
    {
        // Both colliders are switched off so the pan cannot restart mid-move or be started from
        // the other side.
        GetComponent<BoxCollider2D>().enabled = false;
        this.otherCollider.GetComponent<BoxCollider2D>().enabled = false;
        this.oldCameraPos = this.mainCamera.transform.position;
        this.lerpAlpha = 0.0f;
        this.sumDeltaTime = 0;
        this.playerPorted = false;
        this.allowedPlayer.GetComponent<PlayerController>().disableControl = true;

        if (this.cameraMovementDirection == Direction.left)
        {
            this.newCameraPos = oldCameraPos - new Vector3(moveDistance, 0, 0);
        }
        else
        {
            this.newCameraPos = oldCameraPos + new Vector3(moveDistance, 0, 0);
        }
        StartCoroutine(MoveCamera());
    }

    private IEnumerator MoveCamera()
    {

        // The loop ends only when the camera lands exactly on the target, which needs the curve to
        // reach 1 once sumDeltaTime passes time.
        while (this.mainCamera.transform.position != this.newCameraPos)
        {

            if(this.lerpAlpha > 0.5 && !this.playerPorted)
            {
                RespawnPlayer();
                this.playerPorted = true;
            }
            if(this.lerpAlpha > 0.9)
            {
                this.allowedPlayer.GetComponent<PlayerController>().disableControl = false;
            }
            this.sumDeltaTime += Time.deltaTime;
            this.lerpAlpha = this.aniCurve.Evaluate(this.sumDeltaTime/this.time);
            this.mainCamera.transform.position = Vector3.Lerp(this.oldCameraPos, this.newCameraPos, this.lerpAlpha);
            yield return null;
        }
        GetComponent<BoxCollider2D>().enabled = true;
        this.otherCollider.GetComponent<BoxCollider2D>().enabled = true;
        this.allowedPlayer.GetComponent<PlayerController>().changeKeysRandom();
    }

    private enum Direction
    {
        left,
        right
    }
}
