using System;

namespace Symefen.Media
{
    /// <summary>
    /// Exception occurs on all Symefen Tag Library methods.
    /// </summary>
    public class Warning : Exception
    {
        /// <summary>
        /// Create a new instance of the Warning exception.
        /// </summary>
        /// <param name="message">Error message associated with the exception.</param>
        public Warning(string message)
            : base(message)
        {

        }
    }
}
