/*
 * Keeps only the most recent Size items in a ConcurrentQueue; GetContents returns a copied list,
 * oldest first.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace NorneVio
{
	public class FixedSizedQueue<T>
	{
		readonly ConcurrentQueue<T> queue = new ConcurrentQueue<T>();

		private static IPALog m_log = null;
		private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(); return m_log; } }

		public int Size { get; private set; }

		public FixedSizedQueue(int size)
		{
			Size = size;
		}

		public List<T> GetContents()
		{
			var ret = new List<T>();
			foreach (var it in queue)
			{
				ret.Add(it);
			}
			return ret;
		}

		public void Enqueue(T obj)
		{
			queue.Enqueue(obj);
			// Trims from the front, so with Size 3, enqueuing a fourth item drops the first.
			while (queue.Count > Size)
			{
				T outObj;
				queue.TryDequeue(out outObj);
			}
		}
	}
}
