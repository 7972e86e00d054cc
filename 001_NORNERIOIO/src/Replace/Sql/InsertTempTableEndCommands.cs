/*
 * Holds two composite format strings for closing lines, where {0} becomes the object name.
 * TableReplacer uses both; FuncReplacer and ViewReplacer use ObjExistsEndCommand.
 */
namespace NORNERIO.IO.Replace.Sql
{
    public class InsertTempTableEndCommands: IEndCommands
    {
        public InsertTempTableEndCommands(string objExistsEndCommand, string objNoExistsEndCommand)
        {
            ObjExistsEndCommand = objExistsEndCommand;
            ObjNoExistsEndCommand = objNoExistsEndCommand;
        }
        public string ObjExistsEndCommand
        {
            get;
            private set;

        }
        public string ObjNoExistsEndCommand
        {
            get;
            private set;

        }
    }
}
