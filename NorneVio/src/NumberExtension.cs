/*
 * Extension helpers for clamping ints, formatting byte counts as comma-grouped, KB, MB or GB text,
 * and computing completion percentages. GetFriendly picks the unit by size and delegates to the
 * unit formatters. The percent helpers return 0 whenever the total is not positive. Formatting and
 * percent failures are caught and logged, leaving the plain number or 0.
 */
using System;

namespace NorneVio
	{
	public static class NumberExtension
		{
        static IPALog m_log;
        static IPALog log { get { if ( m_log == null ) { m_log = Logging.GetClassLogger( "" ); } return m_log; } }

        /// <summary>
        /// When you work with C# the generic number variable is date type Int32.
        /// This class continue the tradition to have this function for imposing a range limit of value.
        /// </summary>
        /// <param name="value">Actual value for this given number</param>
        /// <param name="inclusiveMinimum">Inclusive Minimum for this given number</param>
        /// <param name="inclusiveMaximum">Inclusive Maximum for this given number</param>
        public static int LimitToRange( this int value, int inclusiveMinimum, int inclusiveMaximum )
			{
			// The minimum is checked first, so with a reversed range of 10 to 5 the value 7 maps
			// to 10 and the value 12 maps to 5.
			if ( value < inclusiveMinimum ) { return inclusiveMinimum; }
			if ( value > inclusiveMaximum ) { return inclusiveMaximum; }
			return value;
			}

		public static string GetWithCommas( this long num )
			{
			string r = num.ToString();
			try
				{
				// Group separators come from the current culture; under comma grouping, 1234567
				// becomes "1,234,567".
				r = string.Format( "{0:n0}", num );
				}
			catch ( Exception e )
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => num, false ) );
				}
			return r;
			}

		public static string GetMb( this long num )
			{
			string r = num.ToString();

			try
				{
				// 1572864 / 1024 / 1024 = 1.5, formatted as "1.5 MB"; decimal division keeps the
				// fraction.
				decimal d = ( ( decimal )num ) / 1024 / 1024;
				string ds = d.ToString( "#,###0.0" );
				r = ( String.Format( "{0} MB", ds ) );
				}
			catch ( Exception e )
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => num, false ) );
				}
			return r;

			}

		public static string GetKb( this long num )
			{
			string r = num.ToString();
			try
				{
				decimal d = ( ( decimal )num ) / 1024;
				// Shows whole kilobytes only: 2048 gives "2 KB".
				string ds = d.ToString( "#,####0" );
				r = ( String.Format( "{0} KB", ds ) );
				}
			catch ( Exception e )
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => num, false ) );
				}
			return r;
			}

		public static string GetGb( this long num )
			{
			string r = num.ToString();
			try
				{
				decimal d = ( ( decimal )num ) / 1024 / 1024 / 1024;
				string ds = d.ToString( "#,###0.0" );
				r = ( String.Format( "{0} GB", ds ) );
				}
			catch ( Exception e)
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => num, false ) );
				}
			return r;
			}

		public static string GetFriendly( this int n )
			{
			return GetFriendly( ( long )n );
			}

		public static string GetFriendly( this long p )
			{
			string ret = p.ToString();

			// The thresholds are strict, so exactly 1024 prints "1024 bytes" and 1025 goes to
			// GetKb as "1 KB".
			if ( p > ( 1024 * 1024 * 1024 ) )
				{
				ret = string.Format( "{0}", p.GetGb() );
				}
			else if ( p > ( 1024 * 1024 ) )
				{
				ret = string.Format( "{0}", p.GetMb() );
				}
			else if ( p > ( 1024 ) )
				{
				ret = string.Format( "{0}", p.GetKb() );
				}
			else
				ret = string.Format( "{0} bytes", p );
			return ret;
			}

		public static int PercentDone( long totalCount, long soFarDoneCount )
			{
			int n = 0;

			try
				{
				if ( totalCount >  0 )
					{
					// The percentage is computed from the remaining share: total 200 and done 50
					// give 150/200 = 75%, so 100 - 75 = 25.
					n = 100 - Convert.ToInt32( ( ( ( float )( totalCount - soFarDoneCount ) / ( float )totalCount ) * 100f ) );
					}
				}
			catch ( Exception e )
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => totalCount, false ), ReflectionHelper.PrintNameVal( () => soFarDoneCount, false ) );
				}
			return n;
			}

		public static int GetPercentDoneInt( this long totalNeeded, long totalDoneSoFar )
			{
			int r = 0;
			try
				{
				if ( totalNeeded > 0 )
					{
					// Uses the direct ratio, so 50 of 200 gives 25. A ratio too large for int
					// makes Convert throw, which is logged and returns 0.
					r = Convert.ToInt32( ( ( ( float )totalDoneSoFar / ( float )totalNeeded ) * 100f ) );
					}
				}
			catch ( Exception e )
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => totalNeeded, false ), ReflectionHelper.PrintNameVal( () => totalDoneSoFar, false ) );
				}
			return r;
			}

		public static float PercentDoneAsFloat( long totalCount, long soFarDoneCount )
			{
			float n = 0f;

			try
				{
				if ( totalCount > 0 )
					{
					// Returns a fraction, not a percent: 50 of 200 gives 0.25.
					n = ( ( float )soFarDoneCount / ( float )totalCount );
					}
				}
			catch ( Exception e )
				{
				EH.StdLogException( log, e, ReflectionHelper.PrintNameVal( () => totalCount, false ), ReflectionHelper.PrintNameVal( () => soFarDoneCount, false ) );
				}
			return n;
			}
		}
	}
