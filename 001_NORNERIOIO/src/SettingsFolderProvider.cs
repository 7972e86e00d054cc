/*
 * A folder provider whose folder is the settings folder path, read once at construction.
 */
using NORNERIO.Utility;

namespace NORNERIO.IO
{
    public class SettingsFolderProvider: FolderProviderBase
    {
        
        public SettingsFolderProvider():base(SettingsHelper.GetSettingsFolderPath())
        {
            
        }
    }
}
