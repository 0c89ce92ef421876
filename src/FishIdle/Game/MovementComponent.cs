/*
 * Per-entity movement data that the fish states read and write directly: the moving flag,
 * velocity, an optional destination, path-blocked timing and flock flags. StopMove is the shared
 * reset states use to halt a fish.
 */
using DL.Cache;
using UnityEngine;

namespace FishIdle.Game
{
    public sealed class MovementComponent
    {
        public bool moving;
        public Vector3 velocity;
        /// <summary>
        /// Shared read-only vectors; MoveFlock assigns ZeroVector3 to velocity.
        /// </summary>
        public static readonly Vector3 ZeroVector3 = Vector3.zero;
        public static readonly Vector3 RightVector3 = Vector3.right;
        public static readonly Vector3 UpVector3 = Vector3.up;
        public static readonly Vector3 OneVector3 = Vector3.one;

        public Vector3 destination;

        public bool hasDestination;

        /// <summary>
        /// Move sets this on the first blocked step and counts pathBlockTime while it stays set;
        /// FindWayout's Exit clears it.
        /// </summary>
        public bool pathBlocked;

        public float pathBlockTime;

        public bool offFlock;
        public float offFlockTime;

        public void SetDestination(Vector3 newDestination)
        {
            destination = newDestination;
            hasDestination = true;
        }

        public void UnsetDestination()
        {
            hasDestination = false;
        }

        public void ResetForce()
        {
        }

        /// <summary>
        /// Leaves pathBlocked and the flock fields unchanged.
        /// </summary>
        public void StopMove()
        {
            moving = false;
            velocity = ZeroVector3;
            hasDestination = false;
        }

        public bool seperation = true;
        public bool cohesion = true;
        public bool alignment = true;
        public bool collision = true;
    }
}
