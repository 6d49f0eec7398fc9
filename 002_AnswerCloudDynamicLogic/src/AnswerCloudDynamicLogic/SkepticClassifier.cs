/*
 * Classifies a text into one of three categories by naive Bayes over per-category word counts.
 * LoadFromDB reads category, word and count rows from PostgreSQL and publishes three dictionaries
 * twice: to CountRegistry, which the constructor scores against, and to SearchIndex.WordIndex,
 * which other requests read. The constructor uses whatever LoadFromDB last put in CountRegistry
 * and leaves its ranking in Result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using AnswerCloudKnownObjects;
using Npgsql;

namespace AnswerCloudDynamicLogic
{
	// Naive Bayes over the word counts of three categories, which LoadFromDB reads from
	// PostgreSQL into CountRegistry.
	public class SkepticClassifier
	{
		public DataSet Result = new DataSet();

		public SkepticClassifier(params object[] parms)
		{
			// Lower-cases, then splits on runs of anything but letters and decimal digits; a
			// trailing separator leaves an empty piece that is dropped, so "An apple, a PEAR."
			// gives an, apple, a, pear.
			string[] words = Regex.Split(parms[0].ToString().ToLower(), @"[^\p{L}\p{Nd}]+").Where(w => w != "").ToArray();
			Dictionary<string, int>[] counts = { CountRegistry.FirstCounts, CountRegistry.SecondCounts, CountRegistry.ThirdCounts };
			// The vocabulary size counts a word once even if it appears in several categories.
			int distinct = counts.SelectMany(c => c.Keys).Distinct().Count();
			int[] totals = counts.Select(c => c.Values.Sum()).ToArray();
			// Add-one smoothing: log((count in the category + 1) / (category total + distinct words)).
			var scores = new[] { "First", "Second", "Third" }.Select((name, i) => new
			{
				name,
				score = words.Sum(w => Math.Log(((counts[i].TryGetValue(w, out int count) ? count : 0) + 1.0) / (totals[i] + distinct)))
			});
			DataTable table = Result.Tables.Add("SkepticClassify");
			table.Columns.Add("category");
			table.Columns.Add("score", typeof(double));
			// Highest score first, so row 0 is the chosen category; ties keep First, Second, Third
			// order because the sort is stable.
			foreach (var s in scores.OrderByDescending(s => s.score))
			{
				table.Rows.Add(s.name, s.score);
			}
		}

		public static void LoadFromDB()
		{
			SearchIndex indexes = SearchIndex.Indexes;
			indexes.InitTime = DateTime.Now;
			indexes.CurrentActivity = "Loading word counts";
			Stopwatch watch = Stopwatch.StartNew();
			DataTable rows = new DataTable();
			using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["AnswerCloud"].ConnectionString))
			using (NpgsqlCommand command = new NpgsqlCommand("SELECT category, word, count FROM word_counts LIMIT @limit", connection))
			{
				// The LIMIT caps the rows read across all categories together, not per category.
				command.Parameters.AddWithValue("limit", indexes.RecordsToLoadCount);
				connection.Open();
				rows.Load(command.ExecuteReader());
			}
			indexes.SelectTimeSpan = watch.Elapsed;
			watch.Restart();
			Dictionary<string, int>[] counts = { new Dictionary<string, int>(), new Dictionary<string, int>(), new Dictionary<string, int>() };
			foreach (DataRow row in rows.Rows)
			{
				// Category 1 to 3 maps to slot 0 to 2, and another category number throws. A word
				// repeated within a category keeps the last row's count.
				counts[(int)row[0] - 1][(string)row[1]] = (int)row[2];
			}
			// Fresh dictionaries replace the whole earlier load rather than merging into it.
			CountRegistry.FirstCounts = indexes.WordIndex["First"] = counts[0];
			CountRegistry.SecondCounts = indexes.WordIndex["Second"] = counts[1];
			CountRegistry.ThirdCounts = indexes.WordIndex["Third"] = counts[2];
			indexes.BulkLoadCount = rows.Rows.Count;
			indexes.BulkLoadTimeSpan = watch.Elapsed;
			indexes.CurrentActivity = "Loaded " + rows.Rows.Count + " word counts";
			indexes.EndTime = DateTime.Now;
		}
	}
}
