namespace NORNERIO.IO
{
    public interface IFileCreator
    {
        /// <summary>
        /// Checks if file exists.
        /// </summary>
        /// <param name="fileName">Name.</param>
        /// <returns>True, if file exists.</returns>
        bool IsFileExistsAndCorrect(string fileName);


        /// <summary>
        /// Creates a file.
        /// </summary>
        void Create(string fileName);

        /// <summary>
        /// Maps a bare file name to the full path where it is created.
        /// </summary>
        string GetFullFilePath(string fileName);
    }
}
