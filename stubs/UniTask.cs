// Stand-in for UniTask (Cysharp.Threading.Tasks), which NuGet does not serve: task types that wrap
// .NET's own, with Delay on scaled game time and Yield to the next frame of Engine's loop.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming { Update }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Task _task;

        internal UniTask(Task task) => _task = task;

        public TaskAwaiter GetAwaiter() => (_task ?? Task.CompletedTask).GetAwaiter();

        /// <summary>True when cancelled, instead of throwing.</summary>
        public UniTask<bool> SuppressCancellationThrow() => new(_task.ContinueWith(t =>
        {
            if (t.IsCanceled) return true;
            t.GetAwaiter().GetResult();
            return false;
        }, TaskContinuationOptions.ExecuteSynchronously));

        /// <summary>Waits the given scaled game time.</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, CancellationToken cancellationToken = default) =>
            new(Engine.Wait((float)delayTimeSpan.TotalSeconds, cancellationToken));

        public static UniTask Yield(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            new(Engine.Wait(0f, cancellationToken));
    }

    public readonly struct UniTask<T>
    {
        readonly Task<T> _task;

        internal UniTask(Task<T> task) => _task = task;

        public TaskAwaiter<T> GetAwaiter() => _task.GetAwaiter();
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        readonly Task _task;

        internal UniTaskVoid(Task task) => _task = task;

        /// <summary>Ends quietly on cancellation; any other exception is logged.</summary>
        public void Forget() => _task.ContinueWith(t => Debug.LogError(t.Exception.InnerException),
            TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
    }

    public struct AsyncUniTaskMethodBuilder
    {
        AsyncTaskMethodBuilder _builder;

        public static AsyncUniTaskMethodBuilder Create() => default;
        public UniTask Task => new(_builder.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => _builder.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => _builder.SetStateMachine(stateMachine);
        public void SetResult() => _builder.SetResult();
        public void SetException(Exception exception) => _builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => _builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => _builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        AsyncTaskMethodBuilder _builder;

        public static AsyncUniTaskVoidMethodBuilder Create() => default;
        public UniTaskVoid Task => new(_builder.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => _builder.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => _builder.SetStateMachine(stateMachine);
        public void SetResult() => _builder.SetResult();
        public void SetException(Exception exception) => _builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => _builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => _builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public static class UniTaskCancellationExtensions
    {
        /// <summary>Cancelled when the behaviour is destroyed.</summary>
        public static CancellationToken GetCancellationTokenOnDestroy(this MonoBehaviour behaviour) => behaviour.DestroyToken;
    }
}

namespace Cysharp.Threading.Tasks.Linq
{
    /// <summary>Named by MainMenuLogic's usings; nothing in it is called.</summary>
    public static class UniTaskAsyncEnumerable { }
}
