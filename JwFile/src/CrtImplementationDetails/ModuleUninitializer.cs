/*
 * A process-wide stack of cleanup handlers run when the application domain unloads or the process
 * exits. The static constructor creates the single instance, and its private constructor hooks
 * SingletonDomainUnload to both events. AddHandler pushes handlers under a shared lock, and
 * SingletonDomainUnload takes the same lock and invokes them in stack order, so the last one added
 * runs first.
 */
using System;
using System.Collections;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Serialises AddHandler against SingletonDomainUnload across threads.
        /// </summary>
        private static object @lock = new object();
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler([In] EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // Prepares the delegate ahead of time so that it can run inside a constrained
                // region during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                // Exits only if Enter actually took the lock, so a failed Enter never releases a
                // lock it does not hold.
                if (lockTaken)
                    Monitor.Exit(ModuleUninitializer.@lock);
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += eventHandler;
            AppDomain.CurrentDomain.ProcessExit += eventHandler;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload([In] object source, [In] EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    // A handler that throws ends the loop; the finally blocks still dispose the
                    // enumerator and release the lock.
                    while (enumerator.MoveNext())
                        ((EventHandler)enumerator.Current)(source, arguments);
                }
                finally
                {
                    if (enumerator is IDisposable disposable)
                        disposable.Dispose();
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(ModuleUninitializer.@lock);
            }
        }
    }
}
