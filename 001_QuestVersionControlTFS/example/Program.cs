/*
 * Example: puts the five values given as arguments (workspace, action, project, query, link
 * checked) in a TFSProperties, writes it to TFSProperties.bin with BinaryFormatter, reads it back
 * and prints what was read.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Quest.VersionControl.TFS.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            TFSProperties properties = new TFSProperties();
            properties.WorkspaceName = args[0];
            properties.LastAction = args[1];
            properties.LastProject = args[2];
            properties.LastQuery = args[3];
            properties.LastLinkChecked = bool.Parse(args[4]);

            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream stream = File.Create("TFSProperties.bin"))
                formatter.Serialize(stream, properties);
            TFSProperties read;
            using (FileStream stream = File.OpenRead("TFSProperties.bin"))
                read = (TFSProperties)formatter.Deserialize(stream);

            Console.WriteLine("WorkspaceName: " + read.WorkspaceName);
            Console.WriteLine("LastAction: " + read.LastAction);
            Console.WriteLine("LastProject: " + read.LastProject);
            Console.WriteLine("LastQuery: " + read.LastQuery);
            Console.WriteLine("LastLinkChecked: " + read.LastLinkChecked);
            Console.WriteLine("Equals its Clone: " + read.Equals(read.Clone()));
            Console.WriteLine("Equals a fresh TFSProperties: " + read.Equals(new TFSProperties()));
        }
    }
}
