/*
 * An exception for a failed asset load, keeping the cause as its inner exception.
 */
using System;

namespace Rendania
{
    public class AssetLoadingException : Exception
    {
        public AssetLoadingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
