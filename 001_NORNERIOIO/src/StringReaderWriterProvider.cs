/*
 * Serves a fixed string as the reader and collects output in a string writer, whose text
 * GetWriteResult returns. Each instance holds a single reader, so its text can be read only once.
 */
using NORNERIO.IO;
using System.IO;

namespace NORNERIO.IO
{
    public class StringReaderWriterProvider : IReaderWriterProvider
    {
        public StringReaderWriterProvider(string block)
        {
            Reader = new StringReader(block);
            Writer = new StringWriter();

        }

        public TextReader Reader { get; private set; }

        public TextWriter Writer { get; private set; }

        public string GetWriteResult()
        {
            return Writer.ToString();
        }
    }
}
