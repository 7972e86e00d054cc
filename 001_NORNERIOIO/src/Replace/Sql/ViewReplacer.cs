/*
 * Rewrites a CREATE VIEW script so that it runs whether or not the view exists. A guard creates a
 * placeholder view when INFORMATION_SCHEMA.VIEWS has none of that name, and the first line's
 * CREATE becomes ALTER. Later lines pass through unchanged, and ReplaceEnd appends the configured
 * end command between GO separators.
 */
using NORNERIO.IO.Replace;
using NORNERIO.IO.Replace.Sql.SqlReplaceExt;
using System;
using System.Collections.Generic;

namespace NORNERIO.IO.Replace.Sql
{
    public class ViewReplacer : ObjectOnFirstLineReplacer
    {
        private readonly string _fullName;
        private IEndCommands _endCommands;
        public ViewReplacer(string obj, IEndCommands endCommands)
        {
            _fullName = obj;
            this.ObjectName = obj.ReplaceBracketAndDot();
            _endCommands = endCommands;
            this.OnFirstLine = true;
        }

        public override IEnumerable<string> ReplaceLine(string line)
        {
            List<string> result = new List<string>();
            if (OnFirstLine)
            {
                string objExistsString = string.Format("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.VIEWS WHERE table_name = '{0}') ",
                    this.ObjectName.Replace("'", "''"));
                result.Add(objExistsString);
                result.Add("BEGIN");
                // The placeholder has a single constant column, so the ALTER VIEW that follows
                // always finds a view to alter.
                result.Add(string.Format("exec('CREATE VIEW {0} AS SELECT 1 AS A')", this._fullName.Replace("'", "''")));
                result.Add("END");
                result.Add("SET ANSI_NULLS, ANSI_WARNINGS, QUOTED_IDENTIFIER ON");
                // GO ends the batch because ALTER VIEW must be the first statement in its batch.
                result.Add("GO");
                line = line.ReplaceCreateWithAlter();
                result.Add(line);

                OnFirstLine = false;

            }
            else
            {
                result.Add(line);
            }

            
            return result;
        }
        public override IEnumerable<string> ReplaceEnd()
        {
            List<string> result = new List<string>()
            {
                "GO",                    
                string.Format(_endCommands.ObjExistsEndCommand, this.ObjectName),
                "GO"
            };

            return result;
        
        }
    }
}
