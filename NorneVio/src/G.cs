/*
 * Lazily creates a shared TimeFixer on first read and hands back that instance afterwards.
 */
using System.Runtime.CompilerServices;
using QuasaVo;
namespace NorneVio {
	public class G {
		private static TimeFixer m_TimeFix;
		public static TimeFixer TimeFix
		{
			get
			{
				if (m_TimeFix == null)
					m_TimeFix = new TimeFixer();
				return m_TimeFix;
			}
		}
	}
}
