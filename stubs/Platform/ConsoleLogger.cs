// Stand-in for the platform app's logger: the app hands a BaseSimplePaLogger subclass in as
// Logging.AppLogger. This one writes to the console through the base class.
namespace NorneVio.Platform
{
    public class ConsoleLogger : BaseSimplePaLogger
    {
        public ConsoleLogger(string loggerName = "App")
        {
            LoggerName = loggerName;
        }

        public override IPALog GetLogger(string loggerName)
        {
            return new ConsoleLogger(loggerName);
        }

        public override IPALog GetSubLogger(string logID)
        {
            return new ConsoleLogger(LoggerName + "." + logID);
        }
    }
}
