/*
 * Small extensions for turning bytes into hex text, reading and dumping string-keyed object
 * dictionaries, sorting an ObservableCollection in place, and disposing or cancelling while
 * logging instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace NorneVio
	{
	public static class OtherExtension
		{
        static IPALog m_log;
        static IPALog log { get { if ( m_log == null ) { m_log = Logging.GetClassLogger( "" ); } return m_log; } }

        public static string ByteArrayToString(this byte[] byteArray)
            {
            // BitConverter yields text like "0A-FF", and removing the dashes gives "0AFF".
            return BitConverter.ToString(byteArray).Replace("-", "");
            }

        public static string GetValueToStringMissingSafe( this Dictionary<string, object> dict, string key)
            {
            string r = string.Empty;
            object val = null;
            try
                {
                // A missing key gives empty text; a null stored value throws on ToString, is
                // logged, and also gives empty text.
                if ( dict.TryGetValue( key, out val) )
                    {
                    r = val.ToString();
                    }
                }
            catch ( Exception ee )
                {
                EH.StdLogException( log, ee, ReflectionHelper.PrintNameVal( () => key, false ) );
                }
            return r;
            }

        public static string DumpDictionary(this Dictionary<string, object> ri)
            {
            string s = string.Empty;
            try
                {
                foreach ( string key in ri.Keys )
                    {
                    // A null value throws mid-loop; the exception is logged and the lines built so
                    // far are returned.
                    s += String.Format( "{0:15}  ---> {1} \r\n", key, ri[key].ToString() );
                    }
                }
            catch (Exception ee)
                {
                EH.StdLogException( log, ee );
                }
            return s;
            }

        public static void Sort<T>( this ObservableCollection<T> collection, System.Comparison<T> comparison )
			{
			var sortableList = new List<T>( collection );
			sortableList.Sort( comparison );

			for ( int i = 0; i < sortableList.Count; i++ )
				{
				// Each item is moved into slot i, so bound views see Move notifications rather
				// than a reset.
				collection.Move( collection.IndexOf( sortableList[i] ), i );
				}
			}

		public static void SafeDispose(this IDisposable obj)
			{
			try
				{
				obj.Dispose();
				}
			catch ( Exception ee ) 
				{
				EH.StdLogException( log, ee );
				}
			}

		public static void SafeCancel( this CancellationTokenSource obj )
			{
			try
				{
                // A null source is skipped, and an already disposed one is ignored without
                // logging.
                if(obj != null)
				{
                    obj.Cancel();
                }
				}
			catch ( ObjectDisposedException )
				{
				// no need to say anything
				}
			catch ( Exception ee )
				{
				EH.StdLogException( log, ee );
				}
			}
		}
	}
