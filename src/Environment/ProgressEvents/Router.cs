/*
 * Maps each progress update to the triggers whose windows contain it. Route gathers the triggers
 * of every matching pair in dictionary order. It raises RoutedEvent only when that list differs
 * from the last one raised, so listeners hear changes rather than every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents
{
    public class Router<T> : IProgressEventRouter<T> where T : TriggerEvent
    {
        private readonly TriggerDictionary<T> triggers;

        private IList<T> LastTriggers { get; set; }
        public event EventHandler<IList<T>> RoutedEvent;

        public Router(TriggerDictionary<T> triggers)
        {
            this.triggers = triggers;
        }


        public void Route(LevelFrameProgressArgs args)
        {
            var routedTriggers = new List<T>();
            // A trigger in two matching pairs is added twice.
            foreach (var pair in triggers.triggerPair.Where(x => IsFrameInPair(x, args))) routedTriggers.AddRange(pair.triggers);

            // LastTriggers starts null, so the first update always raises, even with an empty
            // list. Leaving every window later raises an empty list.
            if (!ListContentEquals(routedTriggers, LastTriggers))
            {
                RoutedEvent?.Invoke(this, routedTriggers);
                LastTriggers = routedTriggers;
            }
        }

        private bool IsFrameInPair(ProgressTriggerPair<T> pair, LevelFrameProgressArgs args)
        {
            foreach (var arg in pair.listenArgs)
            {
                // A window with no level is checked against TotalFrame, inclusive: init 10 and end
                // 20 match total frames 10 through 20.
                if (arg.level == null && arg.initFrame <= args.TotalFrame && arg.endFrame >= args.TotalFrame) return true;
                // With a level, 0 to 0 means the whole level; otherwise the range is checked
                // against CurrentLevelFrame.
                if (arg.level == args.Level && arg.initFrame == 0 && arg.endFrame == 0) return true;

                if (arg.level == args.Level && arg.initFrame <= args.CurrentLevelFrame &&
                    arg.endFrame >= args.CurrentLevelFrame) return true;
            }

            return false;
        }

        private bool ListContentEquals(IList<T> list1, IList<T> list2)
        {
            if (list1 == null || list2 == null) return list1 == list2;

            if (list1.Count != list2.Count) return false;

            for (var i = 0; i < list1.Count; i++)
            {
                // The comparison is positional, so the same triggers in another order count as a
                // change.
                if (!list1[i].Equals(list2[i])) return false;
            }

            return true;
        }
    }
}
