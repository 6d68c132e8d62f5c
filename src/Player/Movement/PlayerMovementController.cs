using Player.Lifetime;
using System.Collections;
using UnityEngine;

namespace Player.Movement
{
    /// <summary>
    /// Basic movement for the player in the game, it is limited to jump the number of times set in a cooldown.
    /// </summary>
    public class PlayerMovementController : MonoBehaviour
    {
        #region variables

        [Header("Rigid Body")]
        [SerializeField]
        private Rigidbody2D rigidBody;

        [Header("Base Damageable")]
        [SerializeField]
        private BaseDamageable damageable;

        /// <summary>
        /// Layer names whose colliders count as ground; they are turned into a bitmask in Awake.
        /// </summary>
        [SerializeField]
        private string[] jumpableLayerMasks;

        [Header("Variables")]
        [SerializeField]
        [Range(0, 100)]
        private float jumpForce = 20f;

        /// <summary>
        /// This field is not serialized, so the Header has no visible effect and the value can only
        /// be changed in code.
        /// </summary>
        [Header("Ground delay")]
        private float groundedDelay = 0.045f; // The margin time that still detects the ground when the player is falling off it.

        [Header("Jump Cooldown")]
        [SerializeField]
        private float jumpCooldown = 0.2f; // Cooldown to avoid multiple jumps

        [Header("Enable Debug")]
        [SerializeField]
        private bool enableDebugEvents = false;
        #endregion variables

        #region properties

        /// <summary>
        /// Becomes true on any trigger contact with ground, and becomes false only after
        /// groundedDelay has passed without renewed contact.
        /// </summary>
        private bool isGrounded;
        private bool IsGrounded
        {
            get => isGrounded;
            set
            {
                if (isGrounded != value)
                {
                    isGrounded = value;
                    if (enableDebugEvents)
                        Debug.Log($"IsGrounded changed to: {value}");
                }
            }
        }

        private float LastJumpTime { get; set; }

        private int JumpableLayerMask { get; set; }

        private Coroutine DelayGroundedCoroutine { get; set; }
        #endregion properties

        #region unity_methods

        private void OnValidate()
        {
            if (rigidBody == null)
            {
                rigidBody = GetComponent<Rigidbody2D>();
            }

            if (damageable == null)
            {
                damageable = GetComponent<BaseDamageable>();
            }
        }

        /// <summary>
        /// The mask is built once, so jumpable layers edited at runtime have no effect.
        /// </summary>
        private void Awake()
        {
            JumpableLayerMask = LayerMask.GetMask(jumpableLayerMasks);
        }

        private void OnEnable()
        {
            // Disabling on death stops jumps.
            damageable.OnKill += DisableOnKill;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            CheckIfGroundHit(collision);
        }

        /// <summary>
        /// Stay contacts cancel a pending ungrounding, which keeps the player grounded while
        /// touching ground continuously.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collision)
        {
            CheckIfGroundHit(collision);
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            // Leaving one ground collider starts the grace timer instead of ungrounding at once,
            // so short gaps or switches between colliders still allow a jump.
            if ((JumpableLayerMask & (1 << collision.gameObject.layer)) != 0)
            {
                if (DelayGroundedCoroutine != null)
                {
                    StopCoroutine(DelayGroundedCoroutine);
                    DelayGroundedCoroutine = null;
                }
                // StartCoroutine fails on inactive objects, and exit events can arrive during
                // deactivation.
                if (gameObject.activeInHierarchy)
                {
                    DelayGroundedCoroutine = StartCoroutine(DelayedSetGrounded());
                }
            }
        }

        /// <summary>
        /// Stops listening for the kill and stops a pending ungrounding. IsGrounded keeps whatever
        /// value it had when the component was disabled.
        /// </summary>
        private void OnDisable()
        {
            damageable.OnKill -= DisableOnKill;
            if (DelayGroundedCoroutine != null)
            {
                StopCoroutine(DelayGroundedCoroutine);
                DelayGroundedCoroutine = null;
            }
        }
        #endregion unity_methods

        #region private_methods

        private void DisableOnKill(object sender, System.EventArgs e)
        {
            enabled = false;
        }

        private void CheckIfGroundHit(Collider2D collider)
        {
            if ((JumpableLayerMask & (1 << collider.gameObject.layer)) != 0)
            {
                if (DelayGroundedCoroutine != null)
                {
                    StopCoroutine(DelayGroundedCoroutine);
                    DelayGroundedCoroutine = null;
                }
                IsGrounded = true;
            }
        }

        private IEnumerator DelayedSetGrounded()
        {
            yield return new WaitForSeconds(groundedDelay);
            IsGrounded = false;
        }
        #endregion private_methods

        #region public_methods

        /// <summary>
        /// Jumps upwards if the player is grounded and the jump cooldown has passed, letting the gravity pull the player down.
        /// </summary>
        public void Jump()
        {
            if (CanJump())
            {
                PerformJump();
            }
        }

        /// <summary>
        /// Cooldown example: with a 0.2 cooldown, a jump at t=1.0 blocks further jumps until t=1.2,
        /// even while grounded.
        /// </summary>
        private bool CanJump()
        {
            return IsGrounded && Time.time - LastJumpTime >= jumpCooldown;
        }

        private void PerformJump()
        {
            LastJumpTime = Time.time;
            // The inspector value is scaled by 100, so the 0–100 range means impulses of up to
            // 10000.
            rigidBody.AddForce(100 * jumpForce * Vector2.up, ForceMode2D.Impulse);
        }
        #endregion public_methods
    }
}
