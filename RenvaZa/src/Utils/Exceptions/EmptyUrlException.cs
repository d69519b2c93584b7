/*
 * Thrown by the share services when the link URL is blank.
 */
using System;

namespace RenvaZa.Utils.Exceptions
{
    public class EmptyUrlException : Exception
    {
        public EmptyUrlException()
            : base("ShareUrl is empty")
        {
        }
    }
}
