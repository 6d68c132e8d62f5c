/*
 * One listening window: a level and an inclusive frame range, interpreted by Router.IsFrameInPair.
 */
using System;
using LevelManagement;
using UnityEngine;

namespace Environment.ProgressEvents
{
    [Serializable]
    public class ProgressListenArgs
    {
        [SerializeField] public Level level;
        [SerializeField] public int initFrame;
        [SerializeField] public int endFrame;
    }
}
