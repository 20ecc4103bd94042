/*
 * Tests the config reader. Each test writes its input to a temporary file and loads it with bLoad,
 * then reads values with the indexer or iGet.
 */
using System;
using System.IO;
using Xunit;

namespace CYTELOR.Log.Tests
{
    public class IniReadTests
    {
        private string strWrite (string content)
        {
            string strFile = Path.GetTempFileName ();
            File.WriteAllText (strFile, content);
            return strFile;
        }

        [Fact]
        public void bLoad_reads_comments_quotes_case_and_indented_lines ()
        {
            IniRead ir = new IniRead ();

            Assert.True (ir.bLoad (strWrite (
                "// Kommentar\n" +
                "  Logpathname = \"x y.htm\" // comment\n" +
                "\tLogLevel=20\n" +
                "/* Block\n" +
                "Hidden = 1\n" +
                "*/\n" +
                "url = \"a//b=c\"\n" +
                "/* einzeilig */\n" +
                "Queue = viele\n")));

            // The value keeps its surrounding quotes, and the trailing // comment is cut off.
            Assert.Equal ("\"x y.htm\"", ir["Logpathname"]);
            // Keys match case-insensitively, so "loglevel" finds "LogLevel".
            Assert.Equal (20, ir.iGet ("loglevel"));
            Assert.Equal ("", ir["Hidden"]);
            // Here // inside the quotes is kept and not taken as a comment.
            Assert.Equal ("\"a//b=c\"", ir["URL"]);
            Assert.Equal ("viele", ir["Queue"]);
            // A non-numeric value and a missing key both give 0 from iGet.
            Assert.Equal (0, ir.iGet ("Queue"));
            Assert.Equal (0, ir.iGet ("Fehlt"));
        }

        [Fact]
        public void bLoad_fails_for_a_missing_or_invalid_file ()
        {
            IniRead ir = new IniRead ();

            // A file that does not exist fails with an empty Error. A path with an invalid
            // character fails and sets an error text.
            Assert.False (ir.bLoad (Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ())));
            Assert.Equal ("", ir.Error);

            Assert.False (ir.bLoad ("ungültig\0.cfg"));
            Assert.NotEqual ("", ir.Error);
        }
    }
}
