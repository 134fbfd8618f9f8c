// Stand-in for Unity's player loop, UnitySynchronizationContext and UnityEngine.Time: the frame loop the host ticks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.AddressableAssets;

namespace UnityEngine
{
    /// <summary>
    /// Stub-only: runs frames (Start, Update, frame awaits, coroutines, LateUpdate, seconds awaits,
    /// destroys).
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Runs posted callbacks (await continuations) on the loop's thread, inside Tick.
        /// </summary>
        private sealed class LoopContext : SynchronizationContext
        {
            internal readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue)
                {
                    queue.Enqueue((d, state));
                }
            }
        }

        private static readonly LoopContext context = new LoopContext();
        private static readonly List<(int tick, TaskCompletionSource tcs)> frameWaiters = new List<(int, TaskCompletionSource)>();
        private static readonly List<(float time, TaskCompletionSource tcs)> timeWaiters = new List<(float, TaskCompletionSource)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int tick;

        /// <summary>
        /// Raised at the end of every frame.
        /// </summary>
        public static event Action frameEnded;

        /// <summary>
        /// Runs one frame.
        /// </summary>
        public static void Tick()
        {
            EnsureContext();
            tick++;
            var due = timeWaiters.Where(w => Time.time >= w.time - 0.0001f).ToList();
            timeWaiters.RemoveAll(w => Time.time >= w.time - 0.0001f);
            due.ForEach(w => w.tcs.TrySetResult());
            Pump();
            var list = Engine.behaviours.ToArray();
            foreach (var b in list)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Engine.Send(b, "Start");
                }
            }
            Pump();
            foreach (var b in list)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Engine.Send(b, "Update");
                }
            }
            Pump();
            var frames = frameWaiters.Where(w => w.tick < tick).ToList();
            frameWaiters.RemoveAll(w => w.tick < tick);
            frames.ForEach(w => w.tcs.TrySetResult());
            Pump();
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (co.tick < tick)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);
            Pump();
            foreach (var b in Engine.behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Engine.Send(b, "LateUpdate");
                }
            }
            Pump();
            Engine.FlushDestroyed();
            Time.frameCount++;
            Time.time += Time.deltaTime;
            frameEnded?.Invoke();
        }

        /// <summary>
        /// Ticks until nothing has waited on frames or seconds for 2 frames running (or maxFrames);
        /// returns frames run.
        /// </summary>
        public static int RunUntilIdle(int maxFrames = 3000)
        {
            int frames = 0, idle = 0;
            while (frames < maxFrames && idle < 2)
            {
                Tick();
                frames++;
                bool posted;
                lock (context.queue)
                {
                    posted = context.queue.Count > 0;
                }
                idle = coroutines.Count == 0 && frameWaiters.Count == 0 && timeWaiters.Count == 0 && !posted ? idle + 1 : 0;
            }
            return frames;
        }

        /// <summary>
        /// Destroys every object and clears queues, registries, loaded content and time.
        /// </summary>
        public static void Reset()
        {
            EnsureContext();
            foreach (var go in Engine.all.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Engine.DestroyNow(go);
                }
            }
            Engine.all.Clear();
            Engine.behaviours.Clear();
            Engine.destroyQueue.Clear();
            coroutines.Clear();
            frameWaiters.Clear();
            timeWaiters.Clear();
            lock (context.queue)
            {
                context.queue.Clear();
            }
            Addressables.Clear();
            tick = 0;
            Time.frameCount = 0;
            Time.time = 0;
        }

        internal static void EnsureContext()
        {
            if (SynchronizationContext.Current != context)
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        internal static Task NextFrame()
        {
            EnsureContext();
            var tcs = new TaskCompletionSource();
            frameWaiters.Add((tick, tcs));
            return tcs.Task;
        }

        internal static Task WaitSeconds(float seconds)
        {
            EnsureContext();
            var tcs = new TaskCompletionSource();
            timeWaiters.Add((Time.time + seconds, tcs));
            return tcs.Task;
        }

        private static void Pump()
        {
            for (int round = 0; round < 10000; round++)
            {
                (SendOrPostCallback, object)[] items;
                lock (context.queue)
                {
                    if (context.queue.Count == 0)
                    {
                        return;
                    }
                    items = context.queue.ToArray();
                    context.queue.Clear();
                }
                foreach (var (callback, state) in items)
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Frame time: a fixed 1/60 s step.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Unity measures deltaTime from the real length of the last frame. Here it never varies,
        /// so Time.time after n Ticks is n/60, for example 1 s after 60 Ticks.
        /// </summary>
        public static float deltaTime => 1f / 60f;

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }
}
