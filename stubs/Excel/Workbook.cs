// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): workbooks, their
// sheet collections and defined names, and the workbook file: plain tab-separated text, sheet by
// sheet ("#sheet <name>" before each sheet's rows); names, query tables, pivot tables, charts and
// links follow as "#..." definition lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
	public interface _Workbook
	{
		string Name { get; }
		Sheets Worksheets { get; }
		Names Names { get; }
		void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null,
			object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null,
			object TextCodepage = null, object TextVisualLayout = null, object Local = null);
		void Save();
		void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
	}

	public class Workbook : _Workbook
	{
		internal readonly Application _app;
		internal readonly List<Worksheet> _sheets = new List<Worksheet>();
		internal readonly List<PivotCache> _caches = new List<PivotCache>();
		internal Worksheet _active;
		internal string _fullName;
		internal int _intSheetCount;

		internal Workbook(Application app, string strName)
		{
			_app = app;
			Name = strName;
			Worksheets = new Sheets(this);
			Names = new Names(this, null);
		}

		public Application Application => _app;
		public string Name { get; private set; }
		public string FullName => _fullName ?? Name;
		public Sheets Worksheets { get; }
		public Names Names { get; }

		public PivotCaches PivotCaches() => new PivotCaches(this);

		public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null,
			object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null,
			object TextCodepage = null, object TextVisualLayout = null, object Local = null)
		{
			// FileFormat and every other option are ignored, so the file is always plain
			// tab-separated text, never the Open XML package Excel writes for xlOpenXMLWorkbook.
			string strPath = System.IO.Path.GetFullPath(Convert.ToString(Filename));
			WorkbookFile.Write(this, strPath);
			_fullName = strPath;
			Name = System.IO.Path.GetFileName(strPath);
		}

		/// <summary>Saves to the workbook's file; a workbook never saved gets its name in the current folder, as Excel's default folder.</summary>
		public void Save() => SaveAs(FullName);

		public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
		{
			// When SaveChanges is omitted, changes are dropped without asking, whereas Excel
			// prompts the user when the workbook has unsaved changes.
			if (!Xl.IsMissing(SaveChanges) && Convert.ToBoolean(SaveChanges)) {
				if (Xl.IsMissing(Filename)) Save(); else SaveAs(Filename);
			}
			_app.Workbooks._list.Remove(this);
		}

		internal Worksheet Sheet(string strName) => _sheets.Find(s => string.Equals(s.Name, strName, StringComparison.OrdinalIgnoreCase));

		internal IEnumerable<Names> AllNames() => new[] { Names }.Concat(_sheets.Select(s => s.Names));
	}

	public class Sheets : IEnumerable
	{
		private readonly Workbook _book;

		internal Sheets(Workbook book) { _book = book; }

		public int Count => _book._sheets.Count;
		public dynamic this[object Index] => Index is string s ? _book.Sheet(s) ?? throw Xl.Fail("No sheet " + s) : (dynamic)_book._sheets[Convert.ToInt32(Index) - 1];

		/// <summary>A new sheet, before Before or after After, otherwise before the active sheet; it becomes the active sheet.</summary>
		public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
		{
			// Type is ignored, so every sheet added is a worksheet, unlike Excel, which can also
			// add chart sheets or sheets from a template.
			Worksheet objNew = null;
			int intCount = Xl.IsMissing(Count) ? 1 : Convert.ToInt32(Count);
			for (int i = 0; i < intCount; i++) {
				_book._intSheetCount++;
				string strName = "Sheet" + _book._intSheetCount;
				while (_book.Sheet(strName) != null) strName = "Sheet" + (++_book._intSheetCount);
				objNew = new Worksheet(_book, strName);
				int intPos;
				if (!Xl.IsMissing(After)) intPos = _book._sheets.IndexOf((Worksheet)After) + 1;
				else if (!Xl.IsMissing(Before)) intPos = _book._sheets.IndexOf((Worksheet)Before);
				else intPos = _book._active == null ? _book._sheets.Count : _book._sheets.IndexOf(_book._active);
				_book._sheets.Insert(intPos, objNew);
				_book._active = objNew;
			}
			return objNew;
		}

		public IEnumerator GetEnumerator() => _book._sheets.ToList().GetEnumerator();
	}

	/// <summary>Defined names of a workbook, or of one sheet.</summary>
	public class Names : IEnumerable
	{
		internal readonly Workbook _book;
		internal readonly Worksheet _sheet;
		internal readonly List<XlName> _list = new List<XlName>();

		internal Names(Workbook book, Worksheet sheet) { _book = book; _sheet = sheet; }

		public int Count => _list.Count;

		public Name Item(object Index = null, object IndexLocal = null, object RefersTo = null)
		{
			// RefersTo is not used as a lookup key, though Excel can find a name by the range it
			// refers to.
			object objKey = Xl.IsMissing(Index) ? IndexLocal : Index;
			if (objKey is string s) return _list.Find(n => string.Equals(n.Name, s, StringComparison.OrdinalIgnoreCase)) ?? throw Xl.Fail("No name " + s);
			return _list[Convert.ToInt32(objKey) - 1];
		}

		public Name Add(object Name = null, object RefersTo = null, object Visible = null, object MacroType = null, object ShortcutKey = null, object Category = null,
			object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
		{
			string strName = Convert.ToString(Xl.IsMissing(Name) ? NameLocal : Name);
			object objRef = Xl.IsMissing(RefersTo) ? RefersToLocal : RefersTo;
			_list.RemoveAll(n => string.Equals(n.Name, strName, StringComparison.OrdinalIgnoreCase));
			// RefersTo text is read as a range address, or as a deleted reference if it contains
			// #REF! anywhere, while Excel also lets a name refer to a constant or a formula.
			XlName objName = new XlName(this, strName, objRef is Range r ? r : Convert.ToString(objRef).Contains("#REF!") ? null : Xl.Parse(_sheet ?? _book._active, Convert.ToString(objRef)));
			objName.Visible = Xl.IsMissing(Visible) || Convert.ToBoolean(Visible);
			_list.Add(objName);
			return objName;
		}

		public IEnumerator GetEnumerator() => _list.ToList().GetEnumerator();
	}

	public interface Name
	{
		string Name { get; set; }
		bool Visible { get; set; }
		string RefersTo { get; }
		string Value { get; }
		Range RefersToRange { get; }
		void Delete();
	}

	internal class XlName : Name
	{
		private readonly Names _parent;
		internal Range _range;   // null once the cells it named are deleted (#REF!)

		internal XlName(Names parent, string strName, Range range) { _parent = parent; Name = strName; _range = range; }

		public string Name { get; set; }
		public bool Visible { get; set; }
		public string RefersTo => _range == null ? "=#REF!" : "=" + Xl.SheetRef(_range._sheet) + "!" + _range.Address;
		public string Value => RefersTo;
		public Range RefersToRange => _range ?? throw Xl.Fail("Name " + Name + " refers to deleted cells.");
		public void Delete() => _parent._list.Remove(this);
	}

	internal static class WorkbookFile
	{
		internal static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");

		internal static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
				} else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		private static string CellText(Cell objCell)
		{
			if (objCell == null) return "";
			if (objCell.Formula != null) return Escape(objCell.Formula);
			string s = objCell.Value is DateTime d ? d.ToString(Xl.DateFormat, CultureInfo.InvariantCulture)
				: Convert.ToString(objCell.Value, CultureInfo.InvariantCulture);
			// Text that would read back as something else is written with a leading apostrophe, as Excel marks text.
			if (objCell.Value is string && (s.StartsWith("#") || s.StartsWith("'") || Cell.Convert(s) is string == false)) s = "'" + s;
			return Escape(s);
		}

		internal static void Write(Workbook objBook, string strPath)
		{
			// Fonts, fills, number formats, alignment, column widths, which names are hidden and
			// which sheet is active are not written, so they are lost on reopening, unlike in an
			// Excel workbook file.
			StringBuilder sb = new StringBuilder();
			foreach (Name n in objBook.Names._list) sb.Append("#name\t" + Escape(n.Name) + "\t" + Escape(n.RefersTo) + "\n");
			foreach (Worksheet objSheet in objBook._sheets) {
				sb.Append("#sheet " + objSheet.Name + "\n");
				int intMaxRow = objSheet._cells.Count == 0 ? 0 : objSheet._cells.Keys.Max(k => k.Item1);
				for (int r = 1; r <= intMaxRow; r++) {
					int intMaxCol = objSheet._cells.Keys.Where(k => k.Item1 == r).Select(k => k.Item2).DefaultIfEmpty(0).Max();
					List<string> lstCells = new List<string>();
					for (int c = 1; c <= intMaxCol; c++) lstCells.Add(CellText(objSheet.Get(r, c, false)));
					string strLine = string.Join("\t", lstCells);
					sb.Append((strLine.StartsWith("#") ? "\\" : "") + strLine + "\n");
				}
				foreach (Name n in objSheet.Names._list) sb.Append("#name\t" + Escape(n.Name) + "\t" + Escape(n.RefersTo) + "\n");
				foreach (KeyValuePair<Tuple<int, int>, Cell> kv in objSheet._cells.Where(kv => kv.Value.Link != null))
					sb.Append("#link\t" + Xl.Address(kv.Key.Item1, kv.Key.Item2, kv.Key.Item1, kv.Key.Item2) + "\t" + Escape(kv.Value.Link) + "\n");
				foreach (ListObject l in objSheet.ListObjects._list)
					sb.Append("#list\t" + Escape(l.Name) + "\t" + l.QueryTable.Destination.Address + "\t" + Escape(Convert.ToString(l.QueryTable.Connection)) + "\t"
						+ Escape(Convert.ToString(l.QueryTable.CommandText)) + "\t" + (l.QueryTable._result?.Address ?? "") + "\n");
				foreach (PivotTable p in objSheet._pivots) {
					sb.Append("#pivot\t" + Escape(p.Name) + "\t" + Escape(Convert.ToString(p._cache.SourceData)) + "\t" + p.TableRange1.Address + "\n");
					foreach (PivotField f in p._fields.Concat(p._data))
						sb.Append("#field\t" + Escape(f.SourceName) + "\t" + Escape(f.Caption) + "\t" + (int)f.Orientation + "\t" + f.Position + "\t" + (int)f.Function
							+ "\t" + Escape(f.NumberFormat ?? "") + "\t" + f.ShowDetail + "\n");
				}
				foreach (ChartObject o in objSheet._charts)
					sb.Append("#chart\t" + Escape(o.Name) + "\t" + (int)o.Chart.ChartType + "\t" + Escape(o.Chart._source ?? "") + "\n");
			}
			File.WriteAllText(strPath, sb.ToString(), Encoding.UTF8);
		}

		internal static void Read(Workbook objBook, string strPath)
		{
			Worksheet objSheet = null;
			PivotTable objPivot = null;
			int r = 0;
			List<Tuple<Names, string, string>> lstNames = new List<Tuple<Names, string, string>>();
			foreach (string strLine in File.ReadAllText(strPath, Encoding.UTF8).Split('\n')) {
				string[] p = strLine.Split('\t').Select(Unescape).ToArray();
				if (strLine.StartsWith("#sheet ")) {
					objSheet = new Worksheet(objBook, strLine.Substring(7));
					objBook._sheets.Add(objSheet);
					objBook._intSheetCount++;
					if (objBook._active == null) objBook._active = objSheet;
					r = 0;
				} else if (p[0] == "#name") {
					lstNames.Add(Tuple.Create(objSheet == null ? objBook.Names : objSheet.Names, p[1], p[2]));
				} else if (p[0] == "#link") {
					objSheet.Range[p[1]].Cell(true).Link = p[2];
				} else if (p[0] == "#list") {
					ListObject l = objSheet.ListObjects.Add(XlListObjectSourceType.xlSrcExternal, p[3], null, XlYesNoGuess.xlYes, objSheet.Range[p[2]]);
					l.Name = p[1];
					l.QueryTable.CommandText = p[4];
					if (p[5] != "") l.QueryTable._result = objSheet.Range[p[5]];
				} else if (p[0] == "#pivot") {
					PivotCache objCache = objBook.PivotCaches().Create(XlPivotTableSourceType.xlDatabase, p[2]);
					objPivot = new PivotTable(objCache, objSheet.Range[p[3]], p[1]);
					objSheet._pivots.Add(objPivot);
				} else if (p[0] == "#field") {
					PivotField f = new PivotField(objPivot, p[1]) { Caption = p[2], Function = (XlConsolidationFunction)int.Parse(p[5]), NumberFormat = p[6] == "" ? null : p[6], ShowDetail = bool.Parse(p[7]) };
					f._orientation = (XlPivotFieldOrientation)int.Parse(p[3]);
					f.Position = int.Parse(p[4]);
					(f._orientation == XlPivotFieldOrientation.xlDataField ? objPivot._data : objPivot._fields).Add(f);
				} else if (p[0] == "#chart") {
					ChartObject o = objSheet.ChartObjects().Add(0, 0, 0, 0);
					o.Name = p[1];
					o.Chart.ChartType = (XlChartType)int.Parse(p[2]);
					o.Chart._source = p[3] == "" ? null : p[3];
				} else if (objSheet != null) {
					r++;
					string[] arrCells = (strLine.StartsWith("\\#") ? strLine.Substring(1) : strLine).Split('\t');
					for (int c = 1; c <= arrCells.Length; c++) {
						if (arrCells[c - 1] == "") continue;
						string s = Unescape(arrCells[c - 1]);
						Cell objCell = objSheet.Get(r, c, true);
						if (s.StartsWith("'")) objCell.Value = s.Substring(1);
						else objCell.Set(s);
					}
				}
			}
			if (objBook._sheets.Count == 0) objBook.Worksheets.Add();
			foreach (Tuple<Names, string, string> t in lstNames) t.Item1.Add(t.Item2, t.Item3);
		}
	}
}
