/*
 * Asset table that gives each level a fixed distance increment per frame.
 */
using Assets.Scripts.LevelManagement.DistanceCounters;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LevelManagement.DistanceCounters {
    [CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/Distance DB")]
    public class ContantIncrementDBDistanceCalculator : BaseSObjectDistanceCalculator {

        [SerializeField] private List<DistDBEntry> distDBEntries;

        public override float GetDistIncr(Level level) {
            // Single throws InvalidOperationException when no entry, or more than one entry,
            // matches the level.
            return distDBEntries.Single(x => x.level == level).distIncrPerFrame;
        }
    }
}
