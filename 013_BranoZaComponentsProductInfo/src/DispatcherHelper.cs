using System;
using System.ComponentModel;

namespace BranoZa.Components.ProductInfo
{
	/// <summary>
	/// Represents an object that waits for actions and dispatches them onto the next
	/// available message pump of the UI thread. This class supports a variety of synchronization
	/// flavors that can be used for helping to offload non-essential options to help keep the UI responsive.
	/// </summary>
	/// <remarks>
	/// This class helps to ensure that operations that are initiated in the UI thread that can be
	/// offloaded to the background thread for synchronous execution. In this method, it allows
	/// the background thread to marshall and UI dependent payload onto the UI thread while the background
	/// thread continues processing, reducing any potential blocks in the background thread from executing.
	/// </remarks>
	internal class DispatcherHelper
	{
		#region Constructors
		public DispatcherHelper()
		{
		}

		public DispatcherHelper(ISynchronizeInvoke invoker)
		{
			Invoker = invoker;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the Invoker associated with this dispatcher object.
		/// </summary>
		public ISynchronizeInvoke Invoker
		{
			get;
			set;
		}
		#endregion

		/// <summary>
		/// Marshals the specified action onto the Invoker.
		/// </summary>
		/// <param name="action">Action to be dispatched.</param>
		/// <remarks>
		/// <para>This method is useful when you need to call UI objects from a background thread.</para>
		/// <para>This method will block until the specified action delegate is invoked.</para>
		/// </remarks>
		public void CheckInvokeOnUI(Action action)
		{
			// Throws rather than running the action on the wrong thread.
			if (Invoker == null)
			{
				throw new Exception ("Invoker is not set.");
			}

			// A null action is ignored instead of being invoked.
			if (action == null)
				return;

			// Invoke blocks the calling thread until the UI thread has run the action; calling it
			// on the UI thread itself runs the action directly, avoiding a self-wait.
			if (Invoker.InvokeRequired)
			{
				Invoker.Invoke (action, null);
			}
			else
			{
				action ();
			}
		}
	}
}
