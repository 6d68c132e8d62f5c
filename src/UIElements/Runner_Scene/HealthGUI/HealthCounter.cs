/*
 * Mirrors a damageable's health as a row of icons: one icon for each health point present at
 * Start. Icons are hidden from the end as health drops, and a lost-health effect is spawned on
 * each decrease. Damage and heal events both lead to the same refresh.
 */
using Player.Lifetime;
using System;
using UnityEngine;

namespace UIElements.Runner_Scene.HealthGUI
{
    public class HealthCounter : MonoBehaviour
    {
        [SerializeField]
        private BaseDamageable damageable;

        [SerializeField]
        private Transform parent;

        [SerializeField]
        private GameObject iconPrefab;

        [SerializeField]
        private Transform lostHealthObjectStartPoint;

        [SerializeField]
        private GameObject lostHealthObject;

        private int LastHealth { get; set; }
        private GameObject[] icons;

        private void Start()
        {
            // -1 is below any non-negative health, so the first SetUI does not play the
            // lost-health effect.
            LastHealth = -1;
            // The icons must exist before SetUI, which indexes them.
            CreateIcons();
            SetUI();

            damageable.OnDamaged += OnHealthChanged;

            damageable.OnHealed += OnHealthChanged;
        }

        private void OnDestroy()
        {
            damageable.OnDamaged -= OnHealthChanged;

            damageable.OnHealed -= OnHealthChanged;
        }

        private void OnHealthChanged(object sender, int args)
        {
            SetUI();
        }

        private void CreateIcons()
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                // Clears any children already under the parent before the icons are built.
                Destroy(parent.GetChild(i).gameObject);
            }

            // Number of health points available.
            int health = damageable.Health;

            // Array of icon gameobject
            icons = new GameObject[health];

            // Instantiate a health icon for each health point.
            for (int i = 0; i < health; i++)
            {
                icons[i] = Instantiate(iconPrefab, parent);
            }
        }

        private void SetUI()
        {
            // Actual number of health.
            int health = damageable.Health;


            if (LastHealth > health)
            {
                DisplayHealthLostAnimation();
            }

            // The icon count is fixed at Start, so healing above the starting health shows no
            // extra icons. For example, with 3 icons and health falling from 3 to 2, the effect
            // plays, icons 0 and 1 stay visible and icon 2 is hidden.
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].SetActive(i < health);
            }

            LastHealth = health;
        }

        private void DisplayHealthLostAnimation()
        {
            Instantiate(lostHealthObject, lostHealthObjectStartPoint);
        }
    }
}
