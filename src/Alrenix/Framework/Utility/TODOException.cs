/*
 * An exception type that only passes its message to the base class.
 */
using System;

namespace Alrenix.Framework.Utility
{
    public class TODOException : Exception
    {
        public TODOException(string message) : base(message)
        {
        }
    }
}
