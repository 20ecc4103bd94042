/*
 * Drives the logger once from start to stop. It writes entries at several levels, one with a
 * category and one with a nested exception, then blue text, a red separator, and a two-column
 * table inside a DebugMessage scope. It then appends a ListView to the same file through the
 * static Logfile helper, stops the logger and prints the file's full path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CYTELOR.Log;

class Program
{
    static void Main ()
    {
        // Logdata.pLog liest beim ersten Zugriff Logdata.cfg aus dem Programmordner
        Logdata log = Logdata.pLog;

        log.vAddLog ("Datei fehlt", 5);
        log.vAddLog ("Platte fast voll", 15, "Speicher");
        log.vAddLog ("Programm läuft <ok>", 20);
        log.vAddLog ("Laden fehlgeschlagen", new Exception ("aussen", new InvalidOperationException ("innen")), "Speicher");
        log.vAddLog ("blauer Text", Color.Blue);
        log.vAddHLine (Color.Red);

        using (new DebugMessage ("Arbeit", Color.Green))
        {
            log.vBeginTable ();
            log.vAddColumn ("Name");
            log.vAddColumn ("Wert");
            log.vAddRow ();
            log.vAddCell (0, "Anzahl");
            log.vAddCell (1, "42");
            log.vEndTable ();
        }

        string strFile = Path.GetFullPath (log.strLogpathname);
        using (ListView list = new ListView ())
        {
            list.Columns.Add ("Spalte");
            list.Items.Add ("Zeile").BackColor = Color.Yellow;
            // Logfile takes the target file as an argument rather than using the singleton, so the
            // logger's own full path is passed to put the list into the same HTML file.
            Logfile.vAddLog (list, Color.LightGray, strFile);
        }

        // The path is printed after vStop so that the printed file already holds the closing table
        // markup.
        log.vStop ();
        Console.WriteLine (strFile);
    }
}
