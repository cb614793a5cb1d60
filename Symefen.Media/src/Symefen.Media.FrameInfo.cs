/*
 * Holds one name/value pair for display, plus a free-form type string that describes the value.
 * FrameList builds these through its Add overloads, and the tag engine interface returns them
 * grouped in a FrameList.
 */
using System;

namespace Symefen.Media
{
    /// <summary/>
    public class FrameInfo
    {
        /// <summary>
        /// Frame/Tag name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Frame/Tag value.
        /// </summary>
        public string Value;
        /// <summary>
        /// The type of the Value property.
        /// </summary>
        public string Type;

        /// <summary>
        /// Creates a new FrameInfo.
        /// </summary>
        /// <param name="FrameName">Frame/Tag name.</param>
        /// <param name="FrameValue">Frame/Tag value.</param>
        /// <param name="FrameType">The type of the Value property.</param>
        public FrameInfo(string FrameName, string FrameValue, string FrameType)
        {
            // The constructor stores all three strings exactly as given, with no null or empty
            // checks; the two-argument FrameList.Add passes an empty string as the type.
            this.Name = FrameName;
            this.Value = FrameValue;
            this.Type = FrameType;
        }
    }
}
