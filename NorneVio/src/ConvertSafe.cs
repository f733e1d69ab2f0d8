/*
 * Converts loosely typed values into Guid, numeric, bool, string and DateTime results without
 * letting conversion exceptions escape. Overloads that take a default return it when the
 * conversion throws. Out-parameter overloads return false and leave a zero or empty output. Guid,
 * string and file-time failures are logged through a lazily created class logger.
 */
using System;

namespace NorneVio
    {
    public class ConvertSafe
        {
        static IPALog m_log;
        static IPALog log { get { if ( m_log == null ) { m_log = Logging.GetClassLogger( "" ); } return m_log; } }

        /// <summary>
        /// A null o throws inside the try, so it is logged and the method returns false with
        /// Guid.Empty.
        /// </summary>
        public static bool ToGuid( object o, out Guid guid )
            {
            guid = Guid.Empty;
            try
                {
                guid = new Guid( o.ToString() );
                return true;
                }
            catch ( Exception ec )
                {
                log.WarnFormat( "Guid conversion failed {0}   {1}", o, ec );
                return false;
                }
            }

        public static decimal ToDecimal( object o, decimal nDefault )
            {
            decimal r = nDefault;
            try
                {
                // Convert.ToDecimal returns 0 for null, so null gives 0 rather than nDefault; text
                // like "abc" throws and keeps nDefault.
                r = Convert.ToDecimal( o );
                }
            catch
                {
                }
            return r;
            }

        public static int ToInt32( object o, int nDefault )
            {
            int r = nDefault;
            try
                {
                // Convert.ToInt32 rounds numeric values to even (2.5 gives 2) and returns 0 for
                // null, but the string "12.5" throws, which leaves nDefault.
                r = Convert.ToInt32( o );
                }
            catch
                {
                }
            return r;
            }

        public static long ToInt64( object o, long nDefault )
            {
            long r = nDefault;
            try
                {
                r = Convert.ToInt64( o );
                }
            catch
                {
                }
            return r;
            }

        public static double ToDouble( object o, double nDefault = 0D )
            {
            // A null o throws on ToString before TryParse runs, so r still holds nDefault; parsing
            // follows the current culture.
            double r = nDefault;
            try
                {
                // TryParse overwrites r with 0 on a parse failure, so the default is put back.
                if ( !Double.TryParse( o.ToString(), out r ) ) r = nDefault;
                }
            catch
                {
                }
            return r;
            }

        public static bool ToBool( object o, bool def )
            {
            bool b = def;
            try
                {
                if ( o == null ) return def;

                // Only the trimmed texts "1" and "0" map directly; any other text goes to
                // Boolean.TryParse, which accepts "true" or "false" in any letter case.
                if ( o != null && o.ToString().Trim() == "1" )
                    {
                    b = true;
                    }
                else if ( o != null && o.ToString().Trim() == "0" )
                    {
                    b = false;
                    }
                else
                    {

                    // An unparsable string gives def.
                    if ( !Boolean.TryParse( o.ToString(), out b ) ) b = def;
                    }
                }
            catch ( Exception )
                {
                }
            return b;
            }

        public static bool ToInt32( object o, out int nInt )
            {
            nInt = 0;
            try
                {
                nInt = Convert.ToInt32( o );
                return true;
                }
            catch
                {
                return false;
                }
            }

        public static bool ToInt64( object o, out long nInt )
            {
            nInt = 0;
            try
                {
                nInt = Convert.ToInt64( o );
                return true;
                }
            catch
                {
                return false;
                }
            }

        public static bool ToString( object o, out string sOut )
            {
            sOut = string.Empty;
            try
                {
                // A null o throws here; the failure is logged with an is-null flag and sOut stays
                // empty.
                sOut = o.ToString();
                return true;
                }
            catch ( Exception e )
                {
                log.WarnFormat( "Failed converting object to string - isnull {0}   {1}", o == null, e );
                return false;
                }
            }

        public static bool ToInt64FromHex( string p, out long nInt )
            {
            nInt = 0;
            try
                {
                // "ff" gives 255; sixteen digits are read as two's complement, so
                // "FFFFFFFFFFFFFFFF" gives -1; non-hex text returns false.
                nInt = Convert.ToInt64( p,16 );
                return true;
                }
            catch
                {
                return false;
                }
            }

        public static DateTime ToDateTimeUtcFromFileTimeUtc( object p )
            {
            DateTime dt = G.TimeFix.UtcNow;
            try
                {
                // The unboxing cast succeeds only when p is a boxed ulong; a boxed long or int
                // throws InvalidCastException, which is logged and leaves dt at the time read
                // before the try.
                dt = DateTime.FromFileTimeUtc( (long)((ulong)p) );
                }
            catch(Exception ee)
                {
                EH.StdLogException( log, ee, ReflectionHelper.PrintNameVal( () => p, false ) );
                }
            return dt;
            }
        }
    }
