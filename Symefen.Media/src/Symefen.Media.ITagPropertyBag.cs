namespace Symefen.Media
{
    /// <summary>
    /// Tag property bag API functions and properties.
    /// </summary>
    public interface ITagPropertyBag
    {
        /// <summary>
        /// Load tag propery bag from a file.
        /// </summary>
        /// <param name="FileName">File name with path.</param>
        void Load(string FileName);
        /// <summary>
        /// Save tag property bag.
        /// </summary>
        void Save();
    }
}
