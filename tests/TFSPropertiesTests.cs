/*
 * Checks that a BinaryFormatter round trip of TFSProperties keeps its values, including a null
 * WorkspaceName. Also checks that Clone gives an equal but independent copy, and that Equals
 * rejects null, other types, an empty string against null, and values differing in case.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Quest.VersionControl.TFS;
using Xunit;

namespace Tests
{
    public class TFSPropertiesTests
    {
        [Fact]
        public void SerializationRoundTripKeepsValuesAndNullWorkspace()
        {
            TFSProperties p = new TFSProperties();
            p.LastAction = "Get";
            p.LastLinkChecked = true;
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, p);
            // The stream must be rewound, or Deserialize would start reading at its end.
            stream.Position = 0;
            TFSProperties read = (TFSProperties)new BinaryFormatter().Deserialize(stream);
            Assert.Null(read.WorkspaceName);
            Assert.Equal(p, read);
        }

        [Fact]
        public void CloneIsEqualButSeparate()
        {
            TFSProperties p = new TFSProperties();
            p.LastQuery = "q";
            TFSProperties clone = (TFSProperties)p.Clone();
            Assert.Equal(p, clone);
            clone.LastQuery = "other";
            Assert.Equal("q", p.LastQuery);
            Assert.NotEqual(p, clone);
        }

        [Fact]
        public void EqualsRules()
        {
            TFSProperties p = new TFSProperties();
            Assert.False(p.Equals(null));
            Assert.False(p.Equals("Get"));
            TFSProperties empty = new TFSProperties();
            empty.WorkspaceName = "";
            // A null WorkspaceName and an empty one count as different.
            Assert.False(p.Equals(empty));
            p.LastAction = "Get";
            TFSProperties lower = new TFSProperties();
            lower.LastAction = "get";
            // Equals compares strings case-sensitively.
            Assert.False(p.Equals(lower));
        }
    }
}
