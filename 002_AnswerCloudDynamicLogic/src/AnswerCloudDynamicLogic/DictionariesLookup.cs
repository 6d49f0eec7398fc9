/*
 * Reports, for one word, whether each dictionary in SearchIndex.WordIndex holds it, as one row per
 * dictionary with its key and a bool. Matching uses the lower-cased word.
 */
using System.Collections.Generic;
using System.Data;
using AnswerCloudKnownObjects;

namespace AnswerCloudDynamicLogic
{
	// The dictionaries are the word indexes that SkepticClassifier.LoadFromDB loads.
	public static class DictionariesLookup
	{
		public static void ValidateWordAgainstDictionaries(string word, ref DataSet result)
		{
			DataTable table = result.Tables.Add("ValidateWord");
			table.Columns.Add("dictionary");
			table.Columns.Add("valid", typeof(bool));
			// Before any load WordIndex is empty, so the table is added with no rows.
			foreach (KeyValuePair<string, Dictionary<string, int>> index in SearchIndex.Indexes.WordIndex)
			{
				table.Rows.Add(index.Key, index.Value.ContainsKey(word.ToLower()));
			}
		}
	}
}
