/*
 * Drives AnswerCloudService.GetServiceData against a real database and the static SearchIndex
 * state. xunit builds a new instance per test, so the constructor resets the word_counts table to
 * five known rows before each test. The checks cover the reply tables and their contents for each
 * request type.
 */
using System.Configuration;
using System.Data;
using System.Linq;
using AnswerCloudDynamicLogic;
using AnswerCloudKnownObjects;
using AnswerCloudKnownObjects.enums;
using Npgsql;
using Xunit;

namespace Tests
{
	// One class, so that xunit runs no two of these side by side on the shared index state and database.
	public class AnswerCloudServiceTests
	{
		const string Text = "The cat and the dog and the   bird";

		public AnswerCloudServiceTests()
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["AnswerCloud"].ConnectionString))
			{
				connection.Open();
				new NpgsqlCommand("DELETE FROM word_counts", connection).ExecuteNonQuery();
				// Flat triples of category, word and count: First apple 3 and pear 2, Second
				// hammer 4 and nail 1, Third rain 2.
				object[] rows = { 1, "apple", 3, 1, "pear", 2, 2, "hammer", 4, 2, "nail", 1, 3, "rain", 2 };
				for (int i = 0; i < rows.Length; i += 3)
				{
					NpgsqlCommand insert = new NpgsqlCommand("INSERT INTO word_counts VALUES (@category, @word, @count)", connection);
					insert.Parameters.AddWithValue("category", rows[i]);
					insert.Parameters.AddWithValue("word", rows[i + 1]);
					insert.Parameters.AddWithValue("count", rows[i + 2]);
					insert.ExecuteNonQuery();
				}
			}
		}

		static DataSet Call(RequestType type, params object[] parms)
		{
			return new AnswerCloudService().GetServiceData(type, parms);
		}

		static object[] Column(DataTable table, int column)
		{
			return table.Rows.Cast<DataRow>().Select(r => r[column]).ToArray();
		}

		[Fact]
		public void PingGivesOK()
		{
			Assert.Equal("OK", Call(RequestType.Ping).Tables["Result"].Rows[0]["status"]);
		}

		[Fact]
		public void UnknownRequestGivesErrorAndIsLogged()
		{
			// 99 matches no RequestType member, so the reply is an Error table instead of an
			// exception.
			Assert.Equal("Request code unknown 99", Call((RequestType)99).Tables["Error"].Rows[0]["message"]);
			// The failure also stays in the shared error log that Statistics returns.
			Assert.Contains("Request code unknown 99", Column(Call(RequestType.Statistics).Tables["Exception Log"], 0));
		}

		[Fact]
		public void InitClassifierLoadsEachCategory()
		{
			Assert.Equal("OK", Call(RequestType.InitClassifier).Tables["Result"].Rows[0]["status"]);
			Assert.Equal(new[] { "apple", "pear" }, SearchIndex.Indexes.WordIndex["First"].Keys.OrderBy(k => k));
			Assert.Equal(4, SearchIndex.Indexes.WordIndex["Second"]["hammer"]);
			Assert.Equal(new[] { "rain" }, SearchIndex.Indexes.WordIndex["Third"].Keys);
		}

		[Fact]
		public void StatisticsAfterInitListsTheIndexState()
		{
			// With both times at MinValue, Statistics omits the elapsed-time row.
			SearchIndex.Indexes.InitTime = SearchIndex.Indexes.EndTime = System.DateTime.MinValue;
			Assert.DoesNotContain("Elapsed Time sc.", Column(Call(RequestType.Statistics).Tables["Statistics"], 0));
			Call(RequestType.InitClassifier);
			DataTable table = Call(RequestType.Statistics).Tables["Statistics"];
			// Labels are compared verbatim, spacing included.
			Assert.Equal(new object[] { "Current Activity", "First Word Index Size", "Second Word Index Size", "Third Word Index Size",
				" Max Records To Load ", "Select ms.", "5 Load ms.", "Init Time ", "End Time ", "Total Time sc." }, Column(table, 0));
			// After the activity row come the index sizes 2, 2 and 1 and the load limit, all as
			// strings.
			Assert.Equal(new object[] { "2", "2", "1", "100000" }, Column(table, 1).Skip(1).Take(4));
		}

		[Fact]
		public void SkepticClassifyPutsTextsInTheirCategories()
		{
			Call(RequestType.InitClassifier);
			// Words an, apple, a, pear give products of probabilities of 12/10000 for First,
			// 1/2401 for Third and 1/10000 for Second, so First ranks on top.
			Assert.Equal("First", Call(RequestType.SkepticClassify, "An apple, a PEAR.").Tables["SkepticClassify"].Rows[0]["category"]);
			// For hammer, the, nail, Second gets 5·1·2/1000 = 0.01, which beats Third at 1/343 and
			// First at 0.001.
			Assert.Equal("Second", Call(RequestType.SkepticClassify, "hammer the nail").Tables["SkepticClassify"].Rows[0]["category"]);
		}

		[Fact]
		public void ValidateWordChecksEachDictionary()
		{
			Call(RequestType.InitClassifier);
			// "Hammer" is lower-cased before lookup, so it is found only in Second.
			Assert.Equal(new object[] { false, true, false }, Column(Call(RequestType.ValidateWord, "Hammer").Tables["ValidateWord"], 1));
			Assert.Equal(new object[] { false, false, false }, Column(Call(RequestType.ValidateWord, "snow").Tables["ValidateWord"], 1));
			// With no word parameter the reply is an Error table.
			Assert.NotNull(Call(RequestType.ValidateWord).Tables["Error"]);
		}

		[Fact]
		public void WordsStatisticsMostCommon()
		{
			DataSet result = Call(RequestType.WordsStatistics, Text, "2", "MostCommonWords");
			DataTable table = result.Tables["WordsStatisticsMostCommon"];
			Assert.Equal(new object[] { "the", "and" }, Column(table, 0));
			// The eight words give "the" 3/8 = 37.5 percent and "and" 2/8 = 25; the runs of spaces
			// add no empty words.
			Assert.Equal(new object[] { "37.5", "25" }, Column(table, 1));
			Assert.Equal(new object[] { "3", "2" }, Column(table, 2));
			Assert.Empty(result.Tables["WordsStatisticsLeastCommon"].Rows);
		}

		[Fact]
		public void WordsStatisticsLeastCommonKeepsFirstAppearanceAndMinimumCount()
		{
			DataSet result = Call(RequestType.WordsStatistics, Text, "3", "LeastCommonWords");
			// The words seen once come back in order of first appearance.
			Assert.Equal(new object[] { "cat", "dog", "bird" }, Column(result.Tables["WordsStatisticsLeastCommon"], 0));
			Assert.Empty(result.Tables["WordsStatisticsMostCommon"].Rows);
			result = Call(RequestType.WordsStatistics, Text, "5", "LeastCommonWords", "2");
			// With the extra "2", only words seen at least twice remain, so a limit of 5 still
			// yields two rows, fewest first.
			Assert.Equal(new object[] { "and", "the" }, Column(result.Tables["WordsStatisticsLeastCommon"], 0));
		}

		[Fact]
		public void WordsStatisticsWithNonNumericLimitGivesError()
		{
			Assert.NotNull(Call(RequestType.WordsStatistics, Text, "many").Tables["Error"]);
		}
	}
}
