/*
 * Drives the character's Animator: other scripts call its setters to push movement, crouch,
 * weapon, lock-on and state values into named parameters, and fire one-shot triggers for shooting,
 * reloading, jumping, death and reset.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public Animator animator;

    public Transform WeaponSocket;
    public Transform HeadSocket;

    // Update is called once per frame
    void Update()
    {
        // Holding P applies 10000 damage to the player every frame, with this character's
        // transform as the source.
        if (Input.GetKey(KeyCode.P))
        {
            GameManager.instance.player.GetDamage(10000, transform);
        }
    }

    public void SetWalking(Vector3 move)
    {
        // Both axes are damped over 0.1 seconds, so the blend eases toward the new value instead
        // of snapping.
        animator.SetFloat("Forward", move.z, 0.1f, Time.deltaTime);
        animator.SetFloat("Sideways", move.x, 0.1f, Time.deltaTime);
    }

    public void SetCrouch(bool inCover)
    {
        animator.SetBool("Crouch", inCover);
    }

    public void SetPlayerState(int state)
    {
        animator.SetInteger("PlayerState", state);
    }

    public void SetWeapon(int state)
    {
        animator.SetInteger("WeaponType", state);
    }

    public void ShootPistol(float speed, float animLength = 1)
    {
        // Playback rate is clip length over the wanted duration: a 1-second clip fired every 0.5
        // seconds plays at 2x, written to the ReloadSpeed parameter that SetReload also uses.
        float playSpeed = animLength / speed;
        animator.SetFloat("ReloadSpeed", playSpeed);
        int hashState = Animator.StringToHash("PistolFire");
        animator.SetTrigger(hashState);
    }

    public void SetReload(float speed)
    {
        float playSpeed = 1f / speed;
        animator.SetFloat("ReloadSpeed", playSpeed);
        int hashState = Animator.StringToHash("Reload");
        animator.SetTrigger(hashState);
    }

    public void Lockon(bool lockedOn)
    {
        animator.SetBool("Lockon", lockedOn);
    }

    public void JumpCover()
    {
        int hashState = Animator.StringToHash("Jump");
        animator.SetTrigger(hashState);
    }

    public void Death()
    {
        int hashState = Animator.StringToHash("Death");
        animator.SetTrigger(hashState);
        SoundManager.instance.PlayDeath();
    }

    public void GameReset()
    {
        int hashState = Animator.StringToHash("Reset");
        animator.SetTrigger(hashState);
    }
}
