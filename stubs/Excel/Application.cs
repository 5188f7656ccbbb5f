// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): Excel itself, a
// host program, kept in memory. Application holds the open workbooks; a workbook is saved as plain
// tab-separated text (see Workbook.cs) and read back by Workbooks.Open.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	public interface _Application
	{
		Workbooks Workbooks { get; }
		Workbook ActiveWorkbook { get; }
		dynamic Selection { get; }
		bool Visible { get; set; }
		bool DisplayAlerts { get; set; }
		bool ScreenUpdating { get; set; }
		Range get_Range(object Cell1, [Optional] object Cell2);
		void Quit();
	}

	public class Application : _Application
	{
		private readonly Workbooks _workbooks;
		internal Range _selection;

		public Application() { _workbooks = new Workbooks(this); DisplayAlerts = true; ScreenUpdating = true; }

		public Workbooks Workbooks => _workbooks;
		public Workbook ActiveWorkbook => _workbooks._list.Count == 0 ? null : _workbooks._list[_workbooks._list.Count - 1];
		public dynamic Selection => _selection;
		public bool Visible { get; set; }
		public bool DisplayAlerts { get; set; }
		public bool ScreenUpdating { get; set; }

		/// <summary>A range of the active sheet, as Application.Range does.</summary>
		public Range get_Range(object Cell1, [Optional] object Cell2)
		{
			Worksheet objSheet = ActiveWorkbook?._active;
			if (objSheet == null) throw Xl.Fail("No active sheet.");
			return objSheet.Range[Cell1, Cell2];
		}

		/// <summary>Closes every workbook without saving; what was not saved is lost.</summary>
		public void Quit()
		{
			_workbooks._list.Clear();
			_selection = null;
			Visible = false;
		}
	}

	public class Workbooks
	{
		private readonly Application _app;
		internal readonly List<Workbook> _list = new List<Workbook>();
		private int _intNewCount;

		internal Workbooks(Application app) { _app = app; }

		public Application Application => _app;
		public int Count => _list.Count;

		/// <summary>A new workbook with one sheet, or, given a file name, a new workbook made from that file.</summary>
		public Workbook Add([Optional] object Template)
		{
			_intNewCount++;
			Workbook objBook = new Workbook(_app, "Book" + _intNewCount);
			if (Xl.IsMissing(Template)) {
				objBook.Worksheets.Add();
			} else {
				WorkbookFile.Read(objBook, Convert.ToString(Template));
			}
			_list.Add(objBook);
			return objBook;
		}

		public Workbook Open(string Filename, [Optional] object UpdateLinks, [Optional] object ReadOnly, [Optional] object Format, [Optional] object Password,
			[Optional] object WriteResPassword, [Optional] object IgnoreReadOnlyRecommended, [Optional] object Origin, [Optional] object Delimiter,
			[Optional] object Editable, [Optional] object Notify, [Optional] object Converter, [Optional] object AddToMru, [Optional] object Local,
			[Optional] object CorruptLoad)
		{
			string strPath = Path.GetFullPath(Filename);
			Workbook objBook = _list.Find(w => string.Equals(w.FullName, strPath, StringComparison.OrdinalIgnoreCase));
			if (objBook != null) return objBook;
			if (!File.Exists(strPath)) throw Xl.Fail("'" + Filename + "' could not be found.");
			objBook = new Workbook(_app, Path.GetFileName(strPath));
			WorkbookFile.Read(objBook, strPath);
			objBook._fullName = strPath;
			_list.Add(objBook);
			return objBook;
		}
	}

	internal static class Xl
	{
		internal const int MaxRows = 1048576;
		internal const int MaxCols = 16384;

		internal static bool IsMissing(object o) => o == null || o is System.Reflection.Missing;

		/// <summary>Excel's own error (0x800A03EC) as a COM exception.</summary>
		internal static COMException Fail(string strMessage) => new COMException(strMessage, unchecked((int)0x800A03EC));

		internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>A sheet name as an address writes it, quoted where it holds more than letters and digits.</summary>
		internal static string SheetRef(Worksheet objSheet) =>
			objSheet.Name.All(char.IsLetterOrDigit) ? objSheet.Name : "'" + objSheet.Name.Replace("'", "''") + "'";

		internal static string Address(int r1, int c1, int r2, int c2, bool blnAbsolute = true)
		{
			string d = blnAbsolute ? "$" : "";
			if (r1 == 1 && r2 == MaxRows) return d + ColumnName(c1) + ":" + d + ColumnName(c2);
			if (c1 == 1 && c2 == MaxCols) return d + r1 + ":" + d + r2;
			string a = d + ColumnName(c1) + d + r1;
			return r1 == r2 && c1 == c2 ? a : a + ":" + d + ColumnName(c2) + d + r2;
		}

		/// <summary>A range from an address such as A1, $A$1:$E$17, E:E, 3:5, =Sheet1!A1 or 'T 1'!A1:B2.</summary>
		internal static Range Parse(Worksheet objSheet, string strAddress)
		{
			string s = strAddress.Trim().TrimStart('=');
			int intBang = s.LastIndexOf('!');
			if (intBang >= 0) {
				string strSheet = s.Substring(0, intBang);
				if (strSheet.StartsWith("'")) strSheet = strSheet.Substring(1, strSheet.Length - 2).Replace("''", "'");
				objSheet = objSheet._book.Sheet(strSheet) ?? throw Fail("No sheet " + strSheet);
				s = s.Substring(intBang + 1);
			}
			string[] arrParts = s.Replace("$", "").Split(':');
			int[] a = EndOf(arrParts[0], true), b = EndOf(arrParts.Length > 1 ? arrParts[1] : arrParts[0], false);
			if (a == null || b == null) throw Fail("Invalid address " + strAddress);
			return new Range(objSheet, a[0], a[1], b[0], b[1]);
		}

		// Row and column of one end of an address; a bare column gives the first or last row, a bare row the first or last column.
		private static int[] EndOf(string s, bool blnStart)
		{
			int i = 0;
			while (i < s.Length && char.IsLetter(s[i])) i++;
			string strCol = s.Substring(0, i), strRow = s.Substring(i);
			if (strCol == "" && strRow == "") return null;
			if (strRow != "" && !strRow.All(char.IsDigit)) return null;
			int c = strCol == "" ? (blnStart ? 1 : MaxCols) : ColumnIndex(strCol);
			int r = strRow == "" ? (blnStart ? 1 : MaxRows) : int.Parse(strRow);
			return new[] { r, c };
		}

		internal static string ColumnName(int intCol)
		{
			string s = "";
			while (intCol > 0) {
				int m = (intCol - 1) % 26;
				s = (char)('A' + m) + s;
				intCol = (intCol - 1) / 26;
			}
			return s;
		}

		internal static int ColumnIndex(string strLetters)
		{
			int n = 0;
			foreach (char c in strLetters.ToUpperInvariant()) n = n * 26 + (c - 'A' + 1);
			return n;
		}
	}
}
