using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// Walks the player from the movement axes and turns it from the look axes: the body turns
    /// around y and the camera tilts. The camera crouches in cover and rises to fire from it.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public bool isMoving;
        public float jumpTimer;

        public Player player;
        public Transform cameraTransform;
        public float WalkSpeed = 4f;
        public float LookSpeed = 30f;     // degrees per second at full axis and sensitivity 1
        public float StandHeight = 0f;
        public float CrouchHeight = -0.7f;

        private float yaw;
        private float pitch;

        void Update()
        {
            if (!GameManager.instance.GameStarted)
            {
                ForceQuitMovement();
                return;
            }

            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            isMoving = move.sqrMagnitude > 0;
            if (isMoving)
            {
                transform.position += Quaternion.Euler(0, yaw, 0) * move * WalkSpeed * Time.deltaTime;
            }
            player.animationCharacter.SetWalking(move);

            // There is no account in the test-room scene.
            float sensitivity = Account.instance != null ? Account.instance.AimingSensitivity : 1f;
            float lookX = Input.GetAxis("Mouse X");
            float lookY = Input.GetAxis("Mouse Y");
            player.isRotating = lookX != 0 || lookY != 0;
            if (player.isRotating)
            {
                yaw += lookX * LookSpeed * sensitivity * Time.deltaTime;
                pitch = Mathf.Clamp(pitch - lookY * LookSpeed * sensitivity * Time.deltaTime, -80, 80);
                ApplyRotation();
            }
        }

        public void CoverLogic(Player.PlayerState state)
        {
            float height = state == Player.PlayerState.InCover ? CrouchHeight : StandHeight;
            cameraTransform.localPosition = new Vector3(0, height, 0);
        }

        public void ForceQuitMovement()
        {
            isMoving = false;
            player.isRotating = false;
            player.animationCharacter.SetWalking(Vector3.zero);
        }

        /// <summary>
        /// Takes the given aim as its own, so that looking goes on from there.
        /// </summary>
        public void AdjustRotation(Quaternion rotation, Vector3 targetAngles)
        {
            yaw = targetAngles.y;
            pitch = targetAngles.x > 180 ? targetAngles.x - 360 : targetAngles.x;
            ApplyRotation();
        }

        void ApplyRotation()
        {
            transform.rotation = Quaternion.Euler(0, yaw, 0);
            cameraTransform.localRotation = Quaternion.Euler(pitch, 0, 0);
        }
    }
}
