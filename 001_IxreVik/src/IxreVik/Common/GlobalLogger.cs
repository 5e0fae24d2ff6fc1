/*
 * Each method passes its message unchanged to the shared log field at the level its name gives,
 * without adding formatting or an exception argument.
 */
using TorteRa;
using Microsoft.Extensions.Logging;

namespace IxreVik.Common
{
    /// <summary>
    /// Static shortcuts that all write through one logger named IxreVik.Common.StaticLogger.
    /// </summary>
    public class GlobalLogger
    {
        /// <summary>
        /// The field is public and not readonly, so assigning another LogWrapper redirects every
        /// method below from then on.
        /// </summary>
        public static LogWrapper log = MyLogManager.GetLogger("IxreVik.Common.StaticLogger", true);

        public static void Debug(string msg)
        {
            log.Debug(msg);
        }
        public static void Info(string msg)
        {
            log.Info(msg);
        }
        public static void Warn(string msg)
        {
            log.Warn(msg);
        }
        public static void Error(string msg)
        {
            log.Error(msg);
        }

        public static void Fatal(string msg)
        {
            log.Fatal(msg);
        }
    }
}
