/*
 * Keeps an ordered list of FrameInfo entries, addressed by index, on top of CollectionBase so tag
 * engines can return frames for display. Every Add overload appends to InnerList and returns the
 * new entry's zero-based position, and the indexer casts stored entries back to FrameInfo.
 */
using System;
using System.Collections;

namespace Symefen.Media
{
    /// <summary>
    /// List of FrameInfo (Frames/Tag) objects.
    /// </summary>
    public class FrameList : CollectionBase
    {
        /// <summary/>
        public FrameList() : base()
        {
        }

        /// <summary>
        /// Add a frame/tag to the list.
        /// </summary>
        /// <param name="FrameName">Frame/Tag name.</param>
        /// <param name="FrameValue">Frame/Tag value.</param>
        /// <param name="FrameType">The type of the Value property.</param>
        /// <returns>System.Int32</returns>
        public int Add(string FrameName, string FrameValue, string FrameType)
        {
            // InnerList.Add returns the position of the appended item, so the first frame added
            // returns 0 and the second returns 1.
            return this.InnerList.Add(new FrameInfo(FrameName, FrameValue, FrameType));
        }

        /// <summary>
        /// Add a frame/tag to the list.
        /// </summary>
        /// <param name="FrameName">Frame/Tag name.</param>
        /// <param name="FrameValue">Frame/Tag value.</param>
        /// <returns>System.Int32</returns>
        public int Add(string FrameName, string FrameValue)
        {
            // The type defaults to an empty string here, not null.
            return this.Add(FrameName, FrameValue, "");
        }

        /// <summary>
        /// Add a frame/tag from a FrameInfo object.
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public int Add(FrameInfo fi)
        {
            // Stores the given instance itself rather than building a new one, so later changes to
            // that object show up in the list.
            return this.InnerList.Add(fi);
        }

        /// <summary>
        /// Get or Set a FrameInfo on the specified line.
        /// </summary>
        public FrameInfo this[int i]
        {
            // An index outside 0 to Count-1 throws from the underlying list. Writes go straight to
            // InnerList, so CollectionBase's OnSet and OnValidate hooks are not called.
            get { return (FrameInfo)this.InnerList[i]; }
            set { this.InnerList[i] = value; }
        }
    }
}
