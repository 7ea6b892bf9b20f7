/*
 * Checks the string serializer and the type-name helper from the outside. A test object goes out
 * to JSON and back, and inputs that do not fit the target type must throw. A type marked as
 * forwarding to one member is written as that member's bare value, alone and inside a containing
 * object or list. Then CSharpName's three modes are pinned down: a plain source name, a
 * namespace-qualified one, and an identifier-safe one.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using Xunit;

namespace Game.Tests {
    /// <summary>
    /// Forwarding makes a Score serialize as the JSON for its value field alone, so 42 becomes the
    /// text 42 rather than an object.
    /// </summary>
    [fsForward("value")]
    public class Score {
        public int value;
    }

    /// <summary>
    /// The field order here is the key order the exact JSON string in the forwarding test expects.
    /// </summary>
    public class ScoreBoard {
        public string player;
        public Score best;
        public List<Score> rounds;
    }

    /// <summary>
    /// Exists only to give CSharpName a generic type nested inside a generic type.
    /// </summary>
    public class Outer<T> {
        public class Inner<U> {
        }
    }

    public class SerializationTests {
        [Fact]
        public void AppInfoRoundTripsThroughJsonAndJsonThatDoesNotFitThrows() {
            AppInfo app = new AppInfo();
            app.projectID = "7";
            app.projectName = "拼图";
            app.storeLink = "market://details?id=a.b";
            app.iconLink = "icon.png";

            // Serialize takes the declared type first, and the result must be compact: the
            // assertions below expect no spaces anywhere in the output.
            string json = StringSerializationAPI.Serialize(typeof(AppInfo), app);
            AppInfo back = (AppInfo)StringSerializationAPI.Deserialize(typeof(AppInfo), json);

            Assert.StartsWith("{", json);
            Assert.DoesNotContain(" ", json);
            Assert.Equal("7", back.projectID);
            Assert.Equal("拼图", back.projectName);
            Assert.Equal("market://details?id=a.b", back.storeLink);
            Assert.Equal("icon.png", back.iconLink);
            // A field never set must stay null after the round trip rather than come back as an
            // empty value.
            Assert.Null(back.description);

            // Whitespace around the braces, colon and value is tolerated on input even though
            // output has none.
            AppInfo spaced = (AppInfo)StringSerializationAPI.Deserialize(typeof(AppInfo), " { \"projectName\" : \"x\" } ");
            Assert.Equal("x", spaced.projectName);

            // In order, these give an array where an object is needed, an array or a number for a
            // string field, a key with no matching field, and text that is not JSON; each one must
            // throw.
            foreach (string bad in new[] { "[1,2]", "{\"projectName\":[1]}", "{\"projectName\":5}", "{\"size\":3}", "not json" })
                Assert.ThrowsAny<Exception>(() => StringSerializationAPI.Deserialize(typeof(AppInfo), bad));
        }

        [Fact]
        public void ForwardedTypeIsWrittenAndReadAsItsNamedMember() {
            Score score = new Score();
            score.value = 42;
            Assert.Equal("42", StringSerializationAPI.Serialize(typeof(Score), score));
            // Reading works the same way in reverse: a bare number fills the forwarded field.
            Assert.Equal(42, ((Score)StringSerializationAPI.Deserialize(typeof(Score), "42")).value);

            ScoreBoard board = new ScoreBoard();
            board.player = "ann";
            board.best = score;
            board.rounds = new List<Score> { new Score(), score };
            string json = StringSerializationAPI.Serialize(typeof(ScoreBoard), board);
            // Forwarding also applies to nested fields and list items, so the default Score in the
            // list is written as 0.
            Assert.Equal("{\"player\":\"ann\",\"best\":42,\"rounds\":[0,42]}", json);

            ScoreBoard back = (ScoreBoard)StringSerializationAPI.Deserialize(typeof(ScoreBoard), json);
            Assert.Equal(42, back.best.value);
            Assert.Equal(new[] { 0, 42 }, back.rounds.ConvertAll(s => s.value));

            // Once a type is forwarded, its object form is rejected instead of read.
            Assert.ThrowsAny<Exception>(() => StringSerializationAPI.Deserialize(typeof(Score), "{\"value\":42}"));
        }

        [Fact]
        public void CSharpNameGivesParsableNames() {
            // keyword names
            Assert.Equal("int", typeof(int).CSharpName());
            Assert.Equal("string", typeof(string).CSharpName());
            Assert.Equal("bool", typeof(bool).CSharpName());
            Assert.Equal("float", typeof(float).CSharpName());
            Assert.Equal("double", typeof(double).CSharpName());
            Assert.Equal("void", typeof(void).CSharpName());

            // generic arguments, open and closed
            Assert.Equal("Dictionary<string,List<int>>", typeof(Dictionary<string, List<int>>).CSharpName());
            // An open generic shows its parameter name in place of an argument.
            Assert.Equal("List<T>", typeof(List<>).CSharpName());

            // nested types: the inner type lists only its own arguments
            string nested = typeof(Outer<int>.Inner<string>).CSharpName();
            // Only the start and end are fixed here, so the outer type's argument text is left
            // unchecked.
            Assert.StartsWith("Outer<", nested);
            Assert.EndsWith(">.Inner<string>", nested);

            // namespace when asked, in front of the whole name, not on keywords
            Assert.Equal("System.Collections.Generic.List<AppInfo>", typeof(List<AppInfo>).CSharpName(true));
            Assert.Equal("System.Collections.Generic.List<System.Collections.Generic.List<int>>", typeof(List<List<int>>).CSharpName(true));
            Assert.Equal("int", typeof(int).CSharpName(true));
            Assert.StartsWith("Game.Tests.Outer<", typeof(Outer<int>.Inner<string>).CSharpName(true));
            Assert.EndsWith(">.Inner<string>", typeof(Outer<int>.Inner<string>).CSharpName(true));

            // safe declaration names
            Assert.Equal("Dictionary_string_List_int__", typeof(Dictionary<string, List<int>>).CSharpName(false, true));
            Assert.Equal("System_Collections_Generic_List_int_", typeof(List<int>).CSharpName(true, true));
            Assert.Equal("List<int>", typeof(List<int>).CSharpName(false, false));
        }
    }
}
