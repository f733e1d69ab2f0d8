using System.Linq.Expressions;
#if UNITY_5
using UnityEngine;
#endif
namespace NorneVio 
{
    public class PALogLevel
    {
        public const int None = 100000;
        public const int Debug = 30000;
        public const int Info = 40000;
        public const int Warn = 60000;
        public const int Error = 70000;

        internal static string LevelToString(int paLogLevel)
        {
            string returnValue = string.Empty;
            switch (paLogLevel)
            {
                case None:
                    returnValue = "NONE";
                    break;
                case Debug:
                    returnValue = "DEBUG";
                    break;
                case Warn:
                    returnValue = "WARN";
                    break;
                case Info:
                    returnValue = "INFO";
                    break;
                case Error:
                    returnValue = "ERROR";
                    break;
                default:
                    returnValue = "DEFAULT";
                    break;
            }
            return returnValue;
        }
    }
}
