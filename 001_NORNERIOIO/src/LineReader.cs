/*
 * Lazily enumerates the lines of a text source, with UTF-8 as the default encoding. Every
 * constructor reduces to a factory that opens a new TextReader. Each enumeration calls the factory
 * again and reads from the start, so enumerating twice opens the file or stream twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace NORNERIO.IO
{
    public sealed partial class LineReader : IEnumerable<string>
    {
        private readonly Func<TextReader> dataSource;

        public LineReader(Func<Stream> streamSource) : this(streamSource, Encoding.UTF8)
        {
        }

        public LineReader(string filename) : this(filename, Encoding.UTF8)
        {
        }

        public LineReader(Func<Stream> streamSource, Encoding encoding)
            : this(() => new StreamReader(streamSource(), encoding))
        {
        }

        public LineReader(string filename, Encoding encoding)
            : this(() => File.OpenRead(filename), encoding)
        {
        }

        public LineReader(Func<TextReader> dataSource)
        {
            this.dataSource = dataSource;
        }
        public IEnumerator<string> GetEnumerator()
        {
            // The reader is disposed when the loop ends, or when a consumer stops early and
            // disposes the enumerator, as foreach does on break.
            using (TextReader reader = dataSource())
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


    }
}
