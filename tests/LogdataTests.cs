/*
 * Tests the process-wide Logdata singleton end to end. Each test writes a Logdata.cfg into a fresh
 * temp folder, starts the logger with it through bStart, logs entries and reads the resulting HTML
 * file back. Dispose stops the logger after every test. Because filters, source, level and
 * handlers live on the singleton, tests reset any state they change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Logdata.pLog gibt es nur einmal je Prozess, daher laufen die Tests nacheinander
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace CYTELOR.Log.Tests
{
    // Die Kategorie-Filter aus einem bStart bleiben für alle folgenden bStart erhalten,
    // daher verwenden die Einträge über Level 10 hier immer die Kategorie "Core".
    public class LogdataTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own folder and log file.
        /// </summary>
        private string m_strFolder = Path.Combine (Path.GetTempPath (), "cytelor-" + Guid.NewGuid ().ToString ("N"));
        private string m_strLog;

        public LogdataTests ()
        {
            Directory.CreateDirectory (m_strFolder);
            m_strLog = Path.Combine (m_strFolder, "log.htm");
        }

        public void Dispose ()
        {
            // Stops the shared logger so the next test's bStart begins from a stopped logger.
            Logdata.pLog.vStop ();
        }

        private string strConfig (string content)
        {
            string strCfg = Path.Combine (m_strFolder, "Logdata.cfg");
            File.WriteAllText (strCfg, content);
            return strCfg;
        }

        private void vStart (string content)
        {
            // Passes an explicit log path, which takes precedence over any Logpathname in the
            // config.
            Assert.True (Logdata.pLog.bStart (strConfig (content), m_strLog));
        }

        [Fact]
        public void bStart_reads_the_config_and_writes_an_html_table ()
        {
            // An empty log path falls back to the config's Logpathname. The %date and %time
            // placeholders become eight and four digits, as the regex below checks.
            Logdata.pLog.bStart (strConfig ("Logpathname = " + m_strFolder + "/%date_%time.htm\nLogLevel = 20\n"), "");
            Logdata.pLog.vAddLog ("Eintrag", 20, "Core");

            string strFile = Logdata.pLog.strLogpathname;
            Assert.Matches (@"/\d{8}_\d{4}\.htm$", strFile);
            string strText = File.ReadAllText (strFile);
            Assert.Contains ("<th>Quelle</th><th>Zeit</th><th>Art</th><th>Kategorie</th><th>Nachricht</th>", strText);
            Assert.Contains (">Eintrag</td>", strText);

            // ohne Logdatei-Pfad gilt der aus der Konfiguration
            Logdata.pLog.bStart (strConfig ("Logpathname = " + strFile + "\nLogLevel = 20\n"), null);
            Logdata.pLog.vAddLog ("ohne Pfad", 20, "Core");
            Assert.Contains (">ohne Pfad</td>", File.ReadAllText (strFile));
        }

        [Fact]
        public void ClearLogfileAtStart_empties_the_log_unless_the_header_is_suppressed ()
        {
            File.WriteAllText (m_strLog, "alter Inhalt");
            // ClearLogfileAtStart discards the old content. Adding SuppressHeader keeps the old
            // content and writes no start line.
            vStart ("LogLevel = 20\nClearLogfileAtStart = 1\n");
            Assert.DoesNotContain ("alter Inhalt", File.ReadAllText (m_strLog));

            File.WriteAllText (m_strLog, "alter Inhalt");
            vStart ("LogLevel = 20\nClearLogfileAtStart = 1\nSuppressHeader = 1\n");
            Logdata.pLog.vAddLog ("neu", 20, "Core");
            string strText = File.ReadAllText (m_strLog);
            Assert.StartsWith ("alter Inhalt", strText);
            Assert.DoesNotContain ("gestartet", strText);
        }

        [Fact]
        public void vAddLog_writes_rows_by_level_band_with_escaped_text ()
        {
            var received = new List<string> ();
            // The OnLog handler receives time, text, level and category for each entry that is
            // written.
            Logdata.delOnLog handler = (dt, text, level, category) => received.Add (level + " " + text + " " + category);
            Logdata.pLog.OnLog += handler;
            try
            {
                // With LogLevel 15, the level 20 entry is dropped. Level 5 is labelled Fehler, 15
                // Warnung and 20 Information, and text is HTML-escaped with umlauts as named
                // entities.
                vStart ("LogLevel = 15\n");
                Logdata.pLog.vAddLog ("Fehler <ä> & \"x\"", 5);
                Logdata.pLog.vAddLog ("warnung", 15, "Core");
                Logdata.pLog.vAddLog ("zu detailliert", 20, "Core");
                // Raising iLevel at runtime lets level 20 entries through without a new bStart.
                Logdata.pLog.iLevel = 20;
                // This overload sets the source and timestamp. The source is written with a
                // leading space, and CRLF in the text becomes <br> followed by CRLF.
                Logdata.pLog.vAddLog ("Server", new DateTime (2024, 7, 3, 14, 5, 9), "info\r\nzeile", 20, "Core");
                Logdata.pLog.strSource = "Quelle1";
                Logdata.pLog.vAddLog ("eigene Quelle", 20, "Core");
            }
            finally
            {
                Logdata.pLog.OnLog -= handler;
                // Restored in finally because strSource stays on the singleton after the test.
                Logdata.pLog.strSource = "local";
            }

            string strText = File.ReadAllText (m_strLog);
            Assert.Contains (">Fehler</td>", strText);
            Assert.Contains (">Fehler &lt;&auml;&gt; &amp; &quot;x&quot;</td>", strText);
            Assert.Contains (">Warnung</td><td style=\"font-size:10px; border:1px solid lightgray;\">Core</td>", strText);
            Assert.DoesNotContain ("zu detailliert", strText);
            Assert.Contains ("> Server</td>", strText);
            Assert.Contains (">Information</td>", strText);
            Assert.Contains (">info<br>\r\nzeile</td>", strText);
            Assert.Contains ("> Quelle1</td>", strText);
            Assert.Contains ("15 warnung Core", received);
        }

        [Fact]
        public void Category_filters_leave_out_entries_above_level_10 ()
        {
            // LogCategory allows only the listed categories, matched case-insensitively ("net"
            // passes as "Net"). LogExceptCategory removes Noise. Entries at level 10 bypass both
            // filters, so both "Db" and "Noise" errors appear.
            vStart ("LogLevel = 20\nLogCategory = Core;Net;Noise\nLogExceptCategory = Noise\n");
            Logdata.pLog.vAddLog ("netz", 20, "net");
            Logdata.pLog.vAddLog ("datenbank", 20, "Db");
            Logdata.pLog.vAddLog ("laut", 20, "Noise");
            Logdata.pLog.vAddLog ("db fehler", 10, "Db");
            Logdata.pLog.vAddLog ("lauter fehler", 10, "Noise");

            string strText = File.ReadAllText (m_strLog);
            Assert.Contains (">netz</td>", strText);
            Assert.DoesNotContain ("datenbank", strText);
            Assert.DoesNotContain (">laut<", strText);
            Assert.Contains (">db fehler</td>", strText);
            Assert.Contains (">lauter fehler</td>", strText);
        }

        [Fact]
        public void An_exception_logs_each_inner_exception_and_a_call_stack_after_each_error ()
        {
            vStart ("LogLevel = 20\n");
            // Logging a two-level exception produces a row for the catch text and one for each
            // exception in the chain, including an "Inner Exception" row.
            Logdata.pLog.vAddLog ("Laden", new Exception ("aussen", new InvalidOperationException ("innen")), "Core");

            string strText = File.ReadAllText (m_strLog);
            Assert.Contains (">Exception catch: Laden</td>", strText);
            Assert.Contains ("Exception catch: Inner Exception:", strText);
            Assert.Contains ("System.InvalidOperationException: innen", strText);

            // jede Fehlerzeile wird von einer Callstack-Zeile gefolgt
            string strKinds = "";
            // Splitting on "<tr" yields one piece per table row. The expected "FCFCFCFC" means
            // four error rows, each directly followed by a call stack row.
            foreach (string strRow in strText.Split (new string[] { "<tr" }, StringSplitOptions.None))
            {
                if (strRow.Contains (">Fehler</td>"))
                    strKinds += "F";
                if (strRow.Contains ("Callstack:"))
                    strKinds += "C";
            }
            Assert.Equal ("FCFCFCFC", strKinds);
        }

        [Fact]
        public void ThrowExceptionLevel_throws_the_entry_text_after_writing_it ()
        {
            // With threshold 3, the level 4 entry is only written. The level 2 entry is written
            // first and then thrown as an Exception carrying the entry text.
            vStart ("LogLevel = 20\nThrowExceptionLevel = 3\n");
            Assert.Equal (3, Logdata.pLog.iThrowExceptionLevel);

            Logdata.pLog.vAddLog ("leichter Fehler", 4, "Core");
            Exception ex = Assert.Throws<Exception> (() => Logdata.pLog.vAddLog ("fatal error", 2, "Core"));

            Assert.Equal ("fatal error", ex.Message);
            Assert.Contains (">fatal error</td>", File.ReadAllText (m_strLog));
        }

        [Fact]
        public void Coloured_text_separator_and_DebugMessage_write_their_markup ()
        {
            // Level 0 still lets coloured text, separators and DebugMessage through. Colours are
            // written as #RRGGBB, so Color.Blue gives #0000FF.
            vStart ("LogLevel = 0\n");
            Logdata.pLog.vAddLog ("blau <b>", Color.Blue);
            Logdata.pLog.vAddHLine (Color.Red);
            // DebugMessage writes "Begin:" when constructed and "End:" when disposed, both in its
            // colour.
            using (new DebugMessage ("Arbeit", Color.Green))
            {
            }

            string strText = File.ReadAllText (m_strLog);
            Assert.Contains ("<td><label style=\"color: #0000FF;\">blau &lt;b&gt;</label></td>", strText);
            Assert.Contains ("<tr colspan=\"5\" style=\"background-color:#FF0000\"><td> </td>", strText);
            Assert.Contains ("<label style=\"color: #008000;\">Begin: Arbeit<br>\r\n</label>", strText);
            Assert.Contains ("<label style=\"color: #008000;\">End: Arbeit<br>\r\n</label>", strText);
        }

        [Fact]
        public void A_table_is_written_with_header_rows_and_padded_cells ()
        {
            vStart ("LogLevel = 0\n");
            Logdata.pLog.vBeginTable ();
            Logdata.pLog.vAddColumn ("Name");
            Logdata.pLog.vAddRow ();
            Logdata.pLog.vAddCell (0, "a<1>");
            // vAddCell(2, 0, "c") grows the table to three rows. Cells never set are padded with
            // &#160;, so row 1 is empty and "x" lands beside "a<1>" in row 0.
            Logdata.pLog.vAddCell (2, 0, "c");
            // A column added after cells exist still appears in the header, which is written with
            // all columns at vEndTable.
            Logdata.pLog.vAddColumn ("Wert");
            Logdata.pLog.vAddCell (0, 1, "x");
            Logdata.pLog.vEndTable ();

            Assert.Contains ("<table border=\"1\"> <tr><th>Name</th><th>Wert</th></tr>" +
                "<tr><td>a&lt;1&gt;</td><td>x</td></tr>" +
                "<tr><td>&#160;</td><td>&#160;</td></tr>" +
                "<tr><td>c</td><td>&#160;</td></tr></table>", File.ReadAllText (m_strLog));
        }

        [Fact]
        public void Setting_the_user_name_renames_the_file_written_so_far ()
        {
            // The %user placeholder is resolved once a user name is set.
            Logdata.pLog.bStart (strConfig ("Logpathname = " + m_strFolder + "/user_%user.htm\nLogLevel = 20\n"), "");
            Logdata.pLog.vAddLog ("vor der Anmeldung", 20, "Core");

            // Setting the user renames the file written so far. The backslash is dropped, giving
            // user_DOMmax.htm as the only user_* file, holding entries from before and after.
            Logdata.pLog.strUsername = "DOM\\max";
            Logdata.pLog.vAddLog ("nach der Anmeldung", 20, "Core");

            Assert.Equal (new[] { Path.Combine (m_strFolder, "user_DOMmax.htm") }, Directory.GetFiles (m_strFolder, "user_*"));
            string strText = File.ReadAllText (Path.Combine (m_strFolder, "user_DOMmax.htm"));
            Assert.Contains ("vor der Anmeldung", strText);
            Assert.Contains ("nach der Anmeldung", strText);
        }

        [Fact]
        public void LogQueue_keeps_the_last_entries ()
        {
            // LogQueue 4 keeps only the newest four of six entries in memory, oldest first:
            // entries 3 to 6.
            vStart ("LogLevel = 20\nLogQueue = 4\n");
            for (int i = 1; i <= 6; i++)
            {
                Logdata.pLog.vAddLog ("Eintrag " + i, 20, "Core");
            }

            List<LogEntry> pEntries = Logdata.pLog.pGetQueue ();
            Assert.Equal (4, Logdata.pLog.iQueueSize);
            Assert.Equal (new[] { "Eintrag 3", "Eintrag 4", "Eintrag 5", "Eintrag 6" }, pEntries.ConvertAll (e => e.strText));
            Assert.Equal ("Core", pEntries[3].strCategory);
            Assert.Equal (20, pEntries[3].iLogLevel);
        }

        [Fact]
        public void The_default_log_follows_a_change_of_log_cfg_while_running ()
        {
            string strData = Path.Combine (m_strFolder, "data");
            // XDG_DATA_HOME redirects the default log to data/ValroRio. bStart creates log.cfg
            // there with level=1000 and enable=0, so the first error does not reach that default
            // log.
            Environment.SetEnvironmentVariable ("XDG_DATA_HOME", strData);
            string strDefault = Path.Combine (strData, "ValroRio");

            vStart ("LogLevel = 20\n");
            Assert.Equal ("level=1000\nenable=0\n", File.ReadAllText (Path.Combine (strDefault, "log.cfg")).Replace ("\r", ""));
            Logdata.pLog.vAddLog ("erster Fehler", 5, "Core");

            // After log.cfg is rewritten to level 10 and enabled, the three-second wait lets the
            // running logger pick it up. The level 5 error is then written and the level 20 entry
            // is not.
            File.WriteAllText (Path.Combine (strDefault, "log.cfg"), "level=10\nenable=1\n");
            Thread.Sleep (3000);
            Logdata.pLog.vAddLog ("zweiter Fehler", 5, "Core");
            Logdata.pLog.vAddLog ("Information", 20, "Core");

            string[] strFiles = Directory.GetFiles (strDefault, "*.htm", SearchOption.AllDirectories);
            Assert.Single (strFiles);
            string strText = File.ReadAllText (strFiles[0]);
            Assert.Contains ("zweiter Fehler", strText);
            Assert.DoesNotContain ("erster Fehler", strText);
            Assert.DoesNotContain (">Information<", strText);
        }

        [Fact]
        public void vStop_closes_the_table_once_and_later_entries_only_reach_the_queue ()
        {
            vStart ("LogLevel = 20\n");
            // eine Ausnahme im UI-Thread beendet das Programm nicht, also auch nicht den Logger
            System.Windows.Forms.Application.OnThreadException (new Exception ("UI"));
            Logdata.pLog.vAddLog ("vorher", 20, "Core");
            // The second vStop writes no second </table>. Entries after stopping go only to the
            // in-memory queue.
            Logdata.pLog.vStop ();
            Logdata.pLog.vStop ();
            Logdata.pLog.vAddLog ("nachher", 5, "Core");

            Assert.False (Logdata.pLog.bIsRunning);
            string strText = File.ReadAllText (m_strLog);
            Assert.Contains (">vorher</td>", strText);
            Assert.EndsWith ("</table>", strText);
            Assert.Single (Regex.Matches (strText, "</table>"));
            Assert.DoesNotContain ("nachher", strText);
            List<LogEntry> pEntries = Logdata.pLog.pGetQueue ();
            Assert.Equal ("nachher", pEntries[pEntries.Count - 1].strText);
        }
    }
}
