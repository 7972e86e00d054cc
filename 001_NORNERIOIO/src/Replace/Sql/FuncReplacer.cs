/*
 * Rewrites a CREATE FUNCTION script so that it runs whether or not the function exists. Before the
 * first line it emits a guard that creates a placeholder function when INFORMATION_SCHEMA.ROUTINES
 * has none of that name. It then turns the first line's CREATE into ALTER. Later lines pass
 * through unchanged, and ReplaceEnd appends the configured end command between GO separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNERIO.IO.Replace;
using NORNERIO.IO.Replace.Sql.SqlReplaceExt;

namespace NORNERIO.IO.Replace.Sql
{
    public class FuncReplacer : ObjectOnFirstLineReplacer
    {
        private readonly string _fullName;
        private IEndCommands _endCommands;
        public FuncReplacer(string obj, IEndCommands endCommands)
        {
            // _fullName keeps the name as given, for the placeholder CREATE. ObjectName, as
            // returned by ReplaceBracketAndDot, is used by the catalog lookup and the end command.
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
                // Single quotes are doubled so that the name stays inside the SQL string literal;
                // the exec text gets the same treatment.
                string objExistsString = string.Format("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE SPECIFIC_NAME = '{0}' AND ROUTINE_TYPE = 'FUNCTION') ",
                    this.ObjectName.Replace("'", "''"));
                result.Add(objExistsString);
                result.Add("BEGIN");
                result.Add(string.Format("exec('CREATE FUNCTION {0}() RETURNS BIT AS BEGIN RETURN 0 END')", this._fullName.Replace("'", "''")));
                result.Add("END");
                result.Add("SET ANSI_NULLS, ANSI_WARNINGS, QUOTED_IDENTIFIER ON");
                // GO ends the batch because ALTER FUNCTION must be the first statement in its
                // batch.
                result.Add("GO");
                // Only the first line passed in is rewritten, so a CREATE keyword on a later line
                // stays CREATE.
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
