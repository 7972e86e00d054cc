namespace NORNERIO.IO.Replace.Sql
{
    /// <summary>
    /// program futasanak vegere teendo parancsok
    /// </summary>
    public interface IEndCommands
    {
         /// <summary>
         /// Format strings whose {0} receives an object name.
         /// </summary>
         string ObjExistsEndCommand { get; }
         string ObjNoExistsEndCommand { get; }
    }
}
