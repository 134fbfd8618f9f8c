using System;
using System.Threading.Tasks;
using Galnefen;

namespace BeastBreaker.DebugTools
{
    /// <summary>
    /// What the player picks in a debug popup, handed to the handler given to Then.
    /// </summary>
    public class DebugPopupResult
    {
        Action<int> handler;

        public void Then(Action<int> handler)
        {
            this.handler = handler;
        }

        public void Then(Func<int, Task> handler)
        {
            this.handler = value => AsyncUtils.FireAndForget(() => handler(value));
        }

        internal void Resolve(int value)
        {
            handler?.Invoke(value);
        }
    }
}
