// Stand-in for Unity's engine: UnityEngine.Assertions.Assert (a failed assertion is logged as an error, not thrown).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
	}

	public static class Assert
	{
		public static bool raiseExceptions = false;

		static void Fail(string message, string userMessage)
		{
			if (raiseExceptions) throw new AssertionException(message, userMessage);
			Debug.LogAssertion(userMessage == null ? message : message + "\n" + userMessage);
		}
		public static void IsTrue(bool condition) { IsTrue(condition, null); }
		public static void IsTrue(bool condition, string message) { if (!condition) Fail("Assertion failed. Value was False\nExpected: True", message); }
		public static void IsFalse(bool condition) { IsFalse(condition, null); }
		public static void IsFalse(bool condition, string message) { if (condition) Fail("Assertion failed. Value was True\nExpected: False", message); }
		public static void IsNotNull(object value) { IsNotNull(value, null); }
		public static void IsNotNull(object value, string message)
		{
			bool isNull = value == null || (value is Object && (Object)value == null);
			if (isNull) Fail("Assertion failed. Value was Null\nExpected: Value was not Null", message);
		}
		public static void IsNull(object value) { IsNull(value, null); }
		public static void IsNull(object value, string message)
		{
			bool isNull = value == null || (value is Object && (Object)value == null);
			if (!isNull) Fail("Assertion failed. Value was not Null\nExpected: Value was Null", message);
		}
		public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
		public static void AreEqual<T>(T expected, T actual, string message)
		{
			if (!EqualityComparer<T>.Default.Equals(actual, expected)) Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message);
		}
		public static void AreNotEqual<T>(T expected, T actual) { AreNotEqual(expected, actual, null); }
		public static void AreNotEqual<T>(T expected, T actual, string message)
		{
			if (EqualityComparer<T>.Default.Equals(actual, expected)) Fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message);
		}
	}
}
