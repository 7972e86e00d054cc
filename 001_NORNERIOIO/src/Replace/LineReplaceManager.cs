/*
 * Streams lines from the reader to the writer through one replacer obtained from the factory.
 * Lines read before any replacer is found are not written, and once one is found it handles every
 * remaining line. Its ReplaceEnd lines are appended last; if no replacer is ever found, nothing is
 * written.
 */
using System.IO;

namespace NORNERIO.IO.Replace
{
    public class LineReplaceManager
    {
        #region Con
        public LineReplaceManager(TextReader reader, TextWriter writer, ReplacerFactory replacerFactory)
        {
            _reader = reader;
            _writer = writer;
            _replacerFactory = replacerFactory;
        }
        #endregion

        #region Public
        public void Replace()
        {
            string line;
            ReplacerBase replacer = null;
            while ((line = _reader.ReadLine()) != null)
            {
                // The factory is asked again on each line until it returns a non-null replacer,
                // which is then kept.
                if (replacer == null)
                    replacer = _replacerFactory.GetReplacer(line);

                if (replacer != null)
                {
                    var replacerVals = replacer.ReplaceLine(line);
                    // One input line may become several output lines, as with the header block
                    // SPReplacer emits.
                    foreach (string val in replacerVals)
                    {
                        _writer.WriteLine(val);
                    }
                }
            }

            if (replacer != null)
                foreach (string val in replacer.ReplaceEnd())
                {
                    _writer.WriteLine(val);
                }
        }
        #endregion

        #region Members
        TextReader _reader;
        TextWriter _writer;
        ReplacerFactory _replacerFactory;
        #endregion
    }
}
