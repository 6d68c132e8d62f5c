/*
 * Keeps an ordered list of child handlers and forwards each Execute call to all of them in
 * insertion order, so nested handlers form a tree that runs depth first. Add and Remove keep each
 * child's Container pointing at the handler that holds it. The generic class works the same way
 * and passes one value to every child.
 */
using System.Collections.Generic;

namespace Abstraction.ChainOfResponsability
{
    public class BaseHandler : IHandler
    {
        /// <summary>
        /// Add does not check for duplicates, so a handler added twice runs twice per Execute, and
        /// each Remove takes out only one copy.
        /// </summary>
        private readonly IList<IHandler> handlers = new List<IHandler>();
        public IHandler Container { get; set; }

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
            // A child that calls Add or Remove on this handler while it runs changes the list
            // being enumerated, and the List enumerator then throws.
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
    
    public class BaseHandler<T> : IHandler<T>
    {
        private readonly IList<IHandler<T>> handlers;
        public IHandler<T> Container { get; set; }

        public BaseHandler()
        {
            handlers = new List<IHandler<T>>();
        }

        public void Add(IHandler<T> handler)
        {
            handlers.Add(handler);
            handler.Container = this;
        }

        public virtual void Execute(T value)
        {
            foreach (var handler in handlers)
            {
                handler.Execute(value);
            }
        }

        public void Remove(IHandler<T> handler)
        {
            if (handlers.Contains(handler))
            {
                handlers.Remove(handler);
                handler.Container = null;
            }
        }

        public IEnumerable<IHandler<T>> GetChildren()
        {
            return handlers;
        }
    }
}
