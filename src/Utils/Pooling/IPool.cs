/*
 * Declares taking the next GameObject from a pool and releasing one back to it.
 */
using UnityEngine;

namespace Utils.Pooling
{
    public interface IPool
    {
        GameObject GetNextObject();
        void ReleaseObject(GameObject obj);
    }
}
