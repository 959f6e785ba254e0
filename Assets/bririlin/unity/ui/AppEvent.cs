/*
 * Bundles an event type with its arguments, substituting an empty array when the argument array is
 * null.
 */
using System;
namespace bririlin.unity.ui
{
	public class AppEvent
	{
		public AppEventType Type;
		public object[] Args;
		internal AppEvent(AppEventType type, params object[] args)
		{
			this.Type = type;
			this.Args = args;
			if (this.Args == null)
			{
				this.Args = new object[0];
			}
		}
	}
}
