/*
 * Unity component versions of the handler tree. Children set in the inspector are copied into a
 * runtime list in Start, and Execute forwards the call to each child in list order, passing its
 * value along in the generic form. After that, Add and Remove change only the runtime list and set
 * or clear the child's Container. Three closed subclasses fix the argument type to float, int and
 * bool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Abstraction.ChainOfResponsability
{
    public class MonoBaseHandler : MonoBehaviour, IHandler
    {
        public IHandler Container { get; set; }

        /// <summary>
        /// This list is serialized, so it is filled in the inspector, and only MonoBaseHandler
        /// components can go in it.
        /// </summary>
        [SerializeField, Header("Children")] private List<MonoBaseHandler> children = new List<MonoBaseHandler>();
        private IList<IHandler> handlers;

        /// <summary>
        /// Add, Remove, Execute and GetChildren use handlers, which exists only after Start has run.
        /// </summary>
        protected virtual void Start()
        {
            // Inspector children are copied without setting their Container, unlike Add, and later
            // edits to children do not reach handlers.
            handlers = new List<IHandler>(children);
        }

        public void Add(IHandler handler)
        {
            handlers.Add(handler);
            handler.Container = this;
        }

        public void Remove(IHandler handler)
        {
            if (handlers.Contains(handler))
            {
                handlers.Remove(handler);
                handler.Container = null;
            }
        }

        public virtual void Execute()
        {
            foreach (var handler in handlers)
            {
                handler.Execute();
            }
        }

        public IEnumerable<IHandler> GetChildren()
        {
            return handlers;
        }
    }

    /// <summary>
    /// Generic variant. Start copies the inspector children into handlers, and Add, Remove and
    /// Execute need that to have happened.
    /// </summary>
    public class MonoBaseHandlerArg<T> : MonoBehaviour, IHandler<T>
    {
        public IHandler<T> Container { get; set; }

        [SerializeField, Header("Children")]
        private List<MonoBaseHandlerArg<T>> children = new List<MonoBaseHandlerArg<T>>();

        private IList<IHandler<T>> handlers;

        protected virtual void Start()
        {
            handlers = new List<IHandler<T>>(children);
        }

        public void Add(IHandler<T> handler)
        {
            handlers.Add(handler);
            handler.Container = this;
        }

        public void Remove(IHandler<T> handler)
        {
            if (handlers.Contains(handler))
            {
                handlers.Remove(handler);
                handler.Container = null;
            }
        }

        public virtual void Execute(T value)
        {
            foreach (var handler in handlers)
            {
                handler.Execute(value);
            }
        }

        public IEnumerable<IHandler<T>> GetChildren()
        {
            return handlers;
        }
    }

    /// <summary>
    /// Unity attaches only non-generic component classes, so these empty subclasses are the forms
    /// that can be placed on GameObjects.
    /// </summary>
    public class MonoBaseHandlerFloat : MonoBaseHandlerArg<float>
    {
    }

    public class MonoBaseHandlerInt : MonoBaseHandlerArg<int>
    {
    }

    public class MonoBaseHandlerBool : MonoBaseHandlerArg<bool>
    {
    }
}
