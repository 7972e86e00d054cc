namespace NORNERIO.IO
{
    /// <summary>
    /// Fajlok 'takarngatasanak' interafce-je.
    /// </summary>
    public interface IFileProvider
    {
        /// <summary>
        /// After this call, GetFullFileName should point at an existing file.
        /// </summary>
        void EnsureFileExists();

        /// <summary>
        /// Eleresi utat adja vissza
        /// </summary>
        string GetFullFileName();
    }
}
