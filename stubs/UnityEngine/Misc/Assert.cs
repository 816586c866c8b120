// Stand-in for Unity's UnityEngine.Assertions: a failed assertion throws AssertionException, as in Unity's
// development builds (player release builds only log it).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        readonly string userMessage;

        public AssertionException(string message, string userMessage) : base(message) => this.userMessage = userMessage;

        public override string Message => userMessage == null ? base.Message : base.Message + "\n" + userMessage;
    }

    public static class Assert
    {
        static void Fail(string message, string userMessage) => throw new AssertionException(message, userMessage);

        static bool IsNullValue(object value) => value is Object o ? o == null : value == null;

        public static void IsTrue(bool condition) => IsTrue(condition, null);

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
                Fail("Value was False\nExpected: True", message);
        }

        public static void IsFalse(bool condition) => IsFalse(condition, null);

        public static void IsFalse(bool condition, string message)
        {
            if (condition)
                Fail("Value was True\nExpected: False", message);
        }

        public static void IsNull<T>(T value, string message) where T : class
        {
            if (!IsNullValue(value))
                Fail($"Value was not Null\nExpected: Null (was {value})", message);
        }

        public static void IsNotNull<T>(T value) where T : class => IsNotNull(value, null);

        public static void IsNotNull<T>(T value, string message) where T : class
        {
            if (IsNullValue(value))
                Fail("Value was Null\nExpected: not Null", message);
        }

        static bool AreEqualValues<T>(T expected, T actual)
            => expected is Object || actual is Object ? (expected as Object) == (actual as Object) : EqualityComparer<T>.Default.Equals(expected, actual);

        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
            if (AreEqualValues(expected, actual))
                Fail($"Values are equal.\nExpected: {expected} != {actual}", message);
        }
    }
}
