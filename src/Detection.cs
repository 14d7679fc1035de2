/*
 * Trigger volume that reacts when a collider enters while the player is within 2 units of its
 * height. An outer volume raises and clears the current room's danger alert on enter and exit; an
 * inner volume alerts the room's enemies on each physics step the player stands in front of it.
 */
using UnityEngine;

public class Detection : MonoBehaviour
{
    public bool isInnerCircle = false;
    private bool inInner = false;
    private Transform player;

    void FixedUpdate()
    {
        if (inInner)
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = player.position - transform.position;
            // A positive dot product means the player lies in the forward half-space, less than 90
            // degrees off this object's facing.
            float dot = Vector3.Dot(forward, toOther);

            if (dot > 0)
            {
                LevelManager.instance.currentRoom.AlertEnemies();
            }
        }
    }

    void OnTriggerEnter()
    {
        if (Mathf.Abs(transform.position.y - GameManager.instance.player.transform.position.y) > 2) { return; }
        if (isInnerCircle)
        {
            if (player == null)
            {
                player = GameManager.instance.player.transform;
            }
            inInner = true;
        }
        else
        {
            LevelManager.instance.currentRoom.AlertDanger();
        }
    }

    void OnTriggerExit()
    {
        if (!isInnerCircle)
        {
            LevelManager.instance.currentRoom.StopAlertDanger();
        }
        else
        {
            inInner = false;
        }
    }
}
