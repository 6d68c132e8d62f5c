/*
 * Base component that takes each next item of type T and applies it.
 */
using UnityEngine;

namespace Environment.ImageTransitioners
{
    public abstract class BaseTransitioner<T> : MonoBehaviour
    {
        public abstract void SetNext(T item);
    }
}
