/*
 * Declares an exception type with only a parameterless constructor and no extra data.
 */
using System;

namespace bririlin.unity.system.payment
{
	public class IllegalPurchaseException : Exception {
		public IllegalPurchaseException() {
		}
	}
}
