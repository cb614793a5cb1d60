using System;

namespace Symefen.Media
{
    /// <summary>
    /// Tag engine API functions and properties.
    /// </summary>
    public interface ITagIO
    {
        /// <summary>
        /// Array of Supported Files Extensions.
        /// </summary>
        string[] SupportedExt { get; }
        /// <summary>
        /// Load the data of a multimedia file into the Tag class.
        /// </summary>
        /// <param name="Tags">Tag instance of a multimedia file.</param>
        void Load(TagList Tags);
        /// <summary>
        /// Update a multimedia file with the data from the Tag class.
        /// </summary>
        /// <param name="Tags">Tag containing the data.</param>
        void Update(TagList Tags);
        /// <summary>
        /// Remove a multimedia file.
        /// </summary>
        /// <param name="Tags">Tag instance of a multimedia file.</param>
        void Remove(TagList Tags);
        /// <summary>
        /// Get the file Tags for display.
        /// </summary>
        FrameList FramesInfo(TagList Tags);
        /// <summary>
        /// Get the file technical Tags for display.
        /// </summary>
        FrameList TechnicalInfo(TagList Tags);
    }
}
