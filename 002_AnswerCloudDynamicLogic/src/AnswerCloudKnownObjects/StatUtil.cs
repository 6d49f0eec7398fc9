/*
 * Builds the small data sets that requests return, either a one-row status table reading OK or one
 * row with an exception's message and stack. HandleException instead appends to the shared
 * SearchIndex error log and also records the exception's type name.
 */
using System;
using System.Data;

namespace AnswerCloudKnownObjects
{
	public static class StatUtil
	{
		public static DataSet OKDataset()
		{
			DataSet result = new DataSet();
			DataTable table = result.Tables.Add("Result");
			table.Columns.Add("status");
			table.Rows.Add("OK");
			return result;
		}

		public static DataSet ErrorDataset(Exception ex)
		{
			DataSet result = new DataSet();
			DataTable table = result.Tables.Add("Error");
			table.Columns.Add("message");
			table.Columns.Add("stack");
			table.Rows.Add(ex.Message, ex.StackTrace);
			return result;
		}

		// Logged exceptions are what the Statistics request returns as its "Exception Log".
		public static void HandleException(Exception ex)
		{
			SearchIndex.Indexes.ErrorsTable.Rows.Add(ex.Message, ex.StackTrace, ex.GetType().Name);
		}
	}
}
