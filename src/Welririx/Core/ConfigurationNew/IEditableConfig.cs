namespace Welririx.Core.ConfigurationNew
{
    /// <summary>
    /// A configuration opened at one change level.
    /// </summary>
    public interface IEditableConfig
    {
        string PrettyName { get; }

        IEditableElement RootElement { get; }

        /// <summary>
        /// True after any change made through the elements, until the next Save.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// An independent copy to edit.
        /// </summary>
        IEditableConfig CreateWritableClone();

        /// <summary>
        /// Writes what this level changed, with the comment.
        /// </summary>
        void Save(string comment);
    }
}
