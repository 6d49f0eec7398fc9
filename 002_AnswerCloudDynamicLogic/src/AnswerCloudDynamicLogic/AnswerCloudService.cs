/*
 * Routes a request type and its loosely typed parameters to a handler and returns the outcome as a
 * DataSet. Classification and word validation are handed to other classes, ping returns an OK set,
 * and init reloads the classifier from the database. Statistics are read from the shared
 * SearchIndex.Indexes counters and error table, and word statistics are counted from text passed
 * in the parameters. Any exception and any unknown request type are logged through
 * StatUtil.HandleException and returned as an error DataSet.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using AnswerCloudKnownObjects;
using atyp=AnswerCloudKnownObjects.enums;

namespace AnswerCloudDynamicLogic
{
	public class AnswerCloudService
	{

		/// <summary>
		/// For WordsStatistics, parms[0] is the text, parms[1] the number of words to list, an
		/// optional parms[2] equal to "LeastCommonWords" selects the rarest words, and an optional
		/// parms[3] is the minimum count a word needs.
		/// </summary>
		public DataSet GetServiceData(atyp.RequestType RequestType, params object[] parms)
		{
			DataSet result;
			try
			{
				result = new DataSet();
				int minimumCount;
				if (RequestType == atyp.RequestType.SkepticClassify)
				{
					result = new SkepticClassifier(parms).Result;
				}
				else
				{
					if (RequestType == atyp.RequestType.Ping)
					{
						// Ping and InitClassifier return early, while the other branches fall
						// through to the shared return at the end.
						result = StatUtil.OKDataset();
						return result;
					}
					if (RequestType == atyp.RequestType.InitClassifier)
					{
						// An information entry is written to the event log before the classifier
						// is reloaded.
						EventLog.WriteEntry("Application Error", "Init Classifier dyn logic", System.Diagnostics.EventLogEntryType.Information);
						SkepticClassifier.LoadFromDB();
						result = StatUtil.OKDataset();
						return result;
					}
					DataTable table;
					if (RequestType == atyp.RequestType.Statistics)
					{
						 table = new DataTable();
						table.Columns.Add("name");
						table.Columns.Add("value");
						result.Tables.Add(table);
						table.TableName = "Statistics";
						result.Tables[0].Rows.Add(new object[]
                           {
                             "Current Activity",
                              SearchIndex.Indexes.CurrentActivity
                           });
						try
						{
							// If reading the word indexes throws, the error is logged and the
							// remaining statistics rows are still added.
							foreach (string key in SearchIndex.Indexes.WordIndex.Keys)
							{
								if (SearchIndex.Indexes.WordIndex.ContainsKey(key))
								{
									result.Tables[0].Rows.Add(new object[]
                                         {
                                             key + " Word Index Size",
                                             SearchIndex.Indexes.WordIndex[key].Count
                                         });
								}
							}
						}
						catch (Exception ex)
						{
							StatUtil.HandleException(ex);
						}
						result.Tables[0].Rows.Add(new object[]
                          {
                             " Max Records To Load ",
                              SearchIndex.Indexes.RecordsToLoadCount
                          });
						result.Tables[0].Rows.Add(new object[]
                          {
                             "Select ms.",
                              SearchIndex.Indexes.SelectTimeSpan.TotalMilliseconds
                          });
						result.Tables[0].Rows.Add(new object[]
                          {
                              SearchIndex.Indexes.BulkLoadCount + " Load ms.",
                              SearchIndex.Indexes.BulkLoadTimeSpan.TotalMilliseconds
                          });
						// DateTime.MinValue marks an unset time, and its row is left out.
						if (!SearchIndex.Indexes.InitTime.Equals(DateTime.MinValue))
						{
							result.Tables[0].Rows.Add(new object[]
                              {
                                 "Init Time ",
                                  SearchIndex.Indexes.InitTime.ToLongTimeString()
                              });
						}
						if (!SearchIndex.Indexes.EndTime.Equals(DateTime.MinValue))
						{
							result.Tables[0].Rows.Add(new object[]
                              {
                                 "End Time ",
                                  SearchIndex.Indexes.EndTime.ToLongTimeString()
                              });
							result.Tables[0].Rows.Add(new object[]
                              {
                                 "Total Time sc.",
                                  SearchIndex.Indexes.EndTime.Subtract(SearchIndex.Indexes.InitTime).TotalSeconds
                              });
						}
						else if (!SearchIndex.Indexes.InitTime.Equals(DateTime.MinValue))
						{
							// With no end time recorded, the time is measured from init up to now;
							// before any init the row is left out.
							result.Tables[0].Rows.Add(new object[]
                              {
                                 "Elapsed Time sc.",
                                  DateTime.Now.Subtract(SearchIndex.Indexes.InitTime).TotalSeconds
                              });
						}
						// Rows are copied from ErrorsTable by column position, so its columns map
						// in order onto message, stack and info.
						table = new DataTable();
						table.Columns.Add("message");
						table.Columns.Add("stack");
						table.Columns.Add("info");
						table.TableName = "Exception Log";
						checked
						{
							foreach (DataRow dataRow in SearchIndex.Indexes.ErrorsTable.Rows)
							{
								object[] dr;
								dr = new object[SearchIndex.Indexes.ErrorsTable.Columns.Count];
								int lastColumn = SearchIndex.Indexes.ErrorsTable.Columns.Count - 1;
								for (int i = 0; i <= lastColumn; i++)
								{
									dr[i] = dataRow[i];
								}
								table.Rows.Add(dr);
							}
							// The exception table is attached only when it has rows, so the result
							// holds one table when there are no errors and two when there are.
							if (table.Rows.Count > 0)
							{
								result.Tables.Add(table);
							}
							return result;
						}
					}
					if (RequestType == atyp.RequestType.ValidateWord)
					{
						// A null parms gives an empty word, but an empty array would still throw
						// at parms[0], and the outer catch returns that as an error DataSet.
						string word = (parms == null) ? "" :parms[0].ToString();
						DictionariesLookup.ValidateWordAgainstDictionaries(word, ref result);
					}
					else
					{
						if (RequestType == atyp.RequestType.WordsStatistics)
						{
							// Lowercasing makes "The" and "the" count as one word; only spaces
							// split words, so tabs and line breaks stay inside them.
							string text = parms[0].ToString().Replace("  ", " ").Trim().ToLower();
							table = new DataTable();
							table.Columns.Add("name");
							table.Columns.Add("value");
							result.Tables.Add(table);
							table.TableName = "WordsStatisticsMostCommon";
							// Both tables share the Word, Percent and Count schema and are always
							// added, most common at index 0 and least common at index 1, but only
							// one of them is filled.
							table.Columns[0].ColumnName = "Word";
							table.Columns[1].ColumnName = "Percent";
							table.Columns.Add("Count");
							DataTable leastCommonTable = new DataTable();
							leastCommonTable.TableName = "WordsStatisticsLeastCommon";
							leastCommonTable.Columns.Add("Word");
							leastCommonTable.Columns.Add("Percent");
							leastCommonTable.Columns.Add("Count");
							result.Tables.Add(leastCommonTable);
							minimumCount = 0;
							if (parms.Length > 3)
							{
								// A non-numeric count makes int.Parse throw, and the outer catch
								// turns that into an error DataSet.
								minimumCount = int.Parse(parms[3].ToString());
							}
							int wordsToList = int.Parse(parms[1].ToString());
							string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
							// GroupBy keeps first appearance order, and the stable sorts keep it for
							// equal counts.
							var counted = words.GroupBy(w => w).Where(g => g.Count() >= minimumCount);
							// For "a b a c a b" with 2 words to list, the default order gives (a,
							// 50, 3) and (b, 33.33, 2), while LeastCommonWords gives (c, 16.67, 1)
							// and (b, 33.33, 2).
							if (parms.Length <= 2 || parms[2].ToString() != "LeastCommonWords")
							{
								counted = counted.OrderByDescending(g => g.Count());
							}
							else
							{
								table = leastCommonTable;
								counted = counted.OrderBy(g => g.Count());
							}
							foreach (var g in counted.Take(wordsToList))
							{
								// Percent is taken over every word in the text, including words
								// dropped by the minimum count; empty text yields no groups, so no
								// division by zero is reached.
								table.Rows.Add(g.Key, Math.Round(100.0 * g.Count() / words.Length, 2), g.Count());
							}
						}
						else
						{
							// An unrecognised request type is both returned as an error DataSet
							// and logged.
							result = StatUtil.ErrorDataset(new Exception("Request code unknown " + RequestType.ToString()));
							StatUtil.HandleException(new Exception("Request code unknown " + RequestType.ToString()));
						}
					}
				}
			}
			catch (Exception ex)
			{
				StatUtil.HandleException(ex);
				result = StatUtil.ErrorDataset(ex);
			}
			return result;
		}

    }
}
