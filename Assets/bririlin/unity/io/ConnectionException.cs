/*
 * Defines an exception type whose GetStatus always returns -1, since it stores no status.
 */
using System;
using bririlin.unity;
namespace bririlin.unity.io
{
	
	public class ConnectionException:System.Exception
	{
		public int GetStatus()
		{
			return -1;
		}
	}
}
