using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace NorneVio
{
	public static class NaturalOrder
	{
		/// <summary>
		/// String order differently than natural order the combined 0-255 chars of double digits
		/// consider a sorting sequence G3, G31, GB4
		/// G31 compared to GB4
		/// '3' is 50 while 'b' is 98, thus 'G31' sorts after 'GB4' if treating the chars in a binary manner.
		/// Use of CurrentCulture makes this worse.
		/// 
		/// Also consider converting to a ludicrously long string with padding as per:
		/// http://stackoverflow.com/questions/248603/natural-sort-order-in-c-sharp
		/// </summary>
		/// <returns>The natural.</returns>
		/// <param name="items">Items.</param>
		/// <param name="selector">Selector.</param>
		/// <param name="stringComparer">String comparer.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		static public IEnumerable<T> OrderByNatural<T>(this IEnumerable<T> items, Func<T, string> selector, StringComparer stringComparer = null)
		{
			// Digit runs are left-padded to the longest run found in any item, so they compare by
			// length before value. For G3, G31 and GB4 the widest run is 2, giving keys G03, G31
			// and GB4.
			var regex = new Regex("\\d+", RegexOptions.Compiled);

			// Casting to int? makes Max return null instead of throwing when there are no items or
			// no digits. Padding to 0 then leaves every string unchanged. items is enumerated
			// twice.
			int maxDigits = items
				.SelectMany(i => regex.Matches(selector(i)).Cast<Match>().Select(digitChunk => (int?)digitChunk.Value.Length))
				.Max() ?? 0;

			return items.OrderBy(i => regex.Replace(selector(i), match => match.Value.PadLeft(maxDigits, '0')), stringComparer ?? StringComparer.CurrentCulture);
		}
	}
}
