/*
 * Event data carrying one ChildWindowRequestType, fixed at construction in a readonly field.
 */
using System;

namespace CalMAN_Workflow
{
	public class ChildWindowRequestEventArgs : EventArgs
	{
		public readonly ChildWindowRequestType Request;

		public ChildWindowRequestEventArgs(ChildWindowRequestType request)
		{
			Request = request;
		}
	}
}
