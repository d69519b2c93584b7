/*
 * Holds one shared, static IAbLog reference that any code can read or replace.
 */
using AbLog.Commons.Interfaces;

namespace AbLogHelper
{
    public class AbLogInstance
    {
        /// <summary>
        /// Null until some caller assigns it.
        /// </summary>
        public static IAbLog Instance { get; set; }
    }
}
