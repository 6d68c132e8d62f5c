/*
 * Declares the handler tree contract in three forms, for Execute with no argument, one argument or
 * two. Container refers to the parent that holds a handler, and Add, Remove and GetChildren manage
 * its children.
 */
using System.Collections.Generic;

namespace Abstraction.ChainOfResponsability
{
    public interface IHandler
    {
        IHandler Container { get; set; }
        void Add(IHandler handler);

        void Remove(IHandler handler);

        IEnumerable<IHandler> GetChildren();
        void Execute();
    }

    public interface IHandler<T>
    {
        IHandler<T> Container { get; set; }

        void Add(IHandler<T> handler);

        void Remove(IHandler<T> handler);

        IEnumerable<IHandler<T>> GetChildren();
        void Execute(T value);
    }

    public interface IHandler<T0, T1>
    {
        IHandler<T0, T1> Container { get; set; }

        void Add(IHandler<T0, T1> handler);

        void Remove(IHandler<T0, T1> handler);

        IEnumerable<IHandler<T0, T1>> GetChildren();
        void Execute(T0 value0, T1 value1);
    }
}
