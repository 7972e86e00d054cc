/*
 * Rewrites text from a reader/writer provider into that provider's writer; GetResult then returns
 * what was written. FirstLineStringChanger copies every line and applies the replace function only
 * to the first line, and only when the condition holds for it. Failures are caught and reported as
 * false, with Error set.
 */
using System;
using System.IO;

namespace NORNERIO.IO
{
    public abstract class StringChanger
    {
        protected IReaderWriterProvider _readerWriterProvider;
        public StringChanger(IReaderWriterProvider readerWriterProvider)
        {
            _readerWriterProvider = readerWriterProvider;
        }

        public Exception Error { get; protected set; }
        public abstract bool Change();
        public abstract string GetResult();
    }

    public class FirstLineStringChanger: StringChanger
    {
        private Func<string, string, string, string> _funcReplace;
        private string _whatReplace;
        private string _replaceString;
        protected StringCondition _condition;
        

        public FirstLineStringChanger(StringCondition condition, IReaderWriterProvider readerWriterProvider,
            Func<string, string, string, string> funcReplace, string whatReplace, string replaceString):
            base(readerWriterProvider)
        {
            _condition = condition;
            _funcReplace = funcReplace;
            _whatReplace = whatReplace;
            _replaceString = replaceString;
        }

       
      

        public override bool Change()
        {
            string s;
            // hit counts the lines read, so hit == 1 marks the first line; later lines are copied
            // unchanged even when they match the condition.
            long hit = 0;
            try
            {
                // Both are disposed when the block ends, so Change works once per provider; with
                // StringReaderWriterProvider a second call fails on the closed reader and returns
                // false.
                using (TextReader reader = _readerWriterProvider.Reader)
                using (TextWriter writer = _readerWriterProvider.Writer)
                {
                    while ((s = reader.ReadLine()) != null)
                    {
                        hit++;
                        if (_condition.IsConditionTrue(s) && hit == 1)
                        {
                            s = _funcReplace(s, _whatReplace, _replaceString);
                        }
                        // WriteLine ends every line, the last one included, with
                        // Environment.NewLine, so "a\nb" comes back as "a", NewLine, "b", NewLine.
                        writer.WriteLine(s);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.Error = ex;
                return false;
            }
        }

        public override string GetResult()
        {
            return _readerWriterProvider.GetWriteResult();
        }
    }
  
}
