/*
 * Stands in for the answer service host that loads AnswerCloudService: reads one request a line
 * from standard input (the RequestType name or number, then its parameters, separated by '|'),
 * calls GetServiceData and prints the XML of the data set returned.
 */
using System;
using System.Linq;
using AnswerCloudDynamicLogic;
using AnswerCloudKnownObjects.enums;

namespace AnswerCloudHost
{
	class Program
	{
		static void Main()
		{
			AnswerCloudService service = new AnswerCloudService();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] parts = line.Split('|');
				RequestType type = (RequestType)Enum.Parse(typeof(RequestType), parts[0]);
				Console.WriteLine(service.GetServiceData(type, parts.Skip(1).ToArray<object>()).GetXml());
			}
		}
	}
}
