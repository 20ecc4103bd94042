/*
 * Appends log output to a file, either as raw text or as a WinForms ListView rendered into an HTML
 * table whose header, row and cell background colors come from the control. Both writers finish
 * building their content before opening the file with File.AppendText, and they discard any
 * exception, so a failed write leaves no sign. LogTable and LogTableRow hold a grid of strings in
 * memory. Adding a column pads every existing row, and adding a cell grows the row list on demand,
 * so each row stays as wide as the column list.
 */
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CYTELOR.Log
{
	public class Logfile
	{
		/// <summary>
		/// Add text to a logfile
		/// </summary>
		/// <param name="text">Text to add to the log. The log must not be a readonly file.</param>
		/// <param name="filename">Filename for the </param>
		public static void vAddLog(string text, string filename)
		{
			try
			{
				// File.AppendText creates the file when it is absent, and the using block closes
				// it after each call.
				using (StreamWriter stream = File.AppendText(filename))
				{
					stream.Write(text);
				}
			}
			catch (System.Exception)
			{ }
		}
		public static void vAddLog(System.Windows.Forms.ListView list, Color headercolor, string filename)
		{
			try
			{
				string text = "<table border='1' cellpadding='5' cellspacing='0'>";
				
				//add header
				text += "<tr>\r\n";
				int colcount = list.Columns.Count;
				for (int i = 0; i < colcount; i++)
				{
					text += "<th style='background-color: "+strGetColor(headercolor)+";'>" + Logdata.strMakeReplacements(list.Columns[i].Text) + "</th>\r\n";
				}
				text += "</tr>\r\n";
				
				//add rows
				for (int i = 0; i < list.Items.Count; i++)
				{
					text += "<tr style='background-color: "+strGetColor(list.Items[i].BackColor)+";'>\r\n";
					for (int j = 0; j < colcount; j++)
					{
						string style = "style='background-color: "+strGetColor(list.Items[i].SubItems[j].BackColor)+";'";
						// When UseItemStyleForSubItems is set, the cell gets no style, so the row
						// color set on the tr applies instead.
						if (list.Items[i].UseItemStyleForSubItems)
						{
							style = "";
						}
						text += "<td "+style+">" + Logdata.strMakeReplacements(list.Items[i].SubItems[j].Text) + "</td>\r\n";
					}
					text += "</tr>\r\n";
				}
				
				text += "</table>\r\n";
				
				// The whole table is written in one append at the end, so an exception while
				// building it leaves the file untouched.
				using (StreamWriter stream = File.AppendText(filename))
				{
					stream.Write(text);
				}
			}
			catch (System.Exception)
			{ }
		}
		
		private static string strGetColor(Color col)
		{
			// Alpha is dropped. For example, R=255, G=128, B=0 gives "#FF8000".
			return string.Format("#{0:X2}{1:X2}{2:X2}", col.R, col.G, col.B);
		}
	}
	
	internal class LogTable
	{
		private List<string> m_strColumns = new List<string>();
		internal List<string> strColumns
		{
			get { return m_strColumns; }
			set { m_strColumns = value; }
		}
		internal void vAddColumn(string text)
		{
			m_strColumns.Add(text);
			// Pads each existing row with an empty cell so its cell count keeps matching the
			// column count.
			for (int i = 0; i < m_pRows.Count; i++)
			{
				m_pRows[i].strColumns.Add("");
			}
		}
		
		private List<LogTableRow> m_pRows = new List<LogTableRow>();
		internal List<LogTableRow> pRows
		{
			get { return m_pRows; }
			set { m_pRows = value; }
		}
		internal void vAddCell(int row, int col, string text)
		{
			// Rows are added until index row exists. With one row and row=3, three rows are added.
			// col must already be below the column count.
			while (m_pRows.Count < row+1)
			{
				vAddRow();
			}
			m_pRows[row].strColumns[col] = text;
		}
		internal void vAddRow()
		{
			m_pRows.Add(new LogTableRow(this, m_strColumns.Count));
		}
	}
	
	internal class LogTableRow
	{
		private LogTable m_pParent;
		private List<string> m_strColumns = new List<string>();
		internal List<string> strColumns
		{
			get { return m_strColumns; }
			set { m_strColumns = value; }
		}
		internal LogTableRow(LogTable parent, int colCount)
		{
			m_pParent = parent;
			for (int i = 0; i < colCount; i++)
			{
				m_strColumns.Add("");
			}
		}
	}
}
