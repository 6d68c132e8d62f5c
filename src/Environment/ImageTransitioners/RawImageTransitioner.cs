/*
 * Shows each incoming texture by assigning it to a RawImage. OnValidate logs an editor error when
 * no RawImage is assigned, since SetNext uses it unchecked.
 */
using Physics.Colliders;
using UnityEngine;
using UnityEngine.UI;

namespace Environment.ImageTransitioners
{
    public class RawImageTransitioner : BaseTransitioner<Texture2D>
    {
        [Header("Raw Image")]
        [SerializeField] private RawImage rawImage;

        protected virtual void OnValidate()
        {
            if (rawImage == null) Debug.LogError($"No RawImage found in RawImageTransitioner: {name}");
        }

        public override void SetNext(Texture2D item)
        {
            rawImage.texture = item;
        }
    }
}
