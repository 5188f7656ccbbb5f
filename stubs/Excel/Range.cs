// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): ranges of cells:
// values and formulas, formats, insert/delete with shifting, sort, subtotals, column fit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The Range[Cell1, Cell2] of a worksheet: an address ("A1", "A1:E17", "E:E", "=Sheet1!$A$1:$E$17") or the box of two cells.</summary>
	public class RangeIndexer
	{
		private readonly Worksheet _sheet;

		internal RangeIndexer(Worksheet sheet) { _sheet = sheet; }

		public Range this[object Cell1, object Cell2 = null]
		{
			get {
				Range a = Cell1 as Range ?? Xl.Parse(_sheet, Convert.ToString(Cell1));
				if (Xl.IsMissing(Cell2)) return a;
				Range b = Cell2 as Range ?? Xl.Parse(_sheet, Convert.ToString(Cell2));
				return new Range(a._sheet, Math.Min(a._r1, b._r1), Math.Min(a._c1, b._c1), Math.Max(a._r2, b._r2), Math.Max(a._c2, b._c2));
			}
		}
	}

	public class Range
	{
		internal readonly Worksheet _sheet;
		internal readonly int _r1, _c1, _r2, _c2;

		internal Range(Worksheet sheet, int r1, int c1, int r2, int c2)
		{
			if (r1 < 1 || c1 < 1 || r2 > Xl.MaxRows || c2 > Xl.MaxCols || r1 > r2 || c1 > c2) throw Xl.Fail("Invalid range.");
			_sheet = sheet; _r1 = r1; _c1 = c1; _r2 = r2; _c2 = c2;
		}

		/// <summary>The cell at row and column counted from this range's first cell (1-based); the column may be a letter. With one index, cells are counted row by row.</summary>
		public dynamic this[object RowIndex, object ColumnIndex = null]
		{
			get {
				int r, c;
				if (Xl.IsMissing(ColumnIndex)) {
					int i = Convert.ToInt32(RowIndex) - 1, w = _c2 - _c1 + 1;
					r = i / w + 1; c = i % w + 1;
				} else {
					r = Convert.ToInt32(RowIndex);
					c = ColumnIndex is string s ? Xl.ColumnIndex(s) : Convert.ToInt32(ColumnIndex);
				}
				return new Range(_sheet, _r1 + r - 1, _c1 + c - 1, _r1 + r - 1, _c1 + c - 1);
			}
		}

		public Worksheet Worksheet => _sheet;
		public Range Columns => this;
		public Range EntireColumn => new Range(_sheet, 1, _c1, Xl.MaxRows, _c2);
		public string Address => Xl.Address(_r1, _c1, _r2, _c2);
		public Font Font => new Font(this);
		public Interior Interior => new Interior(this);

		private bool IsSingle => _r1 == _r2 && _c1 == _c2;
		internal Cell Cell(bool blnCreate) => _sheet.Get(_r1, _c1, blnCreate);

		/// <summary>The positions of the range; whole columns or rows stop at the last used row or column.</summary>
		internal IEnumerable<Tuple<int, int>> Positions()
		{
			int r2 = _r2 == Xl.MaxRows ? Math.Min(_r2, Math.Max(_r1, _sheet.LastRow)) : _r2;
			int c2 = _c2 == Xl.MaxCols ? Math.Min(_c2, Math.Max(_c1, _sheet.LastCol)) : _c2;
			for (int r = _r1; r <= r2; r++)
				for (int c = _c1; c <= c2; c++) yield return Tuple.Create(r, c);
		}

		private object Read(Func<Cell, object> f)
		{
			if (IsSingle) return f(Cell(false));
			object[,] arr = (object[,])Array.CreateInstance(typeof(object), new[] { _r2 - _r1 + 1, _c2 - _c1 + 1 }, new[] { 1, 1 });
			foreach (Tuple<int, int> p in Positions()) arr[p.Item1 - _r1 + 1, p.Item2 - _c1 + 1] = f(_sheet.Get(p.Item1, p.Item2, false));
			return arr;
		}

		private void Write(object v)
		{
			object[,] arr = v as object[,];
			foreach (Tuple<int, int> p in Positions()) {
				object x = arr == null ? v : arr[p.Item1 - _r1 + arr.GetLowerBound(0), p.Item2 - _c1 + arr.GetLowerBound(1)];
				_sheet.Get(p.Item1, p.Item2, true).Set(x);
			}
		}

		/// <summary>
		/// Only the range's first cell is read, so a multi-cell range with mixed settings reports
		/// that cell's setting, whereas Excel returns null for mixed values.
		/// </summary>
		internal object GetStyle(string strKey, object objDefault) => Cell(false) != null && Cell(false).Style.TryGetValue(strKey, out object v) ? v : objDefault;
		internal void SetStyle(string strKey, object v) { foreach (Tuple<int, int> p in Positions()) _sheet.Get(p.Item1, p.Item2, true).Style[strKey] = v; }

		public dynamic Value { get => Read(c => c?.Value); set => Write(value); }
		public dynamic Value2 { get => Read(c => c?.Value is DateTime d ? d.ToOADate() : c?.Value); set => Write(value); }
		public dynamic Formula { get => Read(c => c == null ? "" : c.Formula ?? (c.Value is double d ? d.ToString(CultureInfo.InvariantCulture) : c.Text)); set => Write(value); }
		public dynamic NumberFormat { get => GetStyle("NumberFormat", "General"); set => SetStyle("NumberFormat", value); }
		public dynamic HorizontalAlignment { get => GetStyle("HorizontalAlignment", 1); set => SetStyle("HorizontalAlignment", value); }
		public dynamic VerticalAlignment { get => GetStyle("VerticalAlignment", -4107); set => SetStyle("VerticalAlignment", value); }

		public object Select()
		{
			_sheet.Activate();
			_sheet._book._app._selection = this;
			return true;
		}

		public object Clear() { foreach (Tuple<int, int> p in Positions().ToList()) _sheet.Put(p.Item1, p.Item2, null); return true; }

		/// <summary>Each column gets the width of its longest text, within this range's rows.</summary>
		public object AutoFit()
		{
			// The width is the longest text's character count plus one, and at least 1, whatever
			// the font, while Excel measures the text as it is displayed.
			foreach (IGrouping<int, Tuple<int, int>> g in Positions().GroupBy(p => p.Item2))
				_sheet._widths[g.Key] = Math.Max(1, g.Select(p => (_sheet.Get(p.Item1, p.Item2, false)?.Text ?? "").Length).DefaultIfEmpty(0).Max() + 1);
			return true;
		}

		/// <summary>Inserts empty cells the size of this range, moving the cells below (or whole rows) down.</summary>
		public object Insert(object Shift = null, object CopyOrigin = null)
		{
			// Shift and CopyOrigin are ignored, and cells always move down; Excel moves them right
			// with xlShiftToRight and, when Shift is omitted, picks a direction from the range's
			// shape.
			_sheet.ShiftRows(_r1, _r2 - _r1 + 1, _c1, _c2);
			return true;
		}

		/// <summary>Removes the cells of this range and moves the cells below up.</summary>
		public object Delete(object Shift = null)
		{
			// Shift is ignored, and cells always move up, where Excel moves them left with
			// xlShiftToLeft.
			_sheet.ShiftRows(_r1, -(_r2 - _r1 + 1), _c1, _c2);
			return true;
		}

		private static int Compare(object a, object b)
		{
			if (a == null || b == null) return a == null ? (b == null ? 0 : 1) : -1;
			// Booleans count as numbers here (TRUE as 1), so they sort among the numbers and
			// before text, while Excel sorts logical values after text.
			bool na = !(a is string), nb = !(b is string);
			if (na && nb) return Number(a).CompareTo(Number(b));
			if (na != nb) return na ? -1 : 1;
			return string.Compare((string)a, (string)b, StringComparison.CurrentCultureIgnoreCase);
		}

		private static double Number(object v) => v is DateTime d ? d.ToOADate() : v is bool b ? (b ? 1 : 0) : Convert.ToDouble(v, CultureInfo.InvariantCulture);

		/// <summary>Sorts the rows of this range by up to three key columns (empty cells last); with a header the first row stays.</summary>
		public object Sort(object Key1 = null, XlSortOrder Order1 = XlSortOrder.xlAscending, object Key2 = null, object Type = null,
			XlSortOrder Order2 = XlSortOrder.xlAscending, object Key3 = null, XlSortOrder Order3 = XlSortOrder.xlAscending,
			XlYesNoGuess Header = XlYesNoGuess.xlNo, object OrderCustom = null, object MatchCase = null,
			XlSortOrientation Orientation = XlSortOrientation.xlSortColumns, XlSortMethod SortMethod = XlSortMethod.xlPinYin,
			XlSortDataOption DataOption1 = XlSortDataOption.xlSortNormal, XlSortDataOption DataOption2 = XlSortDataOption.xlSortNormal,
			XlSortDataOption DataOption3 = XlSortDataOption.xlSortNormal)
		{
			// Only the keys and their orders are used: rows are always sorted, text is compared
			// without regard to case, and xlGuess counts as no header, where Excel would guess
			// whether there is one.
			List<Tuple<int, XlSortOrder>> lstKeys = new List<Tuple<int, XlSortOrder>>();
			foreach (Tuple<object, XlSortOrder> k in new[] { Tuple.Create(Key1, Order1), Tuple.Create(Key2, Order2), Tuple.Create(Key3, Order3) }) {
				if (Xl.IsMissing(k.Item1)) continue;
				Range objKey = k.Item1 as Range ?? Xl.Parse(_sheet, Convert.ToString(k.Item1));
				lstKeys.Add(Tuple.Create(objKey._c1, k.Item2));
			}
			int r1 = Header == XlYesNoGuess.xlYes ? _r1 + 1 : _r1;
			int r2 = Math.Min(_r2, _sheet.LastRow);
			List<Cell[]> lstRows = new List<Cell[]>();
			for (int r = r1; r <= r2; r++) lstRows.Add(Enumerable.Range(_c1, _c2 - _c1 + 1).Select(c => _sheet.Get(r, c, false)).ToArray());
			IEnumerable<Cell[]> q = lstRows;
			IOrderedEnumerable<Cell[]> o = null;
			foreach (Tuple<int, XlSortOrder> k in lstKeys) {
				int i = k.Item1 - _c1;
				Comparer<Cell[]> cmp = Comparer<Cell[]>.Create((x, y) => {
					object a = x[i]?.Value, b = y[i]?.Value;
					if (a == null || b == null || k.Item2 == XlSortOrder.xlAscending) return Compare(a, b);
					return -Compare(a, b);
				});
				o = o == null ? q.OrderBy(x => x, cmp) : o.ThenBy(x => x, cmp);
			}
			List<Cell[]> lstSorted = (o ?? q).ToList();
			for (int r = r1; r <= r2; r++)
				for (int c = _c1; c <= _c2; c++) _sheet.Put(r, c, lstSorted[r - r1][c - _c1]);
			return true;
		}

		private static bool IsSubtotal(Cell c) => c?.Formula != null && c.Formula.StartsWith("=SUBTOTAL(", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Groups the rows below this range's header row on column GroupBy (1-based in the range) and
		/// inserts a row with =SUBTOTAL(...) of each TotalList column after (or before) each group,
		/// and a grand total row; Replace (the default) first removes earlier subtotals.
		/// </summary>
		public object Subtotal(int GroupBy, XlConsolidationFunction Function, object TotalList, object Replace = null, object PageBreaks = null,
			XlSummaryRow SummaryBelowData = XlSummaryRow.xlSummaryBelow)
		{
			int r2 = _r2;
			if (Xl.IsMissing(Replace) || Convert.ToBoolean(Replace)) r2 -= RemoveSubtotalRows();
			int intGroupCol = _c1 + GroupBy - 1;
			int[] arrTotals = ((IEnumerable)TotalList).Cast<object>().Select(x => _c1 + Convert.ToInt32(x) - 1).ToArray();
			// Any function other than xlCount becomes a sum (code 9), whereas Excel writes the
			// matching code for each, such as 1 for xlAverage; PageBreaks is also ignored.
			int intCode = Function == XlConsolidationFunction.xlCount ? 3 : 9;
			string strWord = Function == XlConsolidationFunction.xlCount ? "Count" : "Total";
			bool blnBelow = SummaryBelowData == XlSummaryRow.xlSummaryBelow;
			int intFirst = _r1 + 1;
			List<Tuple<int, int>> lstGroups = new List<Tuple<int, int>>();
			for (int r = intFirst; r <= r2; r++) {
				if (lstGroups.Count > 0 && Compare(_sheet.Get(r, intGroupCol, false)?.Value, _sheet.Get(lstGroups.Last().Item1, intGroupCol, false)?.Value) == 0)
					lstGroups[lstGroups.Count - 1] = Tuple.Create(lstGroups.Last().Item1, r);
				else lstGroups.Add(Tuple.Create(r, r));
			}
			if (lstGroups.Count == 0) return true;
			int off = 0;
			if (!blnBelow) { _sheet.ShiftRows(intFirst, 1, 1, Xl.MaxCols); off = 1; }
			foreach (Tuple<int, int> g in lstGroups) {
				int a = g.Item1 + off, b = g.Item2 + off;
				string strLabel = _sheet.Get(a, intGroupCol, false)?.Text + " " + strWord;
				int intAt = blnBelow ? b + 1 : a;
				_sheet.ShiftRows(intAt, 1, 1, Xl.MaxCols);
				if (blnBelow) TotalRow(intAt, a, b, strLabel, intGroupCol, arrTotals, intCode);
				else TotalRow(intAt, a + 1, b + 1, strLabel, intGroupCol, arrTotals, intCode);
				off++;
			}
			int intLast = r2 + off;
			if (blnBelow) _sheet.ShiftRows(intLast + 1, 1, 1, Xl.MaxCols);
			TotalRow(blnBelow ? intLast + 1 : intFirst, blnBelow ? intFirst : intFirst + 1, intLast, "Grand " + strWord, intGroupCol, arrTotals, intCode);
			return true;
		}

		// Writes a total row at intAt over rows a..b (rows already inserted).
		private void TotalRow(int intAt, int a, int b, string strLabel, int intGroupCol, int[] arrTotals, int intCode)
		{
			_sheet.Get(intAt, intGroupCol, true).Set(strLabel);
			_sheet.Get(intAt, intGroupCol, true).Style["Bold"] = true;
			foreach (int c in arrTotals) {
				List<object> lstValues = Enumerable.Range(a, b - a + 1).Select(r => _sheet.Get(r, c, false)).Where(x => x != null && !IsSubtotal(x) && x.Value != null).Select(x => x.Value).ToList();
				Cell objCell = _sheet.Get(intAt, c, true);
				objCell.Formula = "=SUBTOTAL(" + intCode + "," + Xl.Address(a, c, b, c, false) + ")";
				objCell.Value = intCode == 3 ? lstValues.Count : lstValues.Where(v => !(v is string)).Sum(v => Number(v));
			}
		}

		private int RemoveSubtotalRows()
		{
			int n = 0;
			for (int r = Math.Min(_r2, _sheet.LastRow); r >= _r1; r--) {
				if (Enumerable.Range(_c1, _c2 - _c1 + 1).Any(c => IsSubtotal(_sheet.Get(r, c, false)))) {
					_sheet.ShiftRows(r, -1, 1, Xl.MaxCols);
					n++;
				}
			}
			return n;
		}

		/// <summary>Deletes the subtotal rows within this range.</summary>
		public object RemoveSubtotal()
		{
			RemoveSubtotalRows();
			return true;
		}
	}

	public class Font
	{
		private readonly Range _range;
		internal Font(Range range) { _range = range; }
		public dynamic Bold { get => _range.GetStyle("Bold", false); set => _range.SetStyle("Bold", value); }
		public dynamic Italic { get => _range.GetStyle("Italic", false); set => _range.SetStyle("Italic", value); }
		public dynamic Size { get => _range.GetStyle("Size", 11.0); set => _range.SetStyle("Size", value); }
	}

	public class Interior
	{
		private readonly Range _range;
		internal Interior(Range range) { _range = range; }
		public dynamic Color { get => _range.GetStyle("Color", 16777215); set => _range.SetStyle("Color", value); }
	}
}
