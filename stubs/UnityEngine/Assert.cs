// Stand-in for Unity's engine: UnityEngine.Assertions.Assert (a failed assertion is logged as an error, not thrown, as by default in Unity).
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		static void Fail(string message, string userMessage) { Debug.LogAssertion(userMessage == null ? message : message + "\n" + userMessage); }
		public static void IsTrue(bool condition) { IsTrue(condition, null); }
		public static void IsTrue(bool condition, string message) { if (!condition) Fail("Assertion failed. Value was False\nExpected: True", message); }
		public static void IsNotNull(object value) { IsNotNull(value, null); }
		public static void IsNotNull(object value, string message)
		{
			if (value == null || (value is Object && (Object)value == null)) Fail("Assertion failed. Value was Null\nExpected: Value was not Null", message);
		}
		public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
		public static void AreEqual<T>(T expected, T actual, string message)
		{
			if (!EqualityComparer<T>.Default.Equals(actual, expected)) Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message);
		}
	}
}
