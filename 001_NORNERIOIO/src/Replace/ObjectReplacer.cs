/*
 * Contract for line-by-line rewriters: ReplaceLine turns one input line into a sequence of output
 * lines, and ReplaceEnd supplies the lines to append at the end. OnFirstLine lets subclasses treat
 * the first line differently.
 */
using System;
using System.Collections.Generic;

namespace NORNERIO.IO.Replace
{
    public abstract class ReplacerBase
    {
        public abstract IEnumerable<string> ReplaceLine(string line);
        public abstract IEnumerable<string> ReplaceEnd();        

    }

    public abstract class ObjectReplacer : ReplacerBase
    {
        public String ObjectName { get; set; }

 
    }

    public abstract class ObjectOnFirstLineReplacer:ObjectReplacer
    {
        public bool OnFirstLine { get; protected set; }
    }

}
