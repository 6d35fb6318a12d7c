/*
 * Carries a search's result data from the query action to subscribers of its outcome event.
 */
using System;
using Zaltenor.MV.Jobs;

namespace Zaltenor.MV.Actions
{
	/**
	 * The event argument used by clients of ActionQueryIndexedMail
	 * who wish to receive results of a search.
	 */
	public class SearchOutcomeAcknowledgedEventArgs : EventArgs
	{
		public QueryIndexedResultData QueryIndexedResultData { get; set; }
	}
}
