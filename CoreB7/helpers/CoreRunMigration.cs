using CoreB7.config;
using CoreB7.debug;

namespace CoreB7.helpers
{
    /// <summary>
    /// Brings a stored app cache of an older cache version up to CoreConfig.Cache_Version_Now.
    /// </summary>
    public static class CoreRunMigration
    {
        public static void Initialize()
        {
            int Cache_Version = CoreRun.Get<int>("Cache_Version");
            CoreLog.debug($"CoreRunMigration Cache_Version {Cache_Version} now {CoreConfig.Cache_Version_Now}", false);
            if (Cache_Version < CoreConfig.Cache_Version_Now)
            {
                // Keys stored by older versions keep their values; the version is moved on once.
                CoreRun.Save<int>("Cache_Version", CoreConfig.Cache_Version_Now);
            }
        }
    }
}
