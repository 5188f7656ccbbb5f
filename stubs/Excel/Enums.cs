// Stand-in for Microsoft Excel's interop library (Microsoft.Office.Interop.Excel): the enums and
// enum members the TimeCard code uses, with the values the real library gives them.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// Each enum holds only the members listed, while Excel's enums define many more, so code that
	/// names any other member will not compile against this stub.
	/// </summary>
	public enum Constants { xlLeft = -4131 }
	public enum XlVAlign { xlVAlignTop = -4160 }
	public enum XlInsertShiftDirection { xlShiftDown = -4121 }
	public enum XlDeleteShiftDirection { xlShiftUp = -4162 }
	public enum XlConsolidationFunction { xlCount = -4112, xlSum = -4157 }
	public enum XlSummaryRow { xlSummaryAbove = 0, xlSummaryBelow = 1 }
	public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
	public enum XlFileFormat { xlOpenXMLWorkbook = 51 }
	public enum XlSortOrder { xlAscending = 1, xlDescending = 2 }
	public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }
	public enum XlSortOrientation { xlSortColumns = 1, xlSortRows = 2 }
	public enum XlSortMethod { xlPinYin = 1, xlStroke = 2 }
	public enum XlSortDataOption { xlSortNormal = 0, xlSortTextAsNumbers = 1 }
	public enum XlListObjectSourceType { xlSrcExternal = 0, xlSrcRange = 1 }
	public enum XlCmdType { xlCmdSql = 2 }
	public enum XlPivotTableSourceType { xlDatabase = 1 }
	public enum XlPivotFieldOrientation { xlHidden = 0, xlRowField = 1, xlColumnField = 2, xlPageField = 3, xlDataField = 4 }
	public enum XlLayoutRowType { xlCompactRow = 0, xlTabularRow = 1, xlOutlineRow = 2 }
	public enum XlChartType { xlColumnClustered = 51 }
}
