/*
 * Moves this object toward a target's position plus an offset, on the x and y axes only. A locked
 * axis keeps its current value. The object snaps into place in Start and then follows the target
 * each LateUpdate, after the target has moved that frame.
 */
using UnityEngine;

namespace Camera.Movement
{
    public class FollowTarget : MonoBehaviour
    {
        [Header("Target")]
        
        [SerializeField]
        private Transform target;
        
        [Header("Offset")]
        
        [SerializeField, Range(-1000f, 1000f)]
        private float xOffset;
        
        [SerializeField, Range(-1000f, 1000f)]
        private float yOffset;

        [Header("Lock Axes")]
        
        [SerializeField]
        private bool lockX;
        
        [SerializeField]
        private bool lockY = true;

        private void Start() => transform.position = GetTargetPosition();

        private void LateUpdate()
        {
            Vector3 destination = GetTargetPosition();
            Vector3 currentPosition = transform.position;
            // Vector3.Lerp clamps t to 1, so whenever deltaTime is 0.01 s or more it snaps to the
            // destination. At 60 fps t is about 1.67, so following is effectively instant.
            Vector3 lerpedPosition = Vector3.Lerp(
                currentPosition, destination, Time.deltaTime * 100f
            );
            transform.position = lerpedPosition;
        }
        
        private Vector3 GetTargetPosition()
        {
            // A locked axis uses the object's own current value, so the destination never moves on
            // that axis.
            float x = lockX
                ? transform.position.x
                : target.position.x + xOffset;
            
            float y = lockY
                ? transform.position.y
                : target.position.y + yOffset;
            
            // z is always 0, so the object's z position is forced to 0 at start and on every
            // frame.
            return new Vector3(x, y, 0f);
        }
    }   
}
