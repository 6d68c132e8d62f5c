/*
 * Cycles a SpriteRenderer through a list of sprites at a fixed interval, either in order or at
 * random. The work runs in a coroutine that is started in Start and stopped in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Animations
{
    public class SpriteTransitionAnimation : MonoBehaviour
    {
        [SerializeField, Header("Sprites")] private List<Sprite> sprites;

        [SerializeField, Header("Animation Step")]
        private float animationStep;

        [SerializeField, Header("Sprite renderer")]
        private SpriteRenderer spriteRenderer;
        
        private Coroutine animationCoroutine;
        [SerializeField, Header("Randomize sprites?")]
        private bool randomSprite;
        
        private void Start()
        {
            if (spriteRenderer == null)
            {
                Debug.LogError("SpriteRenderer component not found on the GameObject.");
                return;
            }
            
            if (sprites.Count == 0)
            {
                Debug.LogError("No sprites provided for the animation.");
                return;
            }
            
            animationCoroutine = StartCoroutine(AnimateSprite());
        }
        
        private IEnumerator AnimateSprite()
        {
            // The index is advanced before the first sprite is set, so in order mode with three
            // sprites the shown indices run 1, 2, 0, 1 and so on.
            int currentSpriteIndex = 0;
            while (true)
            {
                // Random.Range with ints excludes its upper bound, giving 0 to Count - 1, and the
                // same sprite can be picked twice in a row.
                if(randomSprite)
                    currentSpriteIndex = Random.Range(0, sprites.Count);
                else
                {
                    currentSpriteIndex++;
                    if(currentSpriteIndex >= sprites.Count)
                        currentSpriteIndex = 0;
                }
                
                spriteRenderer.sprite = sprites[currentSpriteIndex];
                // WaitForSeconds uses scaled time, so the cycling halts while Time.timeScale is
                // zero.
                yield return new WaitForSeconds(animationStep);
            }
        }
        
        private void OnDestroy()
        {
            if (animationCoroutine != null)
            {
                StopCoroutine(animationCoroutine);
            }
        }
    }
}
