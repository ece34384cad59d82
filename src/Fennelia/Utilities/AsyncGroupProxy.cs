/*
 * Completes once every Async in the given sequence has completed, by having each one call back
 * into a check of the whole list.
 */
using System.Collections.Generic;

namespace Fennelia.Utilities
{
	/// <summary>
	/// Creates a proxy for a group of Async objects;
	/// </summary>
	internal class AsyncGroupProxy : Async
	{
		private List<Async> _asyncs;
		
		public AsyncGroupProxy(IEnumerable<Async> asyncs)
		{
			_asyncs = new List<Async>(asyncs);
			// An empty group completes at once, since no callback would ever fire.
			if (_asyncs.Count == 0)
			{
				Complete();
				return;
			}

			for (var i = 0; i < _asyncs.Count; i++)
			{
				_asyncs[i].Wait(CheckCompletion);
			}
		}

		private void CheckCompletion()
		{
			for (var i = 0; i < _asyncs.Count; i++)
			{
				if (_asyncs[i].IsCompleted == false)
				{
					return;
				}
			}
			Complete();
		}
	}
}
