/*
 * Picks a replacer from a line whose trimmed text matches the SQL object-name regex, branching on
 * the object kind in group 2. Non-matching lines go to GetAtypicalReplacer, which returns null by
 * default, so LineReplaceManager keeps asking on later lines.
 */
using System;
using System.Text.RegularExpressions;

namespace NORNERIO.IO.Replace.Sql
{
    public class SqlReplacerFactory : ReplacerFactory
    {
        #region Con
        public SqlReplacerFactory(IEndCommands endCommands)
        {
            _endCommands = endCommands;
        }
        #endregion

        #region Public Override
        public override ReplacerBase GetReplacer(string line)
        {
            Regex regex = RegexProvider.GetSqlObjectNameRegex();
            Match match = regex.Match(line.Trim());
            if (!match.Success)
                return GetAtypicalReplacer(line);

            // ToUpper makes the kind match case-insensitive, so "proc" and "Procedure" both select
            // SPReplacer.
            switch (match.Groups[2].Value.ToUpper())
            {
                case "PROC":
                case "PROCEDURE":
                    // The whole matched text, not just a group, is passed as the object.
                    return new SPReplacer(match.Value, _endCommands);
                case "TABLE":
                    return new TableReplacer(match.Value, _endCommands);
                case "FUNCTION":
                    return new FuncReplacer(match.Value, _endCommands);
                case "VIEW":
                    return new ViewReplacer(match.Value, _endCommands);
            }
            // A matching line with any other kind throws instead of returning null.
            throw new NotImplementedException();
        }
        #endregion

        #region Members
        IEndCommands _endCommands;
        #endregion
    }
}
