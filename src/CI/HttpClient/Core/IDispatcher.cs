/*
 * Contract for a component that accepts Action delegates through Enqueue.
 */
using System;

namespace CI.HttpClient.Core
{
    public interface IDispatcher
    {
        void Enqueue(Action action);
    }
}
