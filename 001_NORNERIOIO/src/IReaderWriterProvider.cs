/*
 * Supplies a paired TextReader and TextWriter plus a string write result.
 */
using System.IO;

namespace NORNERIO.IO
{
    public interface IReaderWriterProvider
    {
        TextReader Reader { get; }
        TextWriter Writer { get;  }

        string GetWriteResult();
    }
}
