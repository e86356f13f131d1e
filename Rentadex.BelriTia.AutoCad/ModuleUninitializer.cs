/*
 * Keeps a process-wide stack of cleanup handlers and runs them when the application domain unloads
 * or the process exits. Handlers are pushed under a lock and prepared for constrained execution.
 * The unload callback enumerates the stack under the same lock, so the most recently added handler
 * runs first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Versioning;
using System.Threading;

namespace ModuleSupport 
{
	/// <summary>
	/// Adds a spot for handling unmanaged cleanup code.
	/// </summary>
	internal class ModuleUninitializer 
		: Stack
	{
		private static object _Lock = new object ();
		
		/// <summary>
		/// Created during static initialization, which is when the unload and exit subscriptions
		/// are made.
		/// </summary>
		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer ();
		
		[SecuritySafeCritical]
		internal void AddHandler (EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions ();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions ();
				Monitor.Enter (_Lock, ref lockTaken);
				// Preparing the delegate ahead lets it run inside the constrained region at unload
				// without being compiled then.
				RuntimeHelpers.PrepareDelegate (handler);
				Push (handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit (_Lock);
				}
			}
		}
		
		[SecurityCritical]
		static ModuleUninitializer ()
		{
		}
		
		[SecuritySafeCritical]
		private ModuleUninitializer ()
		{
			EventHandler unload = new EventHandler (SingletonDomainUnload);
			AppDomain current = AppDomain.CurrentDomain;
			current.DomainUnload += unload;
			current.ProcessExit += unload;
		}
		
		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload (object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions ();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions ();
				Monitor.Enter (_Lock, ref lockTaken);
				// Stack enumeration starts at the top, giving reverse registration order; the lock
				// stays held while the handlers run.
				IEnumerator enumerator = GetEnumerator ();
				try
				{
					while (enumerator.MoveNext ())
					{
						((EventHandler) enumerator.Current) (source, arguments);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose ();
					}
				}
			}
			finally 
			{
				if (lockTaken)
				{
					Monitor.Exit (_Lock);
				}
			}
		}
	}
}
