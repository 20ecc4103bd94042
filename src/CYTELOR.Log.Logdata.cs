using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Collections.Generic;


namespace CYTELOR.Log
{
    //
    // Deklaration des DebugMessage-Objekts
    // * Die Klasse kapselt eine etwas langwierige Tätigkeit und gibt
    //   am Anfang den gekapselten Text im Log aus.
    //   Am Ende der Verrichtung (Dispose) wird ein Ende ausgegeben.
    // * Die Verwendung per C# ist sehr einfach, indem man z.B.
    //   die using-Anweisung verwendet.
    //
    public class DebugMessage : IDisposable
    {
        /// <summary>
        /// Writes "Begin:" immediately, and Dispose writes "End:". Use it in a using block so that
        /// the end line is written even when an exception occurs. Both lines are written at level
        /// -2.
        /// </summary>
        public DebugMessage (string text)
        {
            m_strMessage = text;
            Logdata.pLog.vAddLog("Begin: " + text + "\r\n", m_colColor);
        }
        public DebugMessage (string text, Color col)
        {
            m_colColor = col;
            m_strMessage = text;
            Logdata.pLog.vAddLog("Begin: " + text + "\r\n", m_colColor);
        }
        public void Dispose()
        {
            Logdata.pLog.vAddLog("End: " + m_strMessage + "\r\n", m_colColor);
        }
        private string m_strMessage = "";
        private Color m_colColor = Color.Blue;
    }

    public class IniRead
    {
        private StringCollection m_strEntry = new StringCollection ();
        private StringCollection m_strData = new StringCollection ();
        private string m_strError = "";

        private string strWithoutQuotes (string s)
        {
            // Ignore Strings within quotes
            string sTemp = s;
            // Each pass blanks the first quoted pair. An unmatched quote ends the loop and leaves
            // the rest visible. The length is kept, so indexes found in the result are valid
            // positions in the original line. Example: a="x//y" // c finds the comment at index 9,
            // not 4.
            while (true)
            {
                int iStart = sTemp.IndexOf ("\"");
                if (iStart < 0)
                {
                    break;
                }

                int iEnd = sTemp.IndexOf ("\"", iStart + 1);
                if (iEnd < 0)
                {
                    break;
                }

                string strQuote = "";

                for (int i = 0, z = (iEnd - iStart) + 1; i < z; i++)
                {
                    strQuote += " ";
                }

                sTemp = sTemp.Substring (0, iStart) + strQuote + sTemp.Substring (iEnd + 1, sTemp.Length - (iEnd + 1));
            }

            return sTemp;
        }

        public bool bLoad (string filename)
        {
            m_strEntry.Clear ();
            m_strData.Clear ();

            try
            {
                filename = Path.GetFullPath (filename);

                if (!File.Exists (filename))
                {
                    return false;
                }

                // Read permission for the file
                FileIOPermission filePermission = new FileIOPermission (FileIOPermissionAccess.Read, filename);
                // Open file stream

                TextReader rd = new StreamReader (filename);
                string str = "";
                bool bInComment = false;

                // Comment markers, '=' and quotes are searched in the blanked copy, but the text
                // is cut from the original line. Both must always be updated together.
                while ((str = rd.ReadLine ()) != null)
                {
                    string check = strWithoutQuotes (str);

                    if (bInComment)
                    {
                        int ind_comment = check.IndexOf ("*/");
                        if (ind_comment >= 0) // Ende Kommentar in der Zeile finden
                        {
                            str = str.Substring (ind_comment + 2);
                            bInComment = false;
                        }

                        str = str.Trim ();
                        check = strWithoutQuotes (str);
                        if (str == String.Empty)
                        {
                            // Leerzeile, weiter gehen
                            continue;
                        }
                    }

                    if (!bInComment)
                    {
                        int ind_comment = check.IndexOf ("//");
                        if (ind_comment >= 0) // Kommentar in der Zeile finden
                        {
                            str = str.Substring (0, ind_comment);
                            check = strWithoutQuotes (str);
                        }

                        ind_comment = check.IndexOf ("/*");
                        if (ind_comment >= 0) // Kommentar in der Zeile finden
                        {
                            str = str.Substring (0, ind_comment);
                            // ein Kommentar, der in derselben Zeile endet, bleibt nicht offen
                            bInComment = check.IndexOf ("*/", ind_comment + 2) < 0;
                            check = strWithoutQuotes (str);
                        }

                        str = str.Trim ();
                        check = strWithoutQuotes (str);
                        if (str != String.Empty)
                        {
                            string strEntry = "";
                            string strData = "";

                            int ind_assign = check.IndexOf ("=");
                            // Keys are uppercased so lookups ignore case. For a duplicate key,
                            // both entries are kept, and the indexer returns the first one. The
                            // quotes are kept in the value.
                            if (ind_assign >= 0) // Zuweisung in der Zeile finden
                            {
                                strEntry = str.Substring (0, ind_assign);
                                strEntry = strEntry.Trim ();
                                strEntry = strEntry.ToUpper ();
                                strData = str.Substring (ind_assign + 1);
                                strData = strData.Trim ();

                                m_strEntry.Add (strEntry);
                                m_strData.Add (strData);
                            }
                        }
                    }
                }

                // The reader is closed only on success. If an exception occurs during reading, the
                // file handle stays open until it is collected.
                rd.Close ();
            }
            catch (Exception ex)
            {
                m_strError = ex.Message;
                return false;
            }

            return true;
        }

        public string Error
        {
            get { return m_strError; }
        }

        /// <summary>
        /// A missing key returns "", never null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                name = name.ToUpper();

