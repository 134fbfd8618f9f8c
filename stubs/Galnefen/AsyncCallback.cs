// Stand-in for the Galnefen UI framework's AsyncCallback<T> (a multicast callback that Invoke runs as a Task).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galnefen
{
    /// <summary>
    /// Multicast callback: handlers are added with += and run in order by Invoke.
    /// </summary>
    public class AsyncCallback<T>
    {
        private readonly List<Action<T>> handlers = new List<Action<T>>();

        public static AsyncCallback<T> operator +(AsyncCallback<T> callback, Action<T> handler) => Add(callback, handler);
        public static AsyncCallback<T> operator -(AsyncCallback<T> callback, Action<T> handler) => Remove(callback, handler);

        /// <summary>
        /// Calls every handler in order.
        /// </summary>
        public Task Invoke(T arg)
        {
            foreach (Action<T> handler in handlers.ToArray())
            {
                handler(arg);
            }
            return Task.CompletedTask;
        }

        private static AsyncCallback<T> Add(AsyncCallback<T> callback, Action<T> handler)
        {
            callback ??= new AsyncCallback<T>();
            if (handler != null)
            {
                callback.handlers.Add(handler);
            }
            return callback;
        }

        private static AsyncCallback<T> Remove(AsyncCallback<T> callback, Action<T> handler)
        {
            callback?.handlers.Remove(handler);
            return callback;
        }
    }
}
