/*
 * Gives synchronised objects a reentrant lock built on a single-slot semaphore. EnterLock or
 * EnterLockAsync takes the semaphore unless the calling thread already holds it, then raises a
 * nesting depth; ExitLock lowers the depth and releases only when it reaches zero. LeaveLock and
 * ReturnToLock must be paired: the first saves the current depth on a stack and releases the
 * semaphore, the second reacquires it and restores the saved depth. One shared context records the
 * last thread and depth, and a wait longer than sixty seconds logs diagnostics before waiting
 * without a limit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Calsavex.Logging;

namespace Calsavex.Aspects.Metalama.Synchronize;

/// <summary>
/// Methods carrying this marker are excluded from wrapping by the synchronize aspect's IsExitMethod
/// check.
/// </summary>
public class ExitLockSynchronizationAttribute : Attribute { }

public sealed class SynchronizeAsyncController
{
    /// <summary>
    /// Created with an initial count of one, so at most one holder at a time.
    /// </summary>
    private readonly SemaphoreSlim _semaphore;
    private readonly object _target;
    /// <summary>
    /// Sixty seconds; after this the wait is treated as a possible deadlock and logged.
    /// </summary>
    private const int DeadLockWaitTimeinMilliseconds = 60000;
    private readonly ILog _log = Log.Create<SynchronizeAsyncController>();

    /// <summary>
    /// Only one instance exists per controller and it is shared by all threads, so it describes
    /// whichever thread last touched the lock.
    /// </summary>
    private sealed class ThreadExecutionContext
    {
        internal Thread? LastThread;
        internal int CallDeep;
        /// <summary>
        /// Resets to the calling thread with depth zero and drops any depths saved by LeaveLock.
        /// </summary>
        public void Clear()
        {
            LastThread = Thread.CurrentThread;
            CallDeep = 0;
            CallDeepRememberStack.Clear();
        }
        public void SetThread(int callDeep, Thread thread)
        {
            LastThread = thread;
            CallDeep = callDeep;
        }
        /// <summary>
        /// Holds depths saved by LeaveLock, so nested leave and return pairs restore in reverse
        /// order.
        /// </summary>
        internal Stack<int> CallDeepRememberStack = new Stack<int>();
    }

    private readonly ThreadExecutionContext _executionContextCache = new ThreadExecutionContext();

    public SynchronizeAsyncController(object target)
    {
        _target = target;
        _semaphore = new SemaphoreSlim(1);
    }

    public SynchronizeAsyncController()
    {
        _semaphore = new SemaphoreSlim(1);
    }

    /// <summary>
    /// Reentrant entry: the outer call moves depth from 0 to 1 and takes the semaphore, while a
    /// nested call on the same thread sees depth 1, skips waiting and moves depth to 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnterLock()
    {
        if (!this.ComesFromSameThread())
        {
            // On timeout the diagnostics are logged, then the wait continues with no limit, so the
            // call still blocks until the semaphore is free.
            if (!_semaphore.Wait(DeadLockWaitTimeinMilliseconds))
            {
                this.RunPotentialDeadlockdiagnostics();
                _semaphore.Wait();
            }
        }
        this.HandleCacheExecutionContext();
        this.HandleLevelExecutionStarted();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public async Task EnterLockAsync()
    {
        // After an await the code may resume on another thread, and HandleCacheExecutionContext
        // then records that thread as the holder.
        if (!this.ComesFromSameThread() && !await _semaphore.WaitAsync(DeadLockWaitTimeinMilliseconds))
        {
            this.RunPotentialDeadlockdiagnostics();
            await _semaphore.WaitAsync();
        }
        this.HandleCacheExecutionContext();
        this.HandleLevelExecutionStarted();
    }

    private bool ComesFromSameThread()
    {
        var currentThread = Thread.CurrentThread;
        // Both conditions are needed: a thread that matches while depth is zero, for example after
        // LeaveLock, must wait on the semaphore.
        if (Equals(_executionContextCache.LastThread, currentThread) && _executionContextCache.CallDeep > 0)
        {
            return true;
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ExitLock()
    {
        // The current thread is recorded first, so depth tracking follows a holder that resumed on
        // a different thread.
        this.HandleCacheExecutionContext();
        this.HandleLevelExecutionEnded();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void LeaveLock()
    {
        this.HandleCacheExecutionContext();
        // Zeroing the depth makes the next EnterLock, even from this thread, wait on the semaphore
        // instead of treating the call as nested.
        this.RememberExecutionDeepOnStack();
        _semaphore.Release();	
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReturnToLock()
    {
        // No same-thread shortcut here, since LeaveLock released the semaphore and it must be
        // reacquired.
        if (!_semaphore.Wait(DeadLockWaitTimeinMilliseconds))
        {
            this.RunPotentialDeadlockdiagnostics();
            _semaphore.Wait();
        }
        this.HandleCacheExecutionContext();
        // Pops the depth pushed by LeaveLock; without a preceding LeaveLock the stack is empty and
        // Pop throws InvalidOperationException.
        this.ReloadLastExecutionDeep();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void HandleCacheExecutionContext()
    {
        var currentThread = Thread.CurrentThread;
        if (!Equals(_executionContextCache.LastThread, currentThread))
        {
            // Only the thread reference changes; the depth carries over unchanged.
            var callDeep = _executionContextCache.CallDeep;
            _executionContextCache?.SetThread(callDeep, currentThread);
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void HandleLevelExecutionStarted()
    {
        _executionContextCache.CallDeep++;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void HandleLevelExecutionEnded()
    {
        // With depth 2 the decrement gives 1 and the lock is kept; the decrement from 1 to 0
        // releases it.
        _executionContextCache.CallDeep--;
        if (this.IsExecutionOnBottomLevel())
        {
            _semaphore.Release();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RememberExecutionDeepOnStack()
    {
        _executionContextCache.CallDeepRememberStack.Push(_executionContextCache.CallDeep);
        _executionContextCache.CallDeep = 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void ReloadLastExecutionDeep()
    {
        _executionContextCache.CallDeep = _executionContextCache.CallDeepRememberStack.Pop();
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool IsExecutionOnBottomLevel()
    {
        return (_executionContextCache.CallDeep == 0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void RunPotentialDeadlockdiagnostics()
    {
        // Logs the last recorded thread id and depth; the caller then keeps waiting.
        StringBuilder deadLockInfo = new StringBuilder();
        deadLockInfo.AppendLine("********** !!!!!!!!!! __________ DEADLOCK __________ !!!!!!!!!! **********");
        deadLockInfo.AppendLine($"********** !!!!!!!!!! Last thread id : {_executionContextCache?.LastThread?.ManagedThreadId} !!!!!!!!!! **********");
        deadLockInfo.AppendLine($"********** !!!!!!!!!! Call deep : {_executionContextCache?.CallDeep} !!!!!!!!!! **********");
        _log.Error(deadLockInfo.ToString());
    }
}
