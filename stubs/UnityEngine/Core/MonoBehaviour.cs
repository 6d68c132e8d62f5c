// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions: written for this project from its callers; not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the game's scripts; its messages (Awake, Start, Update...) are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now; returns null (with an error) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null)
                throw new NullReferenceException("routine is null");
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null))
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in EngineHost.coroutines)
                if (ReferenceEquals(coroutine.owner, this))
                    coroutine.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        /// <summary>Waits in scaled time.</summary>
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        /// <summary>Checked once a frame after Update.</summary>
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    /// <summary>A running routine. Waits between steps on what the routine last yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        private object wait;
        private double resumeAt;
        private int yieldFrame;
        private Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool WaitsForEndOfFrame => wait is WaitForEndOfFrame;

        internal bool IsReady()
        {
            bool nextFrame = Time.frameCount > yieldFrame;
            switch (wait)
            {
                case WaitForEndOfFrame _:
                    return true;
                case WaitForSeconds _:
                    return nextFrame && Time.time >= resumeAt;
                case WaitForSecondsRealtime _:
                    return nextFrame && Time.realtimeSinceStartup >= resumeAt;
                case WaitUntil w:
                    return nextFrame && w.predicate();
                case Coroutine c:
                    return nextFrame && c.done;
                case AsyncOperation op:
                    return nextFrame && op.isDone;
                default:
                    return nextFrame;
            }
        }

        /// <summary>Runs the routine to its next yield; a nested IEnumerator runs as a child coroutine the parent waits for.</summary>
        internal void Resume()
        {
            wait = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || done)
            {
                Finish();
                return;
            }
            yieldFrame = Time.frameCount;
            object yielded = routine.Current;
            if (yielded is IEnumerator nested)
                yielded = owner.StartCoroutine(nested);
            wait = yielded;
            if (yielded is WaitForSeconds seconds)
                resumeAt = Time.time + seconds.seconds;
            else if (yielded is WaitForSecondsRealtime real)
                resumeAt = Time.realtimeSinceStartup + real.seconds;
            else if (yielded is Coroutine child && !child.done)
                child.waiter = this;
        }

        private void Finish()
        {
            done = true;
            var parent = waiter;
            waiter = null;
            if (!(parent is null) && !parent.done && ReferenceEquals(parent.wait, this)
                && !parent.owner.destroyed && parent.owner.gameObject.activeInHierarchy)
                parent.Resume();
        }
    }

    /// <summary>A background operation a coroutine can wait for.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        /// <summary>Call on the main thread.</summary>
        internal void Complete()
        {
            if (isDone)
                return;
            isDone = true;
        }
    }
}
