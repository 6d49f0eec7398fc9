using System;
using System.Collections.Generic;
using System.Data;

namespace AnswerCloudKnownObjects
{
	// The index state shared by all requests: SkepticClassifier.LoadFromDB fills it and the
	// Statistics request reports it. DateTime.MinValue means unset.
	public class SearchIndex
	{
		public static readonly SearchIndex Indexes = new SearchIndex();

		public string CurrentActivity = "Idle";
		public Dictionary<string, Dictionary<string, int>> WordIndex = new Dictionary<string, Dictionary<string, int>>();
		public int RecordsToLoadCount = 100000;
		public TimeSpan SelectTimeSpan;
		public TimeSpan BulkLoadTimeSpan;
		public int BulkLoadCount;
		public DateTime InitTime;
		public DateTime EndTime;
		public DataTable ErrorsTable = new DataTable("Errors") { Columns = { "message", "stack", "info" } };
	}
}
