/*
 * Returns an assembly's types, falling back to the ones that did load when some cannot, after
 * logging each loader exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NorneVio
	{
	public static class ReflectionExtensions
		{
		static IPALog m_log;
		static IPALog log { get { if ( m_log == null ) { m_log = Logging.GetClassLogger( "" ); } return m_log; } }

		public static IEnumerable<Type> GetLoadableTypes( this Assembly assembly )
			{

			IEnumerable<Type> types;
			try
				{
				types = assembly.GetTypes();
				}
			catch ( ReflectionTypeLoadException e )
				{
				foreach ( Exception ltex in e.LoaderExceptions )
					log.Error( " Loading assembly types " + assembly.FullName + " MESSAGE " + ltex.Message + "  TOSTRING  " + ltex.ToString() + " " );
				// Types holds null for each type that failed to load, so those entries are
				// filtered out.
				types = e.Types.Where( t => t != null );
				}

			return types;
			}
		}
	}
