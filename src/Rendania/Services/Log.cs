/*
 * Thin wrappers forwarding to Unity's Debug logging, with or without a context object that the
 * message is tied to in the editor.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Rendania.Services
{
    public static class Log
    {
        public static void Info(object message) => Debug.Log(message);

        public static void Info(object message, Object context) => Debug.Log(message, context);

        public static void Warning(object message) => Debug.LogWarning(message);

        public static void Warning(object message, Object context) => Debug.LogWarning(message, context);

        /// <summary>
        /// Unlike Info and Warning, the one-argument Error takes only a string.
        /// </summary>
        public static void Error(string message) => Debug.LogError(message);

        public static void Error(object message, Object context) => Debug.LogError(message, context);

        /// <summary>
        /// Error(Exception) and Exception(Exception) log in the same way, through
        /// Debug.LogException.
        /// </summary>
        public static void Error(Exception exception) => Debug.LogException(exception);

        public static void Exception(Exception exception) => Debug.LogException(exception);

        public static void Exception(Exception exception, Object context) => Debug.LogException(exception, context);
    }
}
