// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): a worksheet, its
// cells (values, formulas kept as text, formats) and the shifting of cells on insert and delete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
	public interface _Worksheet
	{
		string Name { get; set; }
		Application Application { get; }
		Range Cells { get; }
		RangeIndexer Range { get; }
		Names Names { get; }
		void Activate();
	}

	public class Worksheet : _Worksheet
	{
		internal readonly Workbook _book;
		internal Dictionary<Tuple<int, int>, Cell> _cells = new Dictionary<Tuple<int, int>, Cell>();
		internal readonly Dictionary<int, double> _widths = new Dictionary<int, double>();
		internal readonly List<PivotTable> _pivots = new List<PivotTable>();
		internal readonly List<ChartObject> _charts = new List<ChartObject>();

		internal Worksheet(Workbook book, string strName)
		{
			_book = book;
			Name = strName;
			Names = new Names(book, this);
			ListObjects = new ListObjects(this);
			Hyperlinks = new Hyperlinks(this);
		}

		public string Name { get; set; }
		public Application Application => _book._app;
		public Range Cells => new Range(this, 1, 1, Xl.MaxRows, Xl.MaxCols);
		public RangeIndexer Range => new RangeIndexer(this);
		public Names Names { get; }
		public ListObjects ListObjects { get; }
		public Hyperlinks Hyperlinks { get; }

		public PivotTables PivotTables() => new PivotTables(_pivots);
		public ChartObjects ChartObjects() => new ChartObjects(this);

		public void Activate() => _book._active = this;

		internal Cell Get(int r, int c, bool blnCreate)
		{
			Tuple<int, int> k = Tuple.Create(r, c);
			if (!_cells.TryGetValue(k, out Cell objCell) && blnCreate) _cells[k] = objCell = new Cell();
			return objCell;
		}

		internal void Put(int r, int c, Cell objCell)
		{
			Tuple<int, int> k = Tuple.Create(r, c);
			if (objCell == null) _cells.Remove(k); else _cells[k] = objCell;
		}

		internal int LastRow => _cells.Count == 0 ? 0 : _cells.Keys.Max(k => k.Item1);
		internal int LastCol => _cells.Count == 0 ? 0 : _cells.Keys.Max(k => k.Item2);

		/// <summary>
		/// Moves the cells of columns c1..c2 from row intRow down by n rows (n &gt; 0: rows inserted)
		/// or removes rows intRow..intRow-n-1 and moves the cells below up (n &lt; 0). Names within
		/// those columns grow, shrink or move with their cells.
		/// </summary>
		internal void ShiftRows(int intRow, int n, int c1, int c2)
		{
			Dictionary<Tuple<int, int>, Cell> dicNew = new Dictionary<Tuple<int, int>, Cell>();
			foreach (KeyValuePair<Tuple<int, int>, Cell> kv in _cells) {
				int r = kv.Key.Item1, c = kv.Key.Item2;
				if (c >= c1 && c <= c2 && r >= intRow) {
					if (n < 0 && r < intRow - n) continue;
					r += n;
				}
				dicNew[Tuple.Create(r, c)] = kv.Value;
			}
			_cells = dicNew;
			foreach (Names objNames in _book.AllNames()) {
				foreach (XlName objName in objNames._list) {
					Range g = objName._range;
					if (g == null || g._sheet != this || g._c1 < c1 || g._c2 > c2) continue;
					if (n > 0) {
						objName._range = new Range(this, g._r1 >= intRow ? g._r1 + n : g._r1, g._c1, g._r2 >= intRow ? g._r2 + n : g._r2, g._c2);
					} else {
						int intLast = intRow - n - 1;
						if (g._r1 >= intRow && g._r2 <= intLast) { objName._range = null; continue; }
						int r1 = g._r1 < intRow ? g._r1 : (g._r1 <= intLast ? intRow : g._r1 + n);
						int r2 = g._r2 < intRow ? g._r2 : (g._r2 <= intLast ? intRow - 1 : g._r2 + n);
						objName._range = new Range(this, r1, g._c1, r2, g._c2);
					}
				}
			}
		}
	}

	/// <summary>One cell: its value, or its formula kept as text, its format and its link.</summary>
	internal class Cell
	{
		internal object Value;
		internal string Formula;
		internal string Link;
		internal Dictionary<string, object> Style = new Dictionary<string, object>();

		/// <summary>Entered text as Excel takes it: a formula, a number, a date, or text.</summary>
		internal static object Convert(string s)
		{
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
			if (DateTime.TryParseExact(s, Xl.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t)) return t;
			return s;
		}

		internal void Set(object v)
		{
			Formula = null;
			if (v is string s && s.StartsWith("=")) { Formula = s; Value = null; }
			else if (v is string s2) Value = s2 == "" ? null : Convert(s2);
			else if (v is DBNull) Value = null;
			else if (v is decimal || v is float || v is int || v is long || v is short || v is byte) Value = System.Convert.ToDouble(v);
			else Value = v;
		}

		internal string Text => Formula ?? (Value is DateTime d ? d.ToString(CultureInfo.CurrentCulture) : System.Convert.ToString(Value, CultureInfo.CurrentCulture));

		internal Cell Copy() => new Cell { Value = Value, Formula = Formula, Link = Link, Style = new Dictionary<string, object>(Style) };
	}
}
