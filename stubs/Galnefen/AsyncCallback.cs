// Stand-in for the Galnefen UI framework's AsyncCallback<T> (a multicast callback whose Invoke awaits its handlers).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galnefen
{
    /// <summary>Multicast callback: handlers are added with += and run in order by an awaited Invoke.</summary>
    public class AsyncCallback<T>
    {
        private readonly List<Delegate> handlers = new List<Delegate>();

        public static AsyncCallback<T> operator +(AsyncCallback<T> callback, Func<T, Task> handler) => Add(callback, handler);
        public static AsyncCallback<T> operator +(AsyncCallback<T> callback, Action<T> handler) => Add(callback, handler);
        public static AsyncCallback<T> operator -(AsyncCallback<T> callback, Func<T, Task> handler) => Remove(callback, handler);
        public static AsyncCallback<T> operator -(AsyncCallback<T> callback, Action<T> handler) => Remove(callback, handler);

        /// <summary>Calls every handler in order, awaiting those that return a Task.</summary>
        public async Task Invoke(T arg)
        {
            foreach (Delegate handler in handlers.ToArray())
            {
                if (handler is Func<T, Task> func)
                {
                    await func(arg);
                }
                else
                {
                    ((Action<T>)handler)(arg);
                }
            }
        }

        private static AsyncCallback<T> Add(AsyncCallback<T> callback, Delegate handler)
        {
            callback ??= new AsyncCallback<T>();
            if (handler != null)
            {
                callback.handlers.Add(handler);
            }
            return callback;
        }

        private static AsyncCallback<T> Remove(AsyncCallback<T> callback, Delegate handler)
        {
            callback?.handlers.Remove(handler);
            return callback;
        }
    }
}
