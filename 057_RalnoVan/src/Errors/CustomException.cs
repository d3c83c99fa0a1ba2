/*
 * Defines a sealed exception type, internal to this assembly, that adds no message or data beyond
 * the base exception.
 */
using System;

namespace Errors
{
    internal sealed class CustomException : Exception
    {
        public CustomException()
            : base()
        {
        }
    }
}