                for (int i = 0; i < m_strEntry.Count; i++)
                {
                    if (name.Equals (m_strEntry[i]))
                    {
                        return m_strData[i];
                    }
                }
                return "";
            }
        }


        public int iGet (string name)
        {
            try
            {
                name = name.ToUpper ();

                for (int i = 0; i < m_strEntry.Count; i++)
                {
                    if (name.Equals (m_strEntry[i]))
                    {
                        if (m_strData[i] == String.Empty)
                        {
                            return 0;
                        }

                        // Values that are not numbers, or that overflow Int32, return 0, the same
                        // as a missing key.
                        return System.Convert.ToInt32 (m_strData[i]);
                    }
                }
            }
            catch
            {
            }

            return 0;
        }
    }

    /// <summary>
    /// Stellt Funktionen bereit, um Texte in eine Log-Datei zu schreiben
    /// </summary>
    public sealed class Logdata
    {
        #region "Variablen"
        private object m_pLockLog = new object ();
        // Objekt für den Lock, 
        // damit bei geposteten Ereignissen aus anderen Threads nicht gleichzeitig 
        // mehrere Instanzen der Methoden vAddLog, vAddRow, vSaveLogLine, ... aufgerufen
        // werden. Die Objekte sollten Thread-Sicher sein, aber zu sicher ist nie verkehrt

        private string m_strLogpathname = ""; // Pfad der Logdatei

        volatile bool m_bTableOpen; // setzen, wenn Tabelle mit Kopfzeile bereits offen ist
        bool m_bSuppressHeader; // Kopfzeilen in Logfile weglassen

        private string m_strUserReplace = Guid.NewGuid () .ToString ();

        string m_strDefaultLogMainFolder = "";

        string m_strDefaultLogConfigFile = "";

        string m_strDefaultLogCurrentFile = "";

        // Aktivierung-Konfigurationsdatei vom defaultLog
        FileSystemWatcher m_pDefaultLogSystemWatch = new FileSystemWatcher ();

        volatile bool m_bDefaultLog; // default-log aktiviert

        object m_pDefaultLogConfigLock = new object ();

        int m_iDefaultLogLevel;

        /// <summary>
        /// Zeitpunkt des Log(wird fuer Lognamen Datum%Uhrzeit verwendet)
        /// </summary>
        DateTime m_dtLogtime = System.DateTime.Now;
        private bool m_bStart = true;
        private bool m_bClearLogfileAtStart; //leert Log-Datei beim Starten

        private bool m_bRunLog = true;

        private LogTable m_pTable = null;

        private int m_iLevel = 0;

        private int m_iThrowExceptionLevel = 0;

        /// <summary>
        /// Username, der im Laufe eines Programms gesetzt werden sollte
        /// </summary>
        private string m_strUsername = "";

        /// <summary>
        /// standardmässig der Name des Programms. Bei einem Server-Log, muss der Source auf
        /// Server gesetzt werden
        /// </summary>
        private string m_strSource = "local";

        /// <summary>
        /// Queue, die die letzten Einträge aufnimmt
        /// </summary>
        private Queue<LogEntry> m_pEntryQueue = new Queue<LogEntry> (100);
        private int m_iQueueSize = 100;

        /// <summary>
        /// Kategorien, die geloggt werden
        /// </summary>
        private SortedList<string, Object> m_strLogCategorie = new SortedList<string, object> ();
        private SortedList<string, Object> m_strLogExceptCategorie = new SortedList<string, object> ();
        #endregion

        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        private Logdata ()
        {
            // The static instance always configures itself from Logdata.cfg next to the
            // executable; bStart can later reload from another file.
            string configFile = System.IO.Path.Combine (System.AppDomain.CurrentDomain.BaseDirectory, "Logdata.cfg");

            bInit (configFile);
        }

        /// <summary>
        /// Initialiserung der Klasse
        /// </summary>
        /// <returns>false im Fehlerfall</returns>
        /// <param name="logdataConfigPath">Pfad zum Logdata-Konfigurations-INI-File</param>
        [ReliabilityContract (Consistency.WillNotCorruptState, Cer.Success)]
        private bool bInit (string logdataConfigPath)
        {
            IniRead ir = new IniRead ();

            // Konfigurationsdatei laden
            if (ir.bLoad (logdataConfigPath))
            {
                // A missing Logpathname key yields "", which disables the main file until
                // strLogpathname or bStart sets a path.
                m_strLogpathname = ir["Logpathname"];

                m_bSuppressHeader = (ir.iGet ("SuppressHeader") > 0) ? true : false;

                String str_cat = ir["LogCategory"];

                // The indexer never returns null, so this check always passes; an empty value
                // splits to one empty string, which is skipped.
                if (str_cat != null)
                {
                    string[] strs = str_cat.Split (";".ToCharArray ());

                    for (int i = 0; i < strs.Length; i++)
                    {
                        if (strs[i] != string.Empty)
                        {
                            string cat = strs[i].ToUpper ();

                            if (!m_strLogCategorie.ContainsKey (cat))
                            {
                                m_strLogCategorie.Add (cat, null);
                            }
                        }
                    }
                }

                str_cat = ir["LogExceptCategory"];

                if (str_cat != null)
                {
                    string[] strs = str_cat.Split (";".ToCharArray ());

                    for (int i = 0; i < strs.Length; i++)
                    {
                        if (strs[i] != string.Empty)
                        {
                            string cat = strs[i].ToUpper ();

                            if (!m_strLogExceptCategorie.ContainsKey (cat))
                            {
                                m_strLogExceptCategorie.Add (cat, null);
                            }
                        }
                    }
                }

                // Logpfad mit Datum füllen
                m_strLogpathname = m_strLogpathname.Replace ("%date", m_dtLogtime.Year.ToString ()
                                           + m_dtLogtime.Month.ToString ("d2")
                                           + m_dtLogtime.Day.ToString ("d2"));

                // Logpfad mit Uhrzeit füllen
                m_strLogpathname = m_strLogpathname.Replace ("%time", m_dtLogtime.Hour.ToString ("d2")
                                           + m_dtLogtime.Minute.ToString ("d2"));

                m_iLevel = ir.iGet ("LogLevel");

                m_iThrowExceptionLevel = ir.iGet ("ThrowExceptionLevel");

                // Without the key (0) the queue size stays as it is, 100 by default.
                int i_queue = ir.iGet ("LogQueue");
                if (i_queue > 0)
                    m_iQueueSize = i_queue;

                m_bClearLogfileAtStart = ir.iGet ("ClearLogfileAtStart") > 0 ? true : false;
            }

            try
            {
                String localAppDataFolder = System.Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData);

                m_strDefaultLogMainFolder = System.IO.Path.Combine(localAppDataFolder, "ValroRio");

                // Ordner (erforderlichenfalls) anlegen
                if (!System.IO.Directory.Exists (m_strDefaultLogMainFolder))
                {
                    System.IO.Directory.CreateDirectory (m_strDefaultLogMainFolder);
                }

                // Defaultlog Konfigurationsdatei setzen
                m_strDefaultLogConfigFile = System.IO.Path.Combine (m_strDefaultLogMainFolder, "log.cfg");
                // Wenn nicht vorhanden, eine neue anlegen
                if (!File.Exists (m_strDefaultLogConfigFile))
                {
                    vCreateDefaultLogConfig ();
                }

                // den Name der Anwendung ermitteln: Basis-Ordner
                string strAssemblyFolder = System.AppDomain.CurrentDomain.BaseDirectory;
                // es kommt immer ein \ am Ende; abschneiden
                while (strAssemblyFolder.EndsWith (@"\"))
                {
                    strAssemblyFolder = strAssemblyFolder.Substring (0, strAssemblyFolder.Length - 1);
                }
                // den Teil, der nach dem letzen \ kommt
                strAssemblyFolder = System.IO.Path.GetFileName (strAssemblyFolder);
                // der Pfad im Log-Ordner: Programmordner
                string strTmp = System.IO.Path.Combine (m_strDefaultLogMainFolder, strAssemblyFolder);

                char[] achar = System.IO.Path.GetInvalidPathChars ();

                // alle nicht erlaubten Zeichen - Ersetzen
                for (int i = 0; i < achar.Length; i++)
                {
                    strTmp = strTmp.Replace (achar[i], '_');
                }

                string strAppName = AppDomain.CurrentDomain.FriendlyName;

                // In the default AppDomain the friendly name is the generic "DefaultDomain", so
                // the executable name is used instead.
                if(strAppName.ToLower().Equals("defaultdomain"))
                {
                    strAppName = System.IO.Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess ().MainModule.ModuleName);
                }

                achar = System.IO.Path.GetInvalidFileNameChars();

                // alle nicht erlaubten Zeichen ersetzen
                for (int i = 0; i < achar.Length; i++)
                {
                    strAppName = strAppName.Replace (achar[i], '_');
                }

                System.DateTime now = System.DateTime.Now;

                // Seconds are part of the name, so each start normally gets its own default log
                // file. Example: "App 2024.07.03 14.05.09.htm".
                strAppName = strAppName + " " + now.Year.ToString() + "." + now.Month.ToString("D2") + "." + now.Day.ToString("D2") +
                    " " + now.Hour.ToString("D2") + "." + now.Minute.ToString("D2") + "." + now.Second.ToString("D2") + ".htm"; 

                strTmp = System.IO.Path.Combine(strTmp, strAppName);

                m_strDefaultLogCurrentFile = strTmp;

                vLoadDefaultLogConfigFile ();

                m_pDefaultLogSystemWatch.Path = m_strDefaultLogMainFolder;
                // Only LastWrite changes are watched. The watched folder holds all per-application
                // subfolders, and no Filter is set, so any write there reloads log.cfg.
                m_pDefaultLogSystemWatch.NotifyFilter = System.IO.NotifyFilters.LastWrite;

                m_pDefaultLogSystemWatch.Changed += m_pDefaultLogSystemWatch_Changed;

                // Überwachung starten, damit eine Änderung an log.cfg im laufenden Programm gilt
                m_pDefaultLogSystemWatch.EnableRaisingEvents = true;
            }
            catch
            {
            }

            System.AppDomain.CurrentDomain.ProcessExit += ProcessExit;
            System.AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            System.AppDomain.CurrentDomain.DomainUnload += CurrentDomain_DomainUnload;

            System.Windows.Forms.Application.ThreadException += Application_ThreadException;
            System.Windows.Forms.Application.ThreadExit += Application_ThreadExit;
            System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;

            if (!m_bSuppressHeader)
            {
                vAddLog ("Programm " + Process.GetCurrentProcess ().MainModule.ModuleName + " gestartet", 20);

                String version = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo.ToString();
                vAddLog ("Version Info: " + version, 20);
            }

            return true;
        }

        private void vCreateDefaultLogConfig ()
        {
            lock (m_pDefaultLogConfigLock)
            {
                try
                {
                    // AppendText creates the file. The default contents keep the default log off,
                    // with level 1000 ready for when it is enabled.
                    using (StreamWriter strfile = File.AppendText (m_strDefaultLogConfigFile))
                    {
                        strfile.WriteLine ("level=1000");
                        strfile.WriteLine ("enable=0");
                    }
                }
                catch
                {
                }
            }
        }

        private void vLoadDefaultLogConfigFile ()
        {
            lock (m_pDefaultLogConfigLock)
            {
                IniRead ir = new IniRead ();

                // If log.cfg cannot be read, the previous level and enable values stay in effect.
                if (!ir.bLoad (m_strDefaultLogConfigFile))
                    return;

                m_iDefaultLogLevel = ir.iGet ("level");

                m_bDefaultLog = ir.iGet ("enable") > 0 ? true : false;
            }
        }

        private void m_pDefaultLogSystemWatch_Changed (object sender, FileSystemEventArgs e)
        {
            vLoadDefaultLogConfigFile ();
        }

        /// <summary>
        /// Apllication - Ereignisse
        /// </summary>
        private void Application_ApplicationExit (object sender, EventArgs e)
        {
            vClose ();
        }

        private void Application_ThreadExit (object sender, EventArgs e)
        {
            vClose ();
        }

        private void Application_ThreadException (object sender, ThreadExceptionEventArgs e)
        {
            // This calls vAddLog on the static instance, not on this instance; they are the same
            // object because the constructor is private.
            pLog.vAddLog ("Thread Exception:", e.Exception, "Logdata");
            // Mit diesem Handler läuft das Programm nach der Ausnahme weiter, der Logger daher auch.
        }

        private void CurrentDomain_DomainUnload (object sender, EventArgs e)
        {
            vClose ();
        }

        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        private void CurrentDomain_UnhandledException (object sender, UnhandledExceptionEventArgs e)
        {
            // The level-20 line is written only when LogLevel >= 20; the level-10 line after it
            // is written from LogLevel 10 on.
            pLog.vAddLog ("Programm wird wegen Fehler verlassen", 20);
            pLog.vAddLog ("Unhandled Exception aufgetreten\r\n" + e.ExceptionObject.ToString(), 10);
            vClose ();
        }

        private void ProcessExit (object sender, EventArgs args)
        {
            vClose ();
        }

        public delegate void delOnLog(DateTime dt, string text, int level, string kategorie);
        public event delOnLog OnLog;

        /// <summary>
        /// gibt zurück, ob die aktuelle Anwendung im DEBUG-Modus läuft
        /// </summary>
        public bool bIsDebug
        {
            get
            {
                try
                {
                    return System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo.IsDebug;
                }
                catch 
                {
                    return false;
                }
            }
        }

        private void vClose ()
        {
            lock (m_pLockLog)
            {
                // The closing tag is written only once. m_bTableOpen is then cleared, so repeated
                // exit events do not add more </table> tags. vClose is hooked to several events
                // that can all fire.
                if (m_bTableOpen)
                {
                    // This write happens while m_bRunLog is still true; m_bRunLog is cleared only
                    // after it, and that order is needed.
                    vWriteToDisk ("</table>", 0, true);
                }

                vFlush ();

                m_bTableOpen = false;
                // After this, entries still reach the queue and the default log, but the main file
                // ignores them until bIsRunning or bStart turns logging back on.
                m_bRunLog = false;
            }
        }

        string strOpenTableText
        {
           get {
                string s = "<table style=\"border:1px solid lightgray;\" cellspacing=\"0\" cellpadding=\"2\"> " + 
                    "<tr>";

                string[] columns = {"Quelle", "Zeit", "Art", "Kategorie", "Nachricht"};

                for(int i = 0; i < columns.Length; i++)
                {
                    s += "<th>" + strMakeReplacements (columns[i]) + "</th>";
                }

                s += "</tr>";

                return s;
            }
        }

        /// <summary>
        /// Wenn gepuffert wird, rausschreiben!
        /// </summary>
        private void vFlush ()
        {
        }

        /// <summary>
        /// Aussteigen
        /// </summary>
        public void vStop ()
        {
            vClose ();
        }

        /// <summary>
        /// Startet den Logger
        /// </summary>
        /// <param name="logdataConfigPath">Pfad zur Konfigurationsdatei</param>
        /// <param name="logfilePath">Pfad zur Logdatei, optional</param>
        /// <returns></returns>
        public bool bStart(string logdataConfigPath, string logfilePath)
        {
            // bInit always returns true, so m_bRunLog is set to true again even after vStop. This
            // second call also subscribes the exit and exception handlers again and attaches
            // another Changed handler to the watcher, so each event then calls vClose several
            // times.
            m_bRunLog = bInit (logdataConfigPath);
            // ohne logfilePath (null oder leer) bleibt der Pfad aus der Konfigurationsdatei
            if (!String.IsNullOrEmpty (logfilePath))
                m_strLogpathname = logfilePath;

            // um eine Logdatei sauber zu behalten wird sie beim Start gelöscht
            if (m_strLogpathname != String.Empty && m_bClearLogfileAtStart)
            {
                try
                {
                    m_bStart = false;

                    if (!m_bSuppressHeader)
                    {
                        // Deletion is skipped when the header is suppressed, so files without
                        // headers are appended across runs.
                        File.Delete (m_strLogpathname);
                    }
                }
                catch
                {
                    // Ignore
                }
            }

            // With a header enabled, bInit has already logged these two start lines, so a
            // successful bStart writes them a second time.
            if (!m_bSuppressHeader)
            {
                vAddLog ("Programm " + Process.GetCurrentProcess ().MainModule.ModuleName + " gestartet", 20);

                vAddLog ("Version Info: " + Process.GetCurrentProcess ().MainModule.FileVersionInfo.ToString(), 20);
            }

            return m_bRunLog;
        }

        /// <summary>
        /// ob der logger noch läuft
        /// </summary>
        public bool bIsRunning
        {
            get { return m_bRunLog; }
            set { m_bRunLog = value; }
        }

        /// <summary>
        /// Liefert ein Objekt <see cref="Logdata"/> zurück
        /// </summary>
        public static Logdata pLog
        {
            get
            {
                return m_Log;
            }
        }

        #region "Source"
        /// <summary>
        /// den Source des Log-Eintrags setzen
        /// </summary>
        public string strSource
        {
            get { return m_strSource; }
            set { m_strSource = value; }
        }
        #endregion

        #region "Logpathname"
        /// <summary>
        /// Log-Pfad setzen
        /// </summary>
        public string strLogpathname
        {
            get { return m_strLogpathname; }
            // m_bTableOpen is reset only when the path changes; the next entry then writes a
            // fresh table header into the new file.
            set
            {
                // Prüfen, ob der Logpfad geändert wurde
                // dann muss die Datei neu geöffnet und mit der entsprechenden Kopfzeile versehen werden
                // damit der Body (der Rest der HTML-Datei und schliessendem </table>) zum Header passt
                if (!String.IsNullOrEmpty (value))
                {
                    if (!String.IsNullOrEmpty (m_strLogpathname))
                    {
                        if (!(value.ToUpper () .Equals (m_strLogpathname.ToUpper ())))
                        {
                            m_bTableOpen = false;
                        }
                    }
                    else
                    {
                        m_bTableOpen = false;
                    }
                }

                m_strLogpathname = value;
            }
        }
        #endregion

        #region "Level"
        /// <summary>
        /// aktuellen Log-Level setzen
        /// </summary>
        public int iLevel
        {
            get { return m_iLevel; }
            set { m_iLevel = value; }
        }
        #endregion

        #region "throw Exception Level"
        /// <summary>
        /// log-level, bei dem auch noch ein Exception geworfen wird
        /// </summary>
        public int iThrowExceptionLevel
        {
            get { return m_iThrowExceptionLevel; }
            set { m_iThrowExceptionLevel = value; }
        }
        #endregion

        #region "strUsername"
        /// <summary>
        /// ersetzt, wenn %user im Pfad erhalten ist
        /// </summary>
        public string strUsername
        {
            // The log file is renamed only the first time a user name is set, and only when the
            // path contains %user and logging is running. Later changes just update the name, so
            // the following writes go to a different file without a move.
            set
            {
                // wir machen einen rename der Logdatei, wenn ein Benutzerzeichen im Pfad erhalten ist
                if (m_strUsername == String.Empty &&
                   m_strLogpathname.IndexOf ("%user", StringComparison.CurrentCultureIgnoreCase) >= 0 && m_bRunLog)
                {
                    // Logdatei nehmen
                    lock (m_pLockLog)
                    {
                        var old = m_strUsername;


                        var strOldFileName = strGetLogPathName();
                        // Backslashes are removed so the user name cannot add folder levels to the
                        // log path. Example: "DOM\\max" becomes "DOMmax".
                        m_strUsername = value.Replace("\\", "");
                        var newFileName = strGetLogPathName();

                        if (newFileName == String.Empty)
                        {
                            m_strUsername = old;

                            // Fehler protokollieren
                            pLog.vAddLog("Setzen des Benutzernamens '" + value.Replace("\\","") + "' als Bestandteil des Logdateinamens fehlgeschlagen", 20, "Log");

                            return;
                        }

                        try
                        {
                            // Before a name is set, %user resolves to a per-process GUID. The old
                            // file therefore has a unique name that the move turns into the
                            // user-specific one.
                            if (File.Exists(strOldFileName))
                            {
                                File.Move(strOldFileName, newFileName);
                            }
                        }
                        catch
                        {
                            //ignore, if the file is locked or can't be moved
                        }

                    }
                }

                // Benutzernamen
                m_strUsername = value.Replace("\\", "");
            }
        }
        #endregion

        #region "Queue"
        /// <summary>
        /// Liste der letzten Einträge
        /// </summary>
        public List<LogEntry> pGetQueue()
        {
            List<LogEntry> entries = null;
            lock (m_pEntryQueue)
            {
                entries = new List<LogEntry> (m_pEntryQueue.ToArray ());
            }
            return entries;
        }

        /// <summary>
        /// Grösse der Logqueue
        /// </summary>
        public int iQueueSize
        {
            get { return m_iQueueSize; }
            set { m_iQueueSize = value; }
        }
        #endregion

        /// <summary>
        /// den kompletten Logpfad, mit allen Ersetzungen (%User und so) zurückgeben
        /// </summary>
        /// <returns></returns>
        private string strGetLogPathName()
        {
            if (m_strLogpathname == null)
            {
                return "";
            }

            string user = m_strUsername;

            if (user == String.Empty)
            {
                // A random GUID stands in for a missing user name, so separate runs before login
                // never share a file.
                user = m_strUserReplace;
            }

            return m_strLogpathname.Replace ("%user", user);
        }

        /// <summary>
        /// Text auf Platte schreiben
        /// </summary>
        /// <param name="text"></param>
        /// <param name="errorLevel">ErrorLevel, bei dem der Text geschrieben wird</param>
        /// <param name="bIsInTable">true, wenn der Teil eine öffnende und schliessende Tabelle hat oder Teil einer offenen Tabelle ist</param>
        private void vWriteToDisk(string text, int errorLevel, bool bIsInTable)
        {
            // Tabelle öffnen
            bool bOpenedTableNow = false;

            // The header is prepended whenever m_bTableOpen is false. The flag is set only when a
            // file below takes the text, so a skipped entry leaves the header for the next one.
            if (!m_bTableOpen)
            {
                text = strOpenTableText + text;
                bOpenedTableNow = true;
            }

            // The write condition is m_iLevel >= errorLevel. With the default LogLevel 0, only
            // level-0 rows (tables, stack traces, closing tags) and the negative separator rows
            // reach the main file.
            if (m_iLevel >= errorLevel && m_bRunLog && m_strLogpathname != null && m_strLogpathname != String.Empty)
            {
                m_bTableOpen = true;
                string filename = strGetLogPathName();

                // die Zugriffe werden gewrapped, damit ein Fehler beim Schreiben nicht zum Absturz führt
                if (filename != String.Empty && m_bClearLogfileAtStart && m_bStart)
                {
                    try
                    {
                        m_bStart = false;

                        if (!m_bSuppressHeader)
                        {
                            File.Delete (filename);
                        }
                    }
                    catch
                    {
                    }
                }

                if (filename != String.Empty)
                {
                    try
                    {
                        // Tabellen-Beginn, wenn die Logdatei neu angelegt wird
                        if (!File.Exists(filename) & bIsInTable && !bOpenedTableNow)
                        {
                            text = strOpenTableText + text;
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Text schreiben
                        using (StreamWriter strfile = File.AppendText (filename))
                        {
                            strfile.Write (text);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine (e.Message);
                    }
                }
            }

            // The default log is independent of m_bRunLog and LogLevel; only its own enable flag
            // and level apply. Text prepended above for the main file is also written here, so
            // both files receive the same header once.
            if (m_bDefaultLog)
            {
                try
                {
                    if (m_iDefaultLogLevel >= errorLevel)
                    {
                        m_bTableOpen = true;
                        String dir = Path.GetDirectoryName(m_strDefaultLogCurrentFile);

                        if (!Directory.Exists (dir))
                        {
                            Directory.CreateDirectory (dir);
                        }

                        try
                        {
                            // Tabellen-Beginn, wenn die Logdatei nicht existiert
                            if (!File.Exists(m_strDefaultLogCurrentFile) & bIsInTable && !bOpenedTableNow)
                            {
                                text = strOpenTableText + text;
                            }
                        }
                        catch
                        {
                        }

                        using (StreamWriter strfile = System.IO.File.AppendText (m_strDefaultLogCurrentFile))
                        {
                            strfile.Write (text);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Ersetzung von HTML-Spezial-Zeichen
        /// </summary>
        /// <param name="strText">zu ändernder Text</param>
        /// <returns>Text mit Sonderzeichen</returns>
        internal static string strMakeReplacements(string strText)
        {
            // Line breaks are swapped for a placeholder before escaping, so the <br> inserted at
            // the end is not itself escaped. Example: "a<b\r\nc" becomes "a&lt;b<br>\r\nc". Input
            // that already contains "Enter_Enter" also turns into a line break.
            strText = strText.Replace ("\r", "").Replace ("\n", "Enter_Enter");

            // & must be replaced first; otherwise the & of every entity added later would be
            // escaped again.
            strText = strText.Replace ("&", "&amp;");
            strText = strText.Replace ("§", "&sect;");

            strText = strText.Replace ("ß", "&szlig;");
            strText = strText.Replace ("à", "&agrave;");
            strText = strText.Replace ("á", "&aacute;");
            strText = strText.Replace ("â", "&acirc;");
            strText = strText.Replace ("ä", "&auml;");
            strText = strText.Replace ("è", "&egrave;");
            strText = strText.Replace ("é", "&eacute;");
            strText = strText.Replace ("ê", "&ecirc;");
            strText = strText.Replace ("ì", "&igrave;");
            strText = strText.Replace ("í", "&iacute;");
            strText = strText.Replace ("î", "&icirc;");
            strText = strText.Replace ("ò", "&ograve;");
            strText = strText.Replace ("ó", "&oacute;");
            strText = strText.Replace ("ô", "&ocirc;");
            strText = strText.Replace ("ö", "&ouml;");
            strText = strText.Replace ("ù", "&ugrave;");
            strText = strText.Replace ("ú", "&uacute;");
            strText = strText.Replace ("û", "&ucirc;");
            strText = strText.Replace ("ü", "&uuml;");
            strText = strText.Replace ("À", "&Agrave;");
            strText = strText.Replace ("Á", "&Aacute;");
            strText = strText.Replace ("Â", "&Acirc;");
            strText = strText.Replace ("Ä", "&Auml;");
            strText = strText.Replace ("È", "&Egrave;");
            strText = strText.Replace ("É", "&Eacute;");
            strText = strText.Replace ("Ê", "&Ecirc;");
            strText = strText.Replace ("Ì", "&Igrave;");
            strText = strText.Replace ("Í", "&Iacute;");
            strText = strText.Replace ("Î", "&Icirc;");
            strText = strText.Replace ("Ò", "&Ograve;");
            strText = strText.Replace ("Ó", "&Oacute;");
            strText = strText.Replace ("Ô", "&Ocirc;");
            strText = strText.Replace ("Ö", "&Ouml;");
            strText = strText.Replace ("Ù", "&Ugrave;");
            strText = strText.Replace ("Ú", "&Uacute;");
            strText = strText.Replace ("Û", "&Ucirc;");
            strText = strText.Replace ("Ü", "&Uuml;");

            strText = strText.Replace ("<", "&lt;");
            strText = strText.Replace (">", "&gt;");
            strText = strText.Replace ("\"", "&quot;");

            // This must come after the < and > replacements, or the inserted <br> would be
            // escaped.
            strText = strText.Replace ("Enter_Enter", "<br>\r\n");

            return strText;
        }

        /// <summary>
        /// F&uuml;gt einen text in den Log ein
        /// </summary>
        public void vAddLog(string text, int errorLevel)
        {
            vAddLog (text, errorLevel, "");
        }

        /// <summary>
        /// Erstellt eine neue Tabelle
        /// </summary>
        public void vBeginTable()
        {
            m_pTable = new LogTable();
        }

        /// <summary>
        /// F&uuml;gt eine neue Zeile in die Tabelle ein
        /// </summary>
        public void vAddRow()
        {
            // Zeile
            m_pTable.vAddRow();
        }

        /// <summary>
        /// F&uuml;gt eine Spalte in die Tabelle ein
        /// </summary>
        public void vAddColumn(string colText)
        {
            m_pTable.vAddColumn(colText);
        }

        /// <summary>
        /// F&uuml;gt eine Zelle in die Tabelle ein
        /// </summary>
        /// <param name="col">Spalten-Index</param>
        /// <param name="text">Text</param>
        public void vAddCell ( int col, string text)
        {
            // The cell goes into the last row, so vAddRow must have been called after vBeginTable;
            // otherwise the row index is -1.
            m_pTable.vAddCell( m_pTable.pRows.Count - 1, col, text);
        }

        /// <summary>
        /// F&uuml;gt eine Zelle in die Tabelle ein
        /// </summary>
        /// <param name="row">Zeilen-Index</param>
        /// <param name="col">Spalten-Index</param>
        /// <param name="text">Inhalt</param>

        public void vAddCell(int row, int col, string text)
        {
            m_pTable.vAddCell(row, col, text);
        }

        /// <summary>
        /// Eine Tabelle in den Log einfügen
        /// </summary>
        public void vEndTable ()
        {
            string str = "<table border=\"1\"> <tr>";

            for(int i = 0; i < m_pTable.strColumns.Count; i++)
            {
                str += "<th>" + strMakeReplacements (m_pTable.strColumns[i]) + "</th>";
            }

            str += "</tr>";

            for(int i = 0; i < m_pTable.pRows.Count; i++)
            {
                str += "<tr>";

                for(int x = 0; x < m_pTable.pRows[i].strColumns.Count; x++)
                {
                    string field = strMakeReplacements (m_pTable.pRows[i].strColumns[x]);
                    // Empty cells get a non-breaking space so that borders are drawn around them.
                    if (field == String.Empty)
                    {
                        field = "&#160;";
                    }

                    str += "<td>" + field + "</td>";
                }

                str += "</tr>";
            }

            str += "</table>";

            // Level 0 means the table is written whenever the log is running and a path is set,
            // and it is also written to the default log. vBeginTable must have been called first,
            // or m_pTable is null.
            lock (m_pLockLog)
            {
                vWriteToDisk (str, 0, true);
            }
        }

        /// <summary>
        /// Einen Log-Eintrag zufügen
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="ex">Exception</param>
        /// <param name="categorie">Kategorie</param>
        public void vAddLog(string text, Exception ex, string categorie)
        {
            try
            {
                // A null text passes this check and is logged as "Exception catch: ". Only the
                // empty string skips the line.
                if (text != String.Empty)
                {
                    vAddLog ("Exception catch: " + text, 8, categorie);
                }

                if (ex != null)
                {
                    // ToString already contains the inner exceptions, so the recursive call below
                    // logs each of them a second time, as a separate entry.
                    vAddLog (ex.ToString(), 8, categorie);
                    if (ex.InnerException != null)
                    {
                        vAddLog ("Inner Exception:", ex.InnerException, categorie);
                    }
                }
            }
            catch (Exception ex2)
            {
                // If this inner call also fails, the new exception propagates to the caller, as
                // happens with an exception thrown at ThrowExceptionLevel.
                vAddLog ("Exception bei der Ausgabe einer Exception:"  + ex2.ToString(), 10, categorie);
            }
        }

        /// <summary>
        /// speichert einen Logeintrag zu in die Logdatei
        /// </summary>
        /// <param name="source">die Quelle des Eintrags</param>
        /// <param name="exTime">Zeit, ab der Eingabe, des Eintrags</param>
        /// <param name="text">der Log-Text</param>
        /// <param name="errorLevel">Error-Level des Eintrags</param>
        /// <param name="category">die Kategorie des Log-Eintrags</param>
        public void vAddLog (string source, DateTime exTime, string text, int errorLevel, string category)
        {
            // wenn keine Source angegeben ist, wird der default verwendet
            string use_source = m_strSource;
            if(source != String.Empty)
            {
                use_source = source;
            }

            lock (m_pLockLog)
            {
                // The entry is queued before the m_bRunLog and category checks. pGetQueue
                // therefore also returns entries that were filtered out or logged after the logger
                // stopped.
                vAddQueue(new LogEntry(LogEntry.SourceType.Unknown, text, errorLevel, category, exTime));

                if (!m_bRunLog)
                    return;

                // Category filters only suppress levels above 10. Errors (<= 10) are always
                // written, whatever LogCategory and LogExceptCategory say. An empty LogCategory
                // list means every category passes.
                if (m_strLogCategorie.Count > 0 &&
                    !m_strLogCategorie.ContainsKey(category.ToUpper()) &&
                    errorLevel > 10)
                    return;

                if (m_strLogExceptCategorie.ContainsKey(category.ToUpper()) &&
                    errorLevel > 10)
                    return;

                // str für Log
                string strlog = "";
                string strEx = text;

                // Negative levels are not severities but row kinds. -1 is a coloured separator
                // whose text is the colour, and -2 is preformatted text. Any other negative value
                // leaves strlog empty, and then only the table header may be written. Because
                // m_iLevel >= errorLevel, negative rows pass the file-level check for any LogLevel
                // of 0 or more.
                if (errorLevel < 0)
                {
                    if (errorLevel == -1)
                        strlog = "<tr colspan=\"5\" style=\"background-color:" + text + "\"><td> </td>";

                    if (errorLevel == -2)
                    {
                        // For -2 the text is already HTML: vAddLog(string, Color) escapes it and
                        // wraps it in a coloured label, so it goes into the cell as it is.
                        strlog = "<tr colspan=\"5\"><td>" + text + "</td>";
                    }
                }
                // normaler Log-Eintrag
                else
                {
                    DateTime date = exTime;
                    string strErrorLevel = "";
                    string strCategory = "";
                    string strDatum = "";
                    Color col = Color.White;
                    Color colText = Color.Black;

                    if (category != String.Empty)
                    {
                        strCategory = category;
                    }

                    // Level bands: <= 10 is Fehler (pink, also sent to Trace), 11..19 is Warnung
                    // (orange), and 20 or more is Information. A lower number is more severe, and
                    // an entry is written when the configured level is >= the entry level.
                    if (errorLevel <= 10)
                    {
                        strErrorLevel = "Fehler";
                        col = Color.FromArgb (255, 200, 200);
                        colText = Color.Black;

                        Trace.TraceError (text);
                    }
                    else if (errorLevel < 20)
                    {
                        col = Color.Orange;
                        colText = Color.Black;
                        strErrorLevel = "Warnung";
                    }
                    else
                    {
                        colText = Color.Black;
                        col = Color.White;
                        strErrorLevel = "Information";
                    }

                    try
                    {
                        // Listener exceptions are swallowed so a faulty subscriber cannot stop the
                        // row from being written. The event fires inside m_pLockLog, so a handler
                        // that blocks also blocks every other logging thread.
                        if (OnLog != null)
                        {
                            OnLog.Invoke (date, text, errorLevel, category);
                        }
                    }
                    catch
                    {
                    }

                    strDatum = date.ToShortDateString () + " " + date.ToLongTimeString ();

                    string sparams = "style=\"font-size:10px; border:1px solid lightgray;\"";
                    string sTextParams = "style=\"font-size:14px; border:1px solid lightgray;\"";

                    // Rows are never closed with </tr>; each row relies on the next <tr> to end
                    // the previous one.
                    strlog = "<tr style=\"color:" + strGetColor (colText) + "; background:" + strGetColor (col) + ";\">" +
                        "<td " + sparams + "> " + use_source + "</td>" +
                        "<td " + sparams + " nowrap>" + strDatum + "</td>" +
                        "<td " + sparams + ">" + strErrorLevel + "</td>" +
                        "<td " + sparams + ">" + strMakeReplacements (strCategory) + "</td>" +
                        "<td " + sTextParams + ">" + strMakeReplacements (text) + "</td>";

                }

                vWriteToDisk (strlog, errorLevel, true);

                // Stack-Trace ausgeben
                if (errorLevel <= 10 && errorLevel > 0)
                {
                    vReportCallStack ();
                }

                //  eine neue Ausnahme nach einem Fehler werfen
                Exception exThrow = new Exception (strEx);

                // Ausnahme werfen, wenn z.B. eine schwerer Fehler aufgetreten ist
                // ein Fehlerlevel von 0 setzt iThrowExceptionLevel ausser Kraft!
                if (errorLevel <= m_iThrowExceptionLevel && errorLevel > 0)
                {
                    // versuche die Datei anzuzeigen, wenn es falsch hier zu einem Nebenfehler
                    // kommt wird die Hauptfehlermeldung nicht unterdrückt (try catch)
                    try
                    {
                        var logFile = strGetLogPathName ();

                        if (logFile != String.Empty)
                        {
                            Process.Start(logFile);
                        }
                    }
                    catch
                    {
                        // ist uns egal
                    }

                     // Thrown while m_pLockLog is still held; the lock is released as the
                     // exception leaves the lock block. The exception carries the entry's text; the
                     // log file is opened with its associated program just before.
                     throw exThrow;
                }
            }
        }

        /// <summary>
        /// speichert einen Logeintrag zu in die Logdatei
        /// </summary>
        /// <param name="text">der Log-Text</param>
        /// <param name="errorLevel">Error-Level des Eintrags</param>
        /// <param name="category">die Kategorie des Log-Eintrags</param>
        public void vAddLog (string text, int errorLevel, string category)
        {
            vAddLog ("", System.DateTime.Now, text, errorLevel, category);
        }

        /// <summary>
        /// Gibt den Aufruf-Stack in den Log aus
        /// </summary>
        private void vReportCallStack ()
        {
            try
            {
                // Skipping 2 frames drops vReportCallStack itself and the vAddLog overload that
                // called it. The trace then starts at the next caller, which is usually another
                // vAddLog overload when the public convenience overloads were used.
                StackTrace t = new StackTrace (2, true);

                StackFrame[] frames = t.GetFrames ();
                DateTime datum = DateTime.Now;

                string strErrorLevel = "stack trace";
                string strCategory = "stack trace";
                string strDatum = "";
                Color colText = Color.Black;

                strDatum = datum.ToShortDateString() + " " + datum.ToLongTimeString();
                colText = Color.Red;

                string str = "Callstack:<br/>";

                foreach (StackFrame sf in frames)
                {
                    MethodBase mb = sf.GetMethod ();
                    string TypeName = "";
                    if (mb.DeclaringType != null)
                    {
                        TypeName = "." + mb.DeclaringType.Name;
                    }

                    string str2 = " <label style=\"color:#0000ff;\">" + strMakeReplacements (mb.Module.Assembly.GetName().Name + TypeName) + " </label> " +
                        "<label style=\"color:#ff00ff;\">" + strMakeReplacements ("Zeile " + sf.GetFileLineNumber().ToString()) + ":</label> " + strMakeReplacements ( mb.ToString());

                    str += str2 + "<br/>";
                }

                string strlog = "<tr style=\"color:" + strGetColor (colText) + ";\">" +
                    "<td>" + m_strSource + "</td>" +
                    "<td>" + strDatum + "</td>" +
                    "<td>" + strErrorLevel + "</td>" +
                    "<td>" + strMakeReplacements (strCategory) + "</td>" +
                    "<td>" + str + "</td>" +
                    "";

                vWriteToDisk (strlog, 0, true);
            }
            catch
            {
                // Ignore: error is already logged as exception and this is very error prone
            }
        }

        /// <summary>
        /// Eine HTML-Trennlinie zufügen
        /// </summary>
        /// <param name="color"></param>
        public void vAddHLine (Color color)
        {
            vAddLog(strGetColor(color), -1 );
        }

        /// <summary>
        /// Text hinzufügen, der grob die Farbe color annimmt
        /// </summary>
        /// <param name="text">der HTML-Text</param>
        /// <param name="color">Farb-Wert</param>
        public void vAddLog(string text, Color color)
        {
            string colorText = "<label style=\"color: " + strGetColor (color) + ";\">" + strMakeReplacements(text) + "</label>";
            vAddLog(colorText, -2);
        }

        /// <summary>
        /// Funktion, um aus einem Color-Objekt die Farb-Angabe für HTML zu machen
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        private string strGetColor (Color col)
        {
            // Only RGB is used; alpha is dropped. Example: Color.Orange gives "#FFA500".
            return "#" + col.R.ToString ("X2") + col.G.ToString ("X2") + col.B.ToString ("X2");
        }

        /// <summary>
        /// Eine Tabelle im Log erstellen
        /// </summary>
        /// <param name="name">Name der Tabelle</param>
        /// <param name="cols">die Spalten-Namen</param>
        private void vStartLogTable (string name, params string[] cols)
        {
            string str = "<h1>" + strMakeReplacements (name) + "</h1><br/>" +
                "<table cellspacing=\"0\" cellpadding=\"5\" style=\"border:1 solid black; width=1500px;\"><tr>";

            for (int i = 0; i < cols.Length; i++)
            {
                str += "<th style=\"border:1 solid black; background-color:" + strGetColor(Color.LightGray) + ";\">" +
                    strMakeReplacements(cols[i]) + "</th>";
            }
            str += "</tr>";
            
            vSaveLogLine (str);
        }

        /// <summary>
        /// Eine Tabelle beenden
        /// </summary>
        private void vEndLogTable ()
        {
            vSaveLogLine ("</table>");
        }

        /// <summary>
        /// Eine Zeile in die Tabelle schreiben
        /// </summary>
        /// <param name="bk">Hintergrund-Farbe</param>
        /// <param name="fg">Vordergrund-Farbe</param>
        /// <param name="cols">die Spalten</param>
        private void vAddLine (Color bk, Color fg, params string[] cols)
        {
            string str = "<tr style=\"background-color:" + strGetColor(bk) + "; color:" + strGetColor(fg) + ";\" >";
            for (int i = 0; i < cols.Length; i++)
            {
                str += "<td style=\"border:1 solid black;\">" + strMakeReplacements(cols[i]) + "</td>";
            }
            str += "</tr>";

            vSaveLogLine (str);
        }

        /// <summary>
        /// Eine Standard-Zeile schreiben
        /// </summary>
        /// <param name="cols">die Spalten</param>
        private void vAddLine (params string[] cols)
        {
            vAddLine (Color.White, Color.Black, cols);
        }

        /// <summary>
        /// Ausgabe einer Zeile (ohne Funktion)
        /// </summary>
        /// <param name="str"></param>
        private void vSaveLogLine (string str)
        {
        }

        /// <summary>
        /// Ein Eintrag in die Queue einfügen
        /// </summary>
        /// <param name="entry"></param>
        void vAddQueue(LogEntry entry)
        {
            lock (m_pEntryQueue)
            {
                if (entry == null)
                    return;

                m_pEntryQueue.Enqueue(entry);
                while (m_pEntryQueue.Count > m_iQueueSize)
                    m_pEntryQueue.Dequeue();
            }
        }

        /// <summary>
        /// Static initialiser: the first access to pLog runs the private constructor, which reads
        /// Logdata.cfg from the application base folder and hooks the exit and exception events.
        /// Any failure there surfaces as a TypeInitializationException on every later use of pLog.
        /// </summary>
        static Logdata m_Log = new Logdata ();
    }

    /// <summary>
    /// Ein Log-Eintrag
    /// </summary>
    [Serializable]
    public class LogEntry
    {
        /// <summary>
        /// Welcher Art die Quelle des Eintrags ist
        /// </summary>
        public enum SourceType
        { 
            Server = 0,
            Logic = 1,
            Client = 2,
            Unknown = 3,
        }

        DateTime m_dtLogTime = System.DateTime.Now;
        public DateTime dtLogTime { get { return m_dtLogTime; } set { m_dtLogTime = value; } }

        string m_strText = "";
        public string strText { get { return m_strText; } set { m_strText = value; } }

        int m_iLogLevel;
        public int iLogLevel { get { return m_iLogLevel; } set { m_iLogLevel = value; } }

        string m_strCategory = "";
        public string strCategory { get { return m_strCategory; } set { m_strCategory = value; } }

        SourceType m_iLogSource = SourceType.Unknown;
        public SourceType iLogSource { get { return m_iLogSource; } set { m_iLogSource = value; } }

        /// <summary>
        /// Parameter-Less constructor für XML-Serialisierung notwendig
        /// </summary>
        public LogEntry ()
        {
        }

        /// <summary>
        /// Erstellt einen neuen LogEntry
        /// </summary>
        /// <param name="source">Quelle des LogEintrags</param>
        /// <param name="text">Text</param>
        /// <param name="level">level des Logs</param>
        /// <param name="cathegory">Kategorie</param>
        /// <param name="logtime">Zeit für den Eintrag</param>
        public LogEntry (SourceType source, string text, int level, string cathegory, DateTime logtime)
        {
            m_strText = text;
            m_iLogLevel = level;
            m_strCategory = cathegory;

            m_iLogSource = source;
            m_dtLogTime = logtime;
        }
    }
}
