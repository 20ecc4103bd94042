/*
 * Tests the static Logfile helper, which appends to a named file without the singleton. Plain text
 * is appended unescaped. A ListView becomes an HTML table whose header cells take the given colour
 * and whose rows take each item's BackColor. Cell texts are escaped, and per-cell colours appear
 * only when UseItemStyleForSubItems is false.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CYTELOR.Log.Tests
{
    public class LogfileTests
    {
        [Fact]
        public void vAddLog_appends_text_and_a_ListView_as_an_html_table ()
        {
            string strFile = Path.GetTempFileName ();
            Logfile.vAddLog ("Text <roh>", strFile);

            using (ListView list = new ListView ())
            {
                list.Columns.Add ("Name");
                list.Columns.Add ("Größe");
                ListViewItem item = list.Items.Add ("a&b");
                item.SubItems.Add ("1");
                item.BackColor = Color.Yellow;
                item = list.Items.Add ("c");
                item.BackColor = Color.White;
                // With the item style switched off, each cell gets its own style, so "2" is red
                // while its row stays white.
                item.UseItemStyleForSubItems = false;
                item.SubItems.Add ("2").BackColor = Color.Red;
                Logfile.vAddLog (list, Color.LightGray, strFile);
            }

            // The raw text "<roh>" stays unescaped. LightGray becomes #D3D3D3, and "a&b" and
            // "Größe" are escaped.
            Assert.Equal ("Text <roh><table border='1' cellpadding='5' cellspacing='0'><tr>\r\n" +
                "<th style='background-color: #D3D3D3;'>Name</th>\r\n" +
                "<th style='background-color: #D3D3D3;'>Gr&ouml;&szlig;e</th>\r\n</tr>\r\n" +
                "<tr style='background-color: #FFFF00;'>\r\n<td >a&amp;b</td>\r\n<td >1</td>\r\n</tr>\r\n" +
                "<tr style='background-color: #FFFFFF;'>\r\n" +
                "<td style='background-color: #FFFFFF;'>c</td>\r\n<td style='background-color: #FF0000;'>2</td>\r\n</tr>\r\n" +
                "</table>\r\n", File.ReadAllText (strFile));

            // ein Fehler beim Schreiben wird verschluckt
            Logfile.vAddLog ("x", Path.Combine (strFile, "kein Ordner", "log.htm"));
        }
    }
}
