/*
 * Wraps a CREATE TABLE script in an IF NOT EXISTS block, so the table is created only when
 * INFORMATION_SCHEMA.TABLES has no table of that name. The first line is kept as is after the IF
 * and BEGIN, and later GO lines become empty lines. ReplaceEnd closes the block with the end
 * commands for both branches.
 */
using NORNERIO.IO.Replace;
using NORNERIO.IO.Replace.Sql.SqlReplaceExt;
using System;
using System.Collections.Generic;

namespace NORNERIO.IO.Replace.Sql
{
    public class TableReplacer : ObjectOnFirstLineReplacer
    {
        private IEndCommands _endCommands;
        public TableReplacer(string obj, IEndCommands endCommands)
        {
            
            this.ObjectName = obj.ReplaceBracketAndDot();
            _endCommands = endCommands;
            this.OnFirstLine = true;
        }

        public override IEnumerable<string> ReplaceLine(string line)
        {
            List<string> result = new List<string>();

            if (OnFirstLine)
            {
               
                // The lookup is by table name only, without a schema.
                string objExistsString = string.Format("IF NOT(EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.TABLES TT WHERE TT.TABLE_NAME =  '{0}'))",
                    this.ObjectName.Replace("'", "''"));
                result.Add(objExistsString);
                result.Add("BEGIN");

                result.Add(line);
                OnFirstLine = false;
            }    
            else
            {
                // GO lines are dropped because a batch break inside BEGIN ... END would split the
                // IF block. The match ignores case and surrounding spaces, so "  go " is dropped
                // but "GO 2" is kept.
                string upline = line.Trim().ToUpper();
                switch(upline)
                {
                    case "GO":
                    result.Add("");
                    break;
                    default:
                    result.Add(line);
                    break;
                }
            }
            return result;
        }

        public override IEnumerable<string> ReplaceEnd()
        {
            // ObjExistsEndCommand runs in the branch that has just created the table.
            // ObjNoExistsEndCommand runs in the ELSE branch, taken when the table was already
            // there.
            List<string> list = new List<string>()
            {
                string.Format(_endCommands.ObjExistsEndCommand, this.ObjectName),
                "END",
                "ELSE",
                "BEGIN",
                string.Format(_endCommands.ObjNoExistsEndCommand, this.ObjectName),                
                "END"
            };

            return list;
        }

    }
}
