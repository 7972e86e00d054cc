/*
 * Turns a stored procedure script into one that runs whether or not the procedure already exists.
 * On the first line it emits a guarded stub CREATE, a settings line and GO, then the first line as
 * changed by ReplaceCreateWithAlter. Later lines pass through unchanged. The OnFirstLine flag, set
 * in the constructor and cleared after the first line, drives the choice. ReplaceEnd appends an
 * end command formatted with the object name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNERIO.IO.Replace.Sql.SqlReplaceExt;

namespace NORNERIO.IO.Replace.Sql
{
    public class SPReplacer : ObjectOnFirstLineReplacer
    {
        #region Con
        /// <summary>
        /// The full object text is kept for the stub CREATE, while ObjectName feeds the existence
        /// check and end command.
        /// </summary>
        public SPReplacer(string obj, IEndCommands endCommands)
        {
            _fullName = obj;
            ObjectName = SqlReplaceExt.SqlReplaceExt.ReplaceBracketAndDot(obj);
            _endCommands = endCommands;
            OnFirstLine = true;
        }
        #endregion

        #region Public Override
        public override IEnumerable<string> ReplaceLine(string line)
        {
            List<string> retVals = new List<string>();

            if (OnFirstLine)
            {
                // Single quotes are doubled so the name fits inside a SQL string literal: O'Brien
                // becomes 'O''Brien'. A null name formats as empty.
                string spTestExists = string.Format(
                    "IF NOT EXISTS (" +
                    "SELECT 1 FROM INFORMATION_SCHEMA.ROUTINES " +
                    "WHERE ROUTINE_NAME = '{0}' AND ROUTINE_TYPE = 'PROCEDURE')",
                    ObjectName == null ? null : ObjectName.Replace("'", "''"));

                retVals.Add(spTestExists);
                retVals.Add("BEGIN");
                // CREATE PROCEDURE must start its own batch, so here it runs through exec inside
                // the IF block.
                retVals.Add(string.Format(
                    "exec('CREATE PROCEDURE {0} AS BEGIN SET NOCOUNT ON; END') ",
                    _fullName == null ? null : _fullName.Replace("'", "''")));
                retVals.Add("END");

                retVals.Add("SET ANSI_NULLS, ANSI_WARNINGS, QUOTED_IDENTIFIER ON");
                // GO ends the batch so the statement from the first line starts a fresh one.
                retVals.Add("GO");

                // Only the first line is rewritten.
                line = line.ReplaceCreateWithAlter();

                retVals.Add(line);

                OnFirstLine = false;
            }
            else
            {
                retVals.Add(line);
            }

            return retVals;
        }

        public override IEnumerable<string> ReplaceEnd()
        {
            // The leading GO closes the procedure body. {0} in the end command receives ObjectName
            // without quote escaping.
            return new List<string>
            {
                "GO",
                string.Format(_endCommands.ObjExistsEndCommand, ObjectName),
                "GO"
            };
        }

        #endregion

        #region Members
        IEndCommands _endCommands;
        readonly string _fullName;
        #endregion
    }
}
