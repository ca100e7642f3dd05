// Stand-in for the System.Threading.Tasks.Task values that Firebase's Unity SDK returns (Firebase): the work is
// done when the call is made, and ContinueWith queues its callback on the engine stand-in's frame loop
// (UnityEngine.Host.Post), so continuations run on the main loop in the next frame, not beside it.
using System;
using UnityEngine;

namespace Firebase
{
    /// <summary>A finished operation: completed, or faulted with Exception. The stand-ins never cancel.</summary>
    public class StandInTask
    {
        internal StandInTask(Exception error)
        {
            if (error != null) Exception = new AggregateException(error);
        }

        public bool IsCompleted { get { return true; } }
        public bool IsFaulted { get { return Exception != null; } }
        public bool IsCanceled { get { return false; } }
        public AggregateException Exception { get; private set; }

        /// <summary>Runs the callback with this task on the frame loop.</summary>
        public void ContinueWith(Action<StandInTask> continuation)
        {
            Host.Post(() => continuation(this));
        }

        /// <summary>Runs the work now; its exception, if any, faults the task.</summary>
        internal static StandInTask Run(Action work)
        {
            try
            {
                work();
                return new StandInTask(null);
            }
            catch (Exception e)
            {
                return new StandInTask(e);
            }
        }
    }

    /// <summary>A finished operation with a result.</summary>
    public class StandInTask<T> : StandInTask
    {
        private readonly T result;

        private StandInTask(T result, Exception error) : base(error)
        {
            this.result = result;
        }

        /// <summary>The result; reading it on a faulted task throws its exception, as Task.Result does.</summary>
        public T Result
        {
            get
            {
                if (Exception != null) throw Exception;
                return result;
            }
        }

        /// <summary>Runs the callback with this task on the frame loop.</summary>
        public void ContinueWith(Action<StandInTask<T>> continuation)
        {
            Host.Post(() => continuation(this));
        }

        /// <summary>Runs the work now and keeps its result; its exception, if any, faults the task.</summary>
        internal static StandInTask<T> Run(Func<T> work)
        {
            try
            {
                return new StandInTask<T>(work(), null);
            }
            catch (Exception e)
            {
                return new StandInTask<T>(default(T), e);
            }
        }
    }
}
