/*
 * Gives points for an enemy killed by the player, in Competition mode only. When the base
 * collision check fires, it adds ScoringManager's points per kill to the KilledEnemyLevelScorer in
 * the scene. It then spawns floating score text above the enemy, parented under the "--DYNAMIC--"
 * object.
 */
using Scoring.LevelScorerControllers;
using Scoring.Managers;
using UnityEngine;
using UIElements.Runner_Scene.ScoringTexts;

namespace Enemies.CollisionBehavior
{
    public class AddScoreOnKilledByPlayerBehavior : BaseEnemyPlayerCollisionBehavior
    {
        [SerializeField, Header("World Score Text Prefab")] 
        private EnemyKilledScoreText scoreTextPrefab;
        private Transform AnimationScoreParent { get; set; }
		private KilledEnemyLevelScorer killedEnemyScorer;

        private void Start ()
        {
            // The scene needs an active object named "--DYNAMIC--". GameObject.Find returns null
            // otherwise, and reading .transform would then throw.
            AnimationScoreParent = GameObject.Find("--DYNAMIC--").transform;
        }

        public KilledEnemyLevelScorer KilledEnemyScorer
        {
            get
            {
                // The scorer is looked up once and cached. If none is found, each access searches
                // again, logs an error and returns null.
                if (killedEnemyScorer == null)
                {
                    killedEnemyScorer = FindObjectOfType<KilledEnemyLevelScorer>();
                }
                if (killedEnemyScorer == null)
                {
                    Debug.LogError(name + " - No KilledEnemyLevelScorer found in scene");
                }
                return killedEnemyScorer;
            }
        }

        protected override void Interact(GameObject player)
		{
			if (LevelManagement.GameModeManager.Instance.GameMode != GameMode.Competition)
			{
				return;
			}

			int score = ScoringManager.Instance.PointsPerKilledEnemy;
			KilledEnemyScorer.AddScore(score);

            // The text appears 10 units above the enemy and belongs to the dynamic parent, not to
            // the enemy.
            var scoreText = Instantiate(scoreTextPrefab, transform.position + Vector3.up * 10f, Quaternion.identity, AnimationScoreParent);
            scoreText.SetScoreText(score);
		}
	}

}
