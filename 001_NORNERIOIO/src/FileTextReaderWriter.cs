/*
 * Thin wrappers for reading a whole text file and for writing a string to a file.
 */
using System;
using System.IO;
using System.Text;

namespace NORNERIO.IO
{
    public class FileTextReaderWriter
    {
        /// <summary>
        /// Returns false with text null when the file is missing; otherwise it returns true with
        /// the whole content, read through File.OpenText.
        /// </summary>
        public static bool TryReadToEnd(string path, out string text)
        {
            text = null;
            if (!File.Exists(path))
                return false;

            using (StreamReader reader = File.OpenText(path))
            {
                text = reader.ReadToEnd();
                return true;
            }

        }

        /// <summary>
        /// Replaces any existing file; the encoding is StreamWriter's default, UTF-8 without a byte
        /// order mark.
        /// </summary>
        public static void WriteTextToFile(string text, string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.Write(text);
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// With append true the text goes to the end of an existing file; a missing file is created
        /// either way.
        /// </summary>
        public static void WriteTextToFile(string text, bool append, Encoding encoding, string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName, append, encoding))
                {
                    sw.Write(text);
                }
            }
            catch (Exception) { throw; }
        }
    }
}
