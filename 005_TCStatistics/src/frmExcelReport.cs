/*
 * Builds or refreshes a TimeCard statistics workbook in Excel, with one pivot table and chart per
 * report type for each captioned tag, from the TimeCard database. Load sets up the application
 * context, and then either copies tag names into Outlook's master category list and exits, or
 * starts a one-shot timer. The timer tick checks that the saved workbook is not locked and that
 * data exists, deletes the workbook if its report index no longer matches the current tags, and
 * then calls createExcelReport. That method gets the SQL from getSelectCommand, and
 * getSelectCommand also advances the shared DateColum. Only after that are DateCellRange and
 * GeneralCellRange read, so this order of calls must be kept. When no workbook exists, pivot
 * sheets T1, T2, … are built in the same order that ReportNames, ReportPositions and SubAddress
 * list them; otherwise the existing pivots are refreshed.
 */
using bs365;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TCStatistics
{
	public class frmExcelReport : System.Windows.Forms.Form
	{
		#region Variables

		#region ExcelSettings

		/// <summary>
		/// Workbook file name, combined with the TimeCard My Documents folder both when checking
		/// for a locked or stale file and when creating the report.
		/// </summary>
		private const string ExcelReportName = "TimeCardStatistics.xlsx";
		/// <summary>
		/// Name under which the query result is placed in the workbook; every getPivotTable call
		/// uses it as the pivot source.
		/// </summary>
		private const string DataTableName = "TCData";

		#endregion

		/// <summary>
		/// Read from the ENABLEEXPENSES setting in timStartup_Tick before anything else runs; a
		/// value of 1 adds a fourth, expenses, report per tag everywhere in this form and adds the
		/// expense columns and join to the query.
		/// </summary>
		private int intExpenseFlag = 0;
		/// <summary>
		/// When true, the person category column is added next to the user name in the
		/// non-SharePoint query.
		/// </summary>
		private bool blnDepartments = false;
		/// <summary>
		/// When true, the non-SharePoint query repeats dtmDate as an extra weekday column right
		/// after the date.
		/// </summary>
		private bool blnWeekDateDim = false;
		/// <summary>
		/// Set by the constructor for any non-empty run command; it restricts the query to
		/// ReportUserName and lets the report run without TCCommonSettings.exe.
		/// </summary>
		private bool IsSingleUserReport = false;
		/// <summary>
		/// One flag per expense label, index 0 to 4 for ExpLabel1 to ExpLabel5. A true flag makes
		/// the query cast that label to a number and makes the expenses pivot sum it; a false flag
		/// makes it a row field instead.
		/// </summary>
		private bool[] arrExpIsNumeric = new bool[5];
		private string ReportUserName = "";
		/// <summary>
		/// Set when the run command asks only to copy tags into Outlook's categories; Load then
		/// does that and exits without building a report.
		/// </summary>
		private bool IsSaveMasterCategories = false;
		/// <summary>
		/// Created in createExcelReport and used by every pivot helper after that; the pivot
		/// helpers must not run before it exists.
		/// </summary>
		private cExcelReportWithNewDesign objExcelReport;
		/// <summary>
		/// Column of the date field as a character code, where 65 is 'A'. getSelectCommand adds one
		/// for each column it places before the date, so it must run before DateCellRange and
		/// GeneralCellRange turn this value into column letters.
		/// </summary>
		private int DateColum = 65;

		#endregion

		#region EventHandlers

		/// <summary>
		/// A RunCommand that contains "SaveMasterCategories" anywhere switches to category-saving
		/// mode with an empty user name. Any other non-empty value is taken as the user name to
		/// filter on. Both cases set IsSingleUserReport.
		/// </summary>
		public frmExcelReport(string RunCommand)
		{
			InitializeComponent();
			if (!string.IsNullOrEmpty(RunCommand)) {
				if (RunCommand.Contains("SaveMasterCategories")) {
					ReportUserName = "";
					IsSaveMasterCategories = true;
				} else {
					ReportUserName = RunCommand;
				}
				IsSingleUserReport = true;
			}
		}

		/// <summary>
		/// Gives the report titles in sheet order: cost, hours and count for each captioned tag,
		/// plus expenses when intExpenseFlag is 1. It returns null when LogAndCheck fails and an
		/// empty array on error. Its output lines up index by index with ReportPositions and
		/// SubAddress.
		/// </summary>
		private string[] ReportNames()
		{
			if (!cCommonFunctions.LogAndCheck("ReportNames", "TCStatistics.frmExcelReport", "", "")) return null;

			try {
				List<string> lstString = new List<string>();

				foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
					if (!string.IsNullOrEmpty(objTag.Caption)) {
						lstString.Add(TCCommonCode.TCStatic.objLang.LNGREPORTCOSTPERTAG.Replace("[TAG]", objTag.Caption));
						lstString.Add(TCCommonCode.TCStatic.objLang.LNGREPORTHOURSPERTAG.Replace("[TAG]", objTag.Caption));
						lstString.Add(TCCommonCode.TCStatic.objLang.LNGREPORTCOUNTPERTAG.Replace("[TAG]", objTag.Caption));
						if (intExpenseFlag == 1) {
							lstString.Add(TCCommonCode.TCStatic.objLang.LNGREPORTEXPENSESPERTAG.Replace("[TAG]", objTag.Caption));
						}
					}
				}

				return lstString.ToArray();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				return new string[0];
			}
		}

		/// <summary>
		/// Gives the column F cells that hold the report titles. They start at F4, use one row per
		/// report and leave one blank row between tag groups. For example, with two tags and
		/// expenses on, the cells are F4–F7 and then F9–F12. IsTCMetadataChanged reads the same
		/// layout back.
		/// </summary>
		private string[] ReportPositions()
		{
			string[] ResultArry = new string[0];
			if (!cCommonFunctions.LogAndCheck("ReportPositions", "TCStatistics.frmExcelReport", "", "")) return null;
			try {
				int i = 4;
				List<string> lstString = new List<string>();

				foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
					if (!string.IsNullOrEmpty(objTag.Caption)) {
						lstString.Add("F" + i);
						i++;
						lstString.Add("F" + i);
						i++;
						lstString.Add("F" + i);
						i++;
						if (intExpenseFlag == 1) {
							lstString.Add("F" + i);
							i++;
						}
						// Skips one row so that a blank line separates tag groups;
						// IsTCMetadataChanged matches this with intRow += 2.
						i++;
					}
				}
				ResultArry = lstString.ToArray();

			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
			return ResultArry;
		}

		/// <summary>
		/// Gives hyperlink targets 'T1'!A1, 'T2'!A1 and so on, numbered without gaps across all
		/// tags. These match the sheet names "T" + j that createExcelReport passes to the pivot
		/// builders in the same order.
		/// </summary>
		private string[] SubAddress()
		{
			if (!cCommonFunctions.LogAndCheck("SubAddress", "TCStatistics.frmExcelReport", "", "")) return null;

			try {
				List<string> lstString = new List<string>();
				int Count = 1;
				foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
					if (!string.IsNullOrEmpty(objTag.Caption)) {
						lstString.Add("'T" + Count + "'!A1");
						Count++;
						lstString.Add("'T" + Count + "'!A1");
						Count++;
						lstString.Add("'T" + Count + "'!A1");
						Count++;
						if (intExpenseFlag == 1) {
							lstString.Add("'T" + Count + "'!A1");
							Count++;
						}
					}
				}
				return lstString.ToArray();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				return new string[0];
			}
		}

		/// <summary>
		/// Returns two whole-column ranges: the date column with the full date format, and the
		/// column three to the right (the reported date) with the short date format. For example,
		/// with DateColum at 69 the ranges are "E:E" and "H:H".
		/// </summary>
		private List<cExcelDate> DateCellRange()
		{
			List<cExcelDate> DateCols = new List<cExcelDate>();
			try {
				//Eg: A:A or D:D, for full dateformat
				cExcelDate DateExcelprop = new cExcelDate();
				DateExcelprop.ColumnRange = Convert.ToChar(DateColum) + ":" + Convert.ToChar(DateColum);
				DateExcelprop.FullDateFormat = true;
				DateCols.Add(DateExcelprop);
				//Eg: A:A or D:D, for None time Short date format
				DateExcelprop = new cExcelDate();
				DateExcelprop.ColumnRange = Convert.ToChar((DateColum + 3)) + ":" + Convert.ToChar((DateColum + 3));
				DateExcelprop.FullDateFormat = false;
				DateCols.Add(DateExcelprop);
			} catch {
			}
			return DateCols;
		}

		/// <summary>
		/// Returns the two columns right after the date (hours and cost) to be set to General
		/// format. For example, with DateColum at 69 the ranges are "F:F" and "G:G".
		/// </summary>
		private List<string> GeneralCellRange()
		{
			List<string> DateCols = new List<string>();
			try {
				int intChar = (DateColum + 1);
				//Eg: A:A or D:D
				DateCols.Add(Convert.ToChar(intChar) + ":" + Convert.ToChar(intChar));
				intChar = (intChar + 1);
				DateCols.Add(Convert.ToChar(intChar) + ":" + Convert.ToChar(intChar));
			} catch {
			}
			return DateCols;
		}

		private void timStartup_Tick(object sender, EventArgs e)
		{
			// The timer is turned off first so that the long report run happens only once per
			// start.
			timStartup.Enabled = false;
			if (!cCommonFunctions.LogAndCheck("timStartup_Tick", "TCStatistics.frmExcelReport", "", "")) return;
			try {
				this.TopMost = true;
				this.Visible = true;
				string strDestinationPath = Path.Combine(TCCommonCode.TCStatic.GetTCMyDocumentsFolder(), ExcelReportName);
				// Opening an existing workbook for read/write fails while another process holds
				// it; that is taken to mean it is open in Excel, and the form closes without
				// building anything.
				if (File.Exists(strDestinationPath)) {
					try {
						FileStream objFile = new FileStream(strDestinationPath, FileMode.Open);
						if (objFile != null) {
							objFile.Close();
							objFile = null;
						}
					} catch {
						cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.LNGEXCELALREADYOPENMSG, MessageBoxButtons.OK);
						Close();
						return;
					}
				}
				lblLabel2.Text = TCCommonCode.TCStatic.objLang.LNGCONNECTINGTODATABASE.Replace("[PRODUCT]", "TimeCard");
				if (TCCommonCode.TCStatic.objDataLayer != null) {
					if (TCCommonCode.TCStatic.objDataLayer.CheckAPPExist()) {
						// The expense flag must be known before IsTCMetadataChanged and
						// createExcelReport run, because both use it to decide whether each tag
						// has a fourth report.
						intExpenseFlag = TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("ENABLEEXPENSES", TCCommonCode.TCStatic.PropertyDataType.dtInteger);
						// May delete a workbook whose report index no longer matches the tags, so
						// that createExcelReport rebuilds it instead of refreshing it.
						IsTCMetadataChanged();
						createExcelReport();
					} else {
                        // Hides the topmost progress form before showing the no-data error and
                        // exiting.
                        Hide();
						cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.LNGNODATA.Replace("<BR>", Environment.NewLine), MessageBoxButtons.OK, MessageBoxIcon.Error);
						System.Environment.Exit(0);
					}
				} else {
					cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.LNGNODBCONFIGURE, MessageBoxButtons.OK, MessageBoxIcon.Error);
					Environment.Exit(0);
				}
				this.TopMost = false;
				GC.Collect();
				Close();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				Environment.Exit(0);
				GC.Collect();
				Close();
			}
		}

		private void frmExcelReport_Load(object sender, EventArgs e)
		{
			// Settings are loaded here, before any mode is chosen, because category saving,
			// captions and the launch check all read them.
			if (!cCommonFunctions.LogAndCheck("frmExcelReport_Load", "TCStatistics.frmExcelReport", "", "")) return;
			try {
				this.TopMost = true;
				cCommonFunctions.IsExe = true;
				cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
				cCommonFunctions.ProductName = "TimeCard";
				// SetCaptions later replaces this application name in the title with "TimeCard".
				cCommonFunctions.ApplicationName = "TimeCard Excel Report";
				TCCommonCode.TCStatic.LoadSettings(true, true, true, false, false, false, true);
				if (IsSaveMasterCategories) {
					SaveCategoriesinOLMasterCategoryList();
					System.Environment.Exit(0);
				} else {

					SetCaptions();
					if (!TCCommonCode.TCStatic.IsTCSUInstalled()) {
						// Unless TCSU is installed, a normal run needs TCCommonSettings.exe next
						// to this program; a single-user run started with a user name skips this
						// check.
						if (!File.Exists(TCCommonCode.TCStatic.getTCExecutePath("TCCommonSettings.exe")) && !IsSingleUserReport) {
							cCommonFunctions.ShowMessageBox("You cannot run TimeCard Statistics directly.", MessageBoxButtons.OK, MessageBoxIcon.Information);
							Environment.Exit(0);
						}
					}
					this.TopMost = false;
					// Starting the timer last lets the form finish loading and painting before the
					// report work begins in timStartup_Tick.
					timStartup.Enabled = true;
				}
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				Environment.Exit(0);
				GC.Collect();
				Close();
			}
		}

		/// <summary>
		/// Asks the database whether every value of one expense label is numeric, with empty or
		/// null values counted as 0. SELECT DISTINCT of the flag gives one row only when all values
		/// agree. For example, a column that mixes "12" and "taxi" gives two rows and stays false.
		/// SQL Server returns -1 or 0, which Convert.ToBoolean maps to true or false. The result,
		/// false on any error, is also stored in arrExpIsNumeric, so ExpenseCounter must be 1 to 5.
		/// </summary>
		private bool IsNumericExpenses(int ExpenseCounter)
		{
			bool blnResult = false;

			if (!cCommonFunctions.LogAndCheck("IsNumericExpenses", "TCStatistics.frmExcelReport", "", "")) return blnResult;

			try {
				string strSQL = "";

				// SharePoint data is read from the flattened tblReports and the other connection
				// types from tblExpenses; the two Access-style branches use iif while the third
				// uses CASE.
				if (TCCommonCode.TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint) {
					strSQL = "select distinct (iif( isnumeric(iif(ExpLabel" + ExpenseCounter + "='' or Isnull(ExpLabel" +
						ExpenseCounter + "),0,ExpLabel" + ExpenseCounter + ")),true,false)) from tblReports";
				} else if (TCCommonCode.TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97) {
					strSQL = "select distinct (iif( isnumeric(iif(ExpLabel" + ExpenseCounter + "='' or Isnull(ExpLabel" +
						ExpenseCounter + "),0,ExpLabel" + ExpenseCounter + ")),true,false)) from tblExpenses";
				} else {
					strSQL = "select distinct (case when isnumeric(case isnull(ExpLabel" + ExpenseCounter + ",'') when '' then '0' else ExpLabel" +
						ExpenseCounter + " end) = 0 then 0 else -1 end) from tblExpenses";
				}
				DataTable dataResult = TCCommonCode.TCStatic.objDataLayer.GetDataTable(strSQL);
				if (dataResult != null) {
					if (dataResult.Rows.Count == 1) {
						blnResult = Convert.ToBoolean(dataResult.Rows[0][0]);
					}
				}
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
			}

			arrExpIsNumeric[ExpenseCounter - 1] = blnResult;
			return blnResult;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try {
				Close();
				GC.Collect();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				GC.Collect();
			}
		}

		/// <summary>
		/// Applies the language captions to every control, then swaps the application name in the
		/// title for the product name.
		/// </summary>
		private void SetCaptions()
		{
			if (!cCommonFunctions.LogAndCheck("SetCaptions", "TCStatistics.frmExceleReport", "", "")) return;
			try {
				TCCommonCode.TCStatic.objLang.objMultiLang.SetFormCaptions(this);
				lblTitle.Text = lblTitle.Text.Replace(cCommonFunctions.ApplicationName, "TimeCard");
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				GC.Collect();
			}
		}

		/// <summary>
		/// Creates the workbook wrapper, picks the data source by connection type, loads the query
		/// result into the TCData sheet, and then either builds all pivots or refreshes the
		/// existing ones. Any exception closes the form.
		/// </summary>
		private void createExcelReport()
		{
			if (!cCommonFunctions.LogAndCheck("createExcelReport", "TCStatistics.frmExceleReport", "", "")) return;
			try {
				ProgressBar1.Maximum = 100;
				string strDestinationPath = TCCommonCode.TCStatic.GetTCMyDocumentsFolder();

				ProgressBar1.Value = 5;
				string strLabel = "TimeCard " + TCCommonCode.TCStatic.objLang.LNGREPORTS;

				objExcelReport = new cExcelReportWithNewDesign(TCCommonCode.TCStatic.objLang.LNGHOME, strLabel, strDestinationPath, ExcelReportName, TCCommonCode.TCStatic.objGlobalSettings.objConInfo, cCommonFunctions.ObjOutlookVersion, TCStatistics.Properties.Resources.TC48x48);



				ProgressBar1.Value = 10;
				lblLabel2.Text = TCCommonCode.TCStatic.objLang.LNGCREATINGEXCELREPORT;
				ProgressBar1.Value = 20;

				// Is64Bit is a shared flag; it is set before each of the steps below, and
				// SharePoint forces it to false while the local Access file is created and filled.
				cCommonFunctions.Is64Bit = cCommonFunctions.Is64BitOutlookInstalled();
				string TimeCardDatatable = "";
				// Access and SQL Server are queried directly through their stored connection path.
				// SharePoint data is first copied into a local TimeCard.mdb, and the workbook then
				// reads from that file.
				if (TCCommonCode.TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 | TCCommonCode.TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer) {
					TimeCardDatatable = TCCommonCode.TCStatic.objGlobalSettings.objConInfo.StrConnectionDBPath;
				} else if (TCCommonCode.TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint) {
					TCCommonCode.DBCode.cCreateTCDatabase objDatabase = new TCCommonCode.DBCode.cCreateTCDatabase();
					string DataFileName = System.IO.Path.Combine(TCCommonCode.TCStatic.GetTCAPPFolderPath(), @"TimeCard.mdb");
					cCommonFunctions.Is64Bit = false;
					objDatabase.CreateSPtblReports(DataFileName);
					TimeCardDatatable = cCommonFunctions.GetAccessConnectionString(DataFileName);
					if (!string.IsNullOrEmpty(TimeCardDatatable)) {
						TCCommonCode.TCStatic.objDataLayer.GetAppsReports(TimeCardDatatable);
						if (intExpenseFlag == 1) {
							for (int i = 1; i <= 5; i++) {
								// The SharePoint query in getSelectCommand reads these flags
								// instead of calling IsNumericExpenses, so they must be filled
								// here before that call.
								arrExpIsNumeric[i - 1] = TCCommonCode.TCStatic.objDataLayer.IsSPExpensesNumeric(i, TimeCardDatatable);
							}
						}
					}
				}
				// Must run before DateCellRange and GeneralCellRange, because building the query
				// moves DateColum to the date column.
				string strSelectcommand = getSelectCommand();
                cCommonFunctions.Is64Bit = cCommonFunctions.Is64BitOutlookInstalled();
                // The names, title cells and sheet links come from three lists that line up index
                // by index; changing one without the others breaks the index sheet.
                if (!objExcelReport.CreateWorkBook(ReportPositions(), SubAddress(), ReportNames(), "")) {
					return;
				}
                cCommonFunctions.Is64Bit = true;
                if (!objExcelReport.createExcelReport(DataTableName, "A1", TimeCardDatatable, strSelectcommand, DateCellRange())) {
					return;
				}
				objExcelReport.SettoGeneralFormat(GeneralCellRange());
				ProgressBar1.Value = 25;
				lblLabel2.Text = TCCommonCode.TCStatic.objLang.LNGCREATINGEXCELREPORT;
				// When no workbook is on disk, either on a first run or because
				// IsTCMetadataChanged deleted it, all pivot sheets are built; otherwise the
				// existing pivots are refreshed against the new data.
				if (!File.Exists(Path.Combine(strDestinationPath, ExcelReportName))) {
					// j numbers the pivot sheets T1, T2, … in the same order as SubAddress and
					// ReportNames.
					int j = 1;
					int cntTagTypeCaption = 0;
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						if (!string.IsNullOrEmpty(objTag.Caption)) {
							cntTagTypeCaption += 1;
						}
					}
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						if (!string.IsNullOrEmpty(objTag.Caption)) {
							CreatePivotTableCost(objTag, j);
							j++;
							// Each pivot advances the bar by the step from GetIncreamentValue. For
							// example, one tag without expenses goes 25 → 45 → 65 → 85, and then
							// the bar is set to 100.
							ProgressBar1.Increment(GetIncreamentValue(cntTagTypeCaption));
							CreatePivotTableHours(objTag, j);
							j++;
							ProgressBar1.Increment(GetIncreamentValue(cntTagTypeCaption));
							CreatePivotTableAppCount(objTag, j);
							j++;
							ProgressBar1.Increment(GetIncreamentValue(cntTagTypeCaption));
							if (intExpenseFlag == 1) {
								CreatePivotTableExpenses(objTag, j);
								j++;
								ProgressBar1.Increment(GetIncreamentValue(cntTagTypeCaption));
							}
						}
					}
					objExcelReport.SavePivotTable();
					ProgressBar1.Value = 100;
				} else {
					lblLabel2.Text = TCCommonCode.TCStatic.objLang.LNGREFRESHING;
					objExcelReport.RefreshPivotTables();
					ProgressBar1.Value = 60;
					lblLabel2.Text = TCCommonCode.TCStatic.objLang.LNGOPENINGEXISTINGREPORT;
					ProgressBar1.Value = 100;
				}
				objExcelReport.ReportVisibility(true);
			} catch {
				GC.Collect();
				Close();
			}
		}

		/// <summary>
		/// Builds the SQL that feeds the TCData sheet. Column aliases are the tag captions and
		/// language labels, truncated to 20 characters so they match the field names the pivot
		/// builders ask for. As columns are added before the date, DateColum is moved to the date
		/// column's letter. It returns "" on error or when LogAndCheck fails.
		/// </summary>
		private string getSelectCommand()
		{
			if (!cCommonFunctions.LogAndCheck("getSelectCommand", "TCStatistics.frmExceleReport", "", "")) return "";
			try {
				// SharePoint data is already flattened into the local tblReports, so its columns
				// are selected without joins.
				if (TCCommonCode.TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint) {
					string strCommand = "";
					strCommand += " Select ";
					int intMetaCount = 1;
					// Three is added for subject, month and weekday, the columns between the tag
					// columns and the date. For example, one tag with a caption only gives 65+3+1
					// = 69 ('E'): A tag, B subject, C month, D week, E date.
					DateColum += 3;
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						if (objTag != null) {
							if (!string.IsNullOrEmpty(objTag.Caption)) {
								DateColum += 1;
								strCommand += "intMeta" + intMetaCount + "strName as [" + objTag.Caption + "], ";
								if (!string.IsNullOrEmpty(objTag.TagTypeCaption)) {
									DateColum += 1;
									strCommand += "intMeta" + intMetaCount + "strCategory as [" + objTag.TagTypeCaption + "], ";
								}
								if (!string.IsNullOrEmpty(objTag.TagCategoryCaption)) {
									DateColum += 1;
									strCommand += "intMeta" + intMetaCount + "strSuperCategory as [" + objTag.TagCategoryCaption + "], ";
								}
							}
							// Counts every non-null tag, captioned or not, so intMeta{n} keeps
							// matching the tag's position in the collection.
							intMetaCount += 1;
						}
					}
					strCommand += "strSubject As [" + TCCommonCode.TCStatic.objLang.LNGSUBJECT + "], strMonthName As [" + TCCommonCode.TCStatic.objLang.LNGMONTH + "],strWeekdayName As [" + TCCommonCode.TCStatic.objLang.LNGWEEK + "], ";
					strCommand += "dtmDate As [" + TCCommonCode.TCStatic.objLang.LNGDATE + "],Round(numHours,2) As [" + TCCommonCode.TCStatic.objLang.LNGHOURS + "],Round(curCost,2) As [" + TCCommonCode.TCStatic.objLang.LNGCOST + "], dteReported as [" + TCCommonCode.TCStatic.objLang.LNGREPORTDATE + "] , ";
					strCommand += "strPersonName As [" + TCCommonCode.TCStatic.objLang.LNGUSERNAME + "], strLocation As [" + TCCommonCode.TCStatic.objLang.LNGLOCATION + "]";
					if (intExpenseFlag == 1) {
						for (var ExpenseCounter = 1; ExpenseCounter <= 5; ExpenseCounter++) {
							if (!arrExpIsNumeric[ExpenseCounter - 1]) {
								strCommand += " , (ExpLabel" + ExpenseCounter + ") As [" + cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20) + "]";
							} else {
								strCommand += " , CDbl(iif(ExpLabel" + ExpenseCounter + " ='' or isnull(ExpLabel" + ExpenseCounter + "),0,ExpLabel" + ExpenseCounter + ")) As [" + cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20) + "]";
							}
						}
					}
					strCommand += " from tblReports";
					return strCommand;
				} else {

					string strCommand = "";
					strCommand += " Select ";
					int intMetaID = 0;
					int intMetaName = 0;
					int intMetaType = 0;
					List<string> lstSuperCategory = new List<string>();
					List<string> lstMetaTypes = new List<string>();
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						if (!string.IsNullOrEmpty(objTag.Caption)) {
							// The meta table number is the tag's 1-based position in the
							// collection, the same numbering the join loop below uses.
							intMetaID = TCCommonCode.TCStatic.objGlobalSettings.TagCollections.IndexOf(objTag) + 1;
							string SelectTagName = "";
							if (!string.IsNullOrEmpty(objTag.TagCategoryCaption)) {
								SelectTagName = objTag.TagCategoryCaption;
								if (intMetaID == 1) {
									lstSuperCategory.Add(objTag.TagCategoryCaption);
								} else {
									// A category caption that an earlier tag already used gets a
									// suffix from one shared counter. For example, if tags 2 and 3
									// both repeat "Client", the aliases become "Client-1" and
									// "Client-2", which keeps column names unique.
									if (lstSuperCategory.Contains(objTag.TagCategoryCaption)) {
										intMetaName += 1;
										SelectTagName = objTag.TagCategoryCaption + "-" + intMetaName;
									} else {
										lstSuperCategory.Add(objTag.TagCategoryCaption);
									}
								}
							}
							string SelectTagType = "";
							if (!string.IsNullOrEmpty(objTag.TagTypeCaption)) {
								SelectTagType = (objTag.TagTypeCaption);
								if (intMetaID == 1) {
									lstMetaTypes.Add(SelectTagType);
								} else {
									// Type captions get their own shared suffix counter, working
									// the same way as the category captions above.
									if (lstMetaTypes.Contains(SelectTagType)) {
										intMetaType += 1;
										SelectTagType = SelectTagType + "-" + intMetaType;
									} else {
										lstMetaTypes.Add(SelectTagType);
									}
								}
							}

							// Each tag contributes name, type and category columns, or only name
							// and type, or only the name. DateColum grows by the same count so
							// that it tracks the position of the date.
							if (!string.IsNullOrEmpty(SelectTagName)) {
								DateColum += 3;
								strCommand += "tblMeta" + intMetaID + ".strName As [" + cCommonFunctions.LimitCharactersToString(objTag.Caption, 20) + "], tblMeta" + intMetaID + ".strCategory As [" + cCommonFunctions.LimitCharactersToString(SelectTagType, 20) + "], tblMeta" + intMetaID + ".strSuperCategory As [" + cCommonFunctions.LimitCharactersToString(SelectTagName, 20) + "], ";
							} else if (!string.IsNullOrEmpty(SelectTagType)) {
								DateColum += 2;
								strCommand += "tblMeta" + intMetaID + ".strName As [" + cCommonFunctions.LimitCharactersToString(objTag.Caption, 20) + "],tblMeta" + intMetaID + ".strCategory As [" + cCommonFunctions.LimitCharactersToString(SelectTagType, 20) + "], ";
							} else if (!string.IsNullOrEmpty(objTag.Name)) {
								DateColum += 1;
								strCommand += "tblMeta" + intMetaID + ".strName As [" + cCommonFunctions.LimitCharactersToString(objTag.Caption, 20) + "],";
							}
						}
					}
					// Three is added for subject, month and weekday, the columns placed before the
					// date.
					DateColum += 3;
					strCommand += "tblReports.strSubject As [" + TCCommonCode.TCStatic.objLang.LNGSUBJECT + "], tblReports.strMonthName As [" + TCCommonCode.TCStatic.objLang.LNGMONTH + "], tblReports.strWeekdayName As [" + TCCommonCode.TCStatic.objLang.LNGWEEK + "], tblReports.dtmDate As [" + TCCommonCode.TCStatic.objLang.LNGDATE + "],";
					if (blnWeekDateDim) {
						strCommand += "tblReports.dtmDate as [" + TCCommonCode.TCStatic.objLang.LNGWEEKDAY + "], ";
					}
					strCommand += "Round(tblReports.numHours,2) As [" + TCCommonCode.TCStatic.objLang.LNGHOURS + "],Round(tblReports.curCost,2) As [" + TCCommonCode.TCStatic.objLang.LNGCOST + "], dteReported as [" + TCCommonCode.TCStatic.objLang.LNGREPORTDATE + "]";

					if (!TCCommonCode.TCStatic.IsTCSUInstalled()) {
						if (!blnDepartments) {
							strCommand += ", tblPersons.strPersonName As [" + TCCommonCode.TCStatic.objLang.LNGUSERNAME + "]";
						} else {
							strCommand += ", tblPersons.strPersonName As [" + TCCommonCode.TCStatic.objLang.LNGUSERNAME + "],  tblPersons.strPersonCategory As [" + TCCommonCode.TCStatic.objLang.LNGCATEGORY + "]";
						}
					}

					if (intExpenseFlag == 1) {
						for (var ExpenseCounter = 1; ExpenseCounter <= 5; ExpenseCounter++) {
							// IsNumericExpenses runs one query per label here and also fills
							// arrExpIsNumeric, which CreatePivotTableExpenses reads later.
							if (!IsNumericExpenses(ExpenseCounter)) {
								strCommand += " , (tblExpenses.ExpLabel" + ExpenseCounter + ") As [" + cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20) + "]";
							} else {
								if (TCCommonCode.TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97) {
									strCommand += " , CDbl(iif(tblExpenses.ExpLabel" + ExpenseCounter + " ='' or isnull(tblExpenses.ExpLabel" + ExpenseCounter + "),0,tblExpenses.ExpLabel" + ExpenseCounter + ")) As [" + cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20) + "]";
								} else {
									strCommand += " , cast(( case isnull(tblExpenses.ExpLabel" + ExpenseCounter + ",'0') when '' then '0' else  tblExpenses.ExpLabel" + ExpenseCounter + " end ) as float) As [" + cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20) + "]";
								}
							}
						}
					}

					strCommand += ", tblReports.strLocation As [" + TCCommonCode.TCStatic.objLang.LNGLOCATION + "]";
					// Counts captioned tags to know how many joins, and so how many opening
					// parentheses, the FROM clause needs.
					int intTagCount = 0;
					intTagCount = 0;
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						if (!string.IsNullOrEmpty(objTag.Caption)) {
							intTagCount += 1;
						}
					}
					// Access SQL needs multiple joins nested in parentheses. One "(" is opened for
					// each tag join and one more for the expenses join, and each join below closes
					// one. For example, two tags with expenses give "(((": two are closed by the
					// meta joins and one by " )LEFT JOIN tblExpenses".
					switch (intTagCount) {
						case 0:
                            if (intExpenseFlag == 1) {
                                strCommand += " From (tblReports tblReports ";
                            } else {
                                strCommand += " From tblReports tblReports ";
                            }							
							break;
						case 1:
							if (intExpenseFlag == 1) {
								strCommand += " From ((tblReports tblReports ";
							} else {
								strCommand += " From (tblReports tblReports ";
							}
							break;
						case 2:
							if (intExpenseFlag == 1) {
								strCommand += " From (((tblReports tblReports ";
							} else {
								strCommand += " From ((tblReports tblReports ";
							}
							break;
						default:
							if (intExpenseFlag == 1) {
								strCommand += " From " + new string('(', intTagCount + 1) + "tblReports tblReports ";
							} else {
								strCommand += " From " + new string('(', intTagCount) + "tblReports tblReports ";
							}
							break;
					}
					intMetaID = 0;
					// intMetaID rises for every tag, so tblMeta{n} matches the collection position
					// even when uncaptioned tags are skipped.
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						intMetaID += 1;
						if (!string.IsNullOrEmpty(objTag.Caption)) {
							strCommand += "Left JOIN  tblMeta" + intMetaID + " tblMeta" + intMetaID + "  on tblReports.intMeta" + intMetaID + "ID = tblMeta" + intMetaID + ".intMeta" + intMetaID + "ID)";
						}
					}
					strCommand += " INNER JOIN  tblPersons tblPersons  on  tblReports.intPersonID = tblPersons.intPersonID";
					if (intExpenseFlag == 1) {
						strCommand += " )LEFT JOIN tblExpenses tblExpenses";
						strCommand += " on tblReports.intReportID = tblExpenses.intReportID";
					}
					if (IsSingleUserReport) {
						// Single quotes in the user name are doubled so that the value stays one
						// SQL string literal.
						strCommand += " where (tblPersons.strPersonName ='" + ReportUserName.Replace("'", "''") + "')";
					}
					return strCommand;
				}
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				return "";
			}
		}

		/// <summary>
		/// Builds an expenses pivot on sheet T{ReportCounter}. Tag category, type, caption and
		/// subject become row fields. Each numeric expense label becomes a summed data field, while
		/// text labels become further row fields. Field names use the same 20-character truncation
		/// as the query aliases.
		/// </summary>
		private void CreatePivotTableExpenses(TCCommonCode.cTagList objTag, int ReportCounter)
		{
			try {
				objExcelReport.getPivotTable(DataTableName, TCCommonCode.TCStatic.objLang.LNGREPORTEXPENSESPERTAG.Replace("[TAG]", objTag.Caption), "T" + ReportCounter);

				if (!string.IsNullOrEmpty(objTag.TagCategoryCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
				}
				if (!string.IsNullOrEmpty(objTag.TagTypeCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
				}
				objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.PivotTableRowField(TCCommonCode.TCStatic.objLang.LNGSUBJECT);
				objExcelReport.ShowDetail(TCCommonCode.TCStatic.objLang.LNGSUBJECT);
				// Data fields are numbered in the order they are added. For example, if only
				// labels 1 and 3 are numeric, they are data fields 1 and 2.
				int ExpensesCount = 1;
				for (var ExpenseCounter = 1; ExpenseCounter <= 5; ExpenseCounter++) {
					if (arrExpIsNumeric[ExpenseCounter - 1]) {
						objExcelReport.PivotTableDataField(cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20));
						objExcelReport.DataFieldSumFunction(ExpensesCount);
						ExpensesCount += 1;
					} else {
						objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20));
						objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(TCCommonCode.TCStatic.objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL" + ExpenseCounter, TCCommonCode.TCStatic.PropertyDataType.dtString), 20));
					}
				}
				// Places a pivot chart for sheet T{ReportCounter}, using "G" + ReportCounter as
				// the second argument.
				objExcelReport.PivotChart("T" + ReportCounter, "G" + ReportCounter);
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				GC.Collect();
			}
		}

		/// <summary>
		/// Builds the cost pivot for one tag. Date becomes the column field, category, type,
		/// caption and subject become row fields, and cost is summed under a caption built from the
		/// report title. The steps that touch the Date field are wrapped so that a failure there
		/// does not stop the pivot.
		/// </summary>
		private void CreatePivotTableCost(TCCommonCode.cTagList objTag, int ReportCounter)
		{
			try {
				// col starts at 67 ('C') and moves one column right for each optional category or
				// type row field. For example, a tag with both gives 69, so the date number format
				// is applied at "E5".
				int col = 67;
				objExcelReport.getPivotTable(DataTableName, TCCommonCode.TCStatic.objLang.LNGREPORTCOSTPERTAG.Replace("[TAG]", objTag.Caption), "T" + ReportCounter);
				try {
					objExcelReport.PivotTableColumnField(TCCommonCode.TCStatic.objLang.LNGDATE);
				} catch {
				}

				if (!string.IsNullOrEmpty(objTag.TagCategoryCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					col += 1;
				}
				if (!string.IsNullOrEmpty(objTag.TagTypeCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					col += 1;
				}

				objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.PivotTableRowField(TCCommonCode.TCStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(TCCommonCode.TCStatic.objLang.LNGCOST);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(TCCommonCode.TCStatic.objLang.LNGREPORTCOSTPERTAG.Replace("[TAG]", objTag.Caption) + " ");
				try {
					objExcelReport.NumberFormate(TCCommonCode.TCStatic.objLang.LNGDATE, Convert.ToChar(col).ToString() + "5");
					objExcelReport.ShowDetail(TCCommonCode.TCStatic.objLang.LNGYEARS);
				} catch {
				}
				// Widens column A of the pivot sheet after the row fields are in place.
				objExcelReport.AutoExpandColumn("A:A");
				objExcelReport.PivotChart("T" + ReportCounter, "G" + ReportCounter);
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				GC.Collect();
			}
		}

		/// <summary>
		/// Same layout as the cost pivot, except that it sums hours; col is worked out the same way
		/// for the date format cell.
		/// </summary>
		private void CreatePivotTableHours(TCCommonCode.cTagList objTag, int ReportCounter)
		{
			try {
				int col = 67;
				objExcelReport.getPivotTable(DataTableName, TCCommonCode.TCStatic.objLang.LNGREPORTHOURSPERTAG.Replace("[TAG]", objTag.Caption), "T" + ReportCounter);
				try {
					objExcelReport.PivotTableColumnField(TCCommonCode.TCStatic.objLang.LNGDATE);
				} catch {
				}

				if (!string.IsNullOrEmpty(objTag.TagCategoryCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					col += 1;
				}
				if (!string.IsNullOrEmpty(objTag.TagTypeCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					col += 1;
				}

				objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.PivotTableRowField(TCCommonCode.TCStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(TCCommonCode.TCStatic.objLang.LNGHOURS);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(TCCommonCode.TCStatic.objLang.LNGREPORTHOURSPERTAG.Replace("[TAG]", objTag.Caption) + " ");
				try {
					objExcelReport.NumberFormate(TCCommonCode.TCStatic.objLang.LNGDATE, Convert.ToChar(col).ToString() + "5");
					objExcelReport.ShowDetail(TCCommonCode.TCStatic.objLang.LNGYEARS);
				} catch {
				}
				objExcelReport.AutoExpandColumn("A:A");
				objExcelReport.PivotChart("T" + ReportCounter, "G" + ReportCounter);
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				GC.Collect();
			}
		}

		/// <summary>
		/// Same layout as the cost pivot, except that it counts subjects instead of summing a
		/// value; it also shows details for Date as well as Years.
		/// </summary>
		private void CreatePivotTableAppCount(TCCommonCode.cTagList objTag, int ReportCounter)
		{
			try {
				int col = 67;
				objExcelReport.getPivotTable(DataTableName, TCCommonCode.TCStatic.objLang.LNGREPORTCOUNTPERTAG.Replace("[TAG]", objTag.Caption), "T" + ReportCounter);
				try {
					objExcelReport.PivotTableColumnField(TCCommonCode.TCStatic.objLang.LNGDATE);
				} catch {
				}
				if (!string.IsNullOrEmpty(objTag.TagCategoryCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagCategoryCaption, 20));
					col += 1;
				}
				if (!string.IsNullOrEmpty(objTag.TagTypeCaption)) {
					objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.TagTypeCaption, 20));
					col += 1;
				}
				objExcelReport.PivotTableRowField(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.ShowDetail(cCommonFunctions.LimitCharactersToString(objTag.Caption, 20));
				objExcelReport.PivotTableRowField(TCCommonCode.TCStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(TCCommonCode.TCStatic.objLang.LNGSUBJECT);
				objExcelReport.DataFieldCountFunction();
				objExcelReport.DataFieldCaption(TCCommonCode.TCStatic.objLang.LNGREPORTCOUNTPERTAG.Replace("[TAG]", objTag.Caption) + " ");
				try {
					objExcelReport.NumberFormate(TCCommonCode.TCStatic.objLang.LNGDATE, Convert.ToChar(col).ToString() + "5");
					objExcelReport.ShowDetail(TCCommonCode.TCStatic.objLang.LNGYEARS);
					objExcelReport.ShowDetail(TCCommonCode.TCStatic.objLang.LNGDATE);
				} catch {
				}
				objExcelReport.AutoExpandColumn("A:A");
				objExcelReport.PivotChart("T" + ReportCounter, "G" + ReportCounter);
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
				GC.Collect();
			}
		}

		/// <summary>
		/// Draws a 2-pixel black border around the form's display area.
		/// </summary>
		private void frmExcelReport_Paint(object sender, PaintEventArgs e)
		{
			using (Pen objPen = new Pen(Color.Black, 2)) {
				e.Graphics.DrawRectangle(objPen, this.DisplayRectangle);
			}
		}

		/// <summary>
		/// Drops the form's reference to the report wrapper when the form closes.
		/// </summary>
		private void frmExcelReport_FormClosing(object sender, FormClosingEventArgs e)
		{
			if ((objExcelReport != null)) {
				objExcelReport = null;
			}
		}

		/// <summary>
		/// Progress step for each pivot, so that all pivots together move the bar from 25 toward
		/// 100. For example, one tag gives 20 per pivot (3 × 20 = 60), two tags give 10 (6 × 10 =
		/// 60), and three or more give 6. ProgressBar.Increment never goes past Maximum.
		/// </summary>
		private int GetIncreamentValue(int TagCount)
		{
			if (TagCount == 1) {
				return 20;
			} else if (TagCount == 2) {
				return 10;
			} else {
				return 6;
			}
		}

		/// <summary>
		/// Adds each tag name from the personal tag collections to Outlook's master categories
		/// unless a category with that name already exists, ignoring case. At most 100 names are
		/// added per collection. Each COM object is released after use, and any failure, including
		/// Outlook being unavailable, is silently ignored.
		/// </summary>
		private void SaveCategoriesinOLMasterCategoryList()
		{
			if (!cCommonFunctions.LogAndCheck("SaveCategoriesinOLMasterCategoryList", "TCCommonCode.cPersonalSettings", "", "")) return;
			try {
				Microsoft.Office.Interop.Outlook._Categories objOLMasterCategories = null;
				try {
					objOLMasterCategories = cCommonFunctions.OutlookApp.Session.Categories;
				} catch {
				}

				if (objOLMasterCategories != null) {
					var olCategories = new string[objOLMasterCategories.Count];
					int j = 0;
					foreach (Microsoft.Office.Interop.Outlook._Category olCategory in objOLMasterCategories) {
						// Existing names are lowercased so that the Contains check below ignores
						// case.
						olCategories[j] = olCategory.Name.ToLower();
						if (Marshal.IsComObject(olCategory)) Marshal.ReleaseComObject(olCategory);
						j += 1;
					}

					foreach (TCCommonCode.cTagList strTag in TCCommonCode.TCStatic.objPersonalSettings.TagCollections) {
						if (!string.IsNullOrEmpty(strTag.Caption)) {
							int intOutlookTagCount = 0;
							foreach (TCCommonCode.cTag objTag in strTag.Tags) {
								if (!olCategories.Contains(objTag.Name.ToLower())) {
									intOutlookTagCount++;
									Microsoft.Office.Interop.Outlook._Category objNewTag = objOLMasterCategories.Add(objTag.Name, null, Type.Missing);
									// Adds a 20 ms pause after each new category before the next
									// COM call.
									System.Threading.Thread.Sleep(20);
									if (Marshal.IsComObject(objNewTag)) Marshal.ReleaseComObject(objNewTag);
								}

								if (intOutlookTagCount == 100) {
									break;
								}
							}
						}
					}
					if (Marshal.IsComObject(objOLMasterCategories)) Marshal.ReleaseComObject(objOLMasterCategories);
				}
			} catch {
			}
		}

		/// <summary>
		/// Opens the saved workbook in a separate Excel instance. It compares the report names in
		/// column F of the first sheet with names built from the current tags and stops at the
		/// first mismatch; then the workbook is removed once closed, so that createExcelReport
		/// builds a new one. When the file is missing it opens nothing.
		/// </summary>
		private void IsTCMetadataChanged()
		{
			if (!cCommonFunctions.LogAndCheck("ISTCMetadataChanged", "TCStatistics.frmExcelReport", "", "")) return;
			Microsoft.Office.Interop.Excel._Application oXL = null;
			Microsoft.Office.Interop.Excel._Workbook oWB = null;
			Microsoft.Office.Interop.Excel._Worksheet oSheet = null;
			bool IsTCMetaDataChanged = false;
			string strExcelValue = "";
			string strColumn = "F";
			int intRow = 4;

			string strDestinationPath = Path.Combine(TCCommonCode.TCStatic.GetTCMyDocumentsFolder(), ExcelReportName);

			try {
				if (File.Exists(strDestinationPath)) {

					try {
						oXL = new Microsoft.Office.Interop.Excel.Application();
					} catch {
					}

					// Excel could not be started, so no report can be checked or built; the user
					// is told and the process exits.
					if (oXL == null) {
						cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.LNGEXCELNOTFOUND, MessageBoxButtons.OK, MessageBoxIcon.Error);
						System.Environment.Exit(0);
						return;
					}

					oWB = oXL.Workbooks.Open(strDestinationPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
												Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
												Type.Missing, Type.Missing, Type.Missing);
					// The first worksheet holds the index of report titles in column F, written in
					// the layout given by ReportPositions.
					oSheet = oWB.Worksheets[1];
					foreach (TCCommonCode.cTagList objTag in TCCommonCode.TCStatic.objGlobalSettings.TagCollections) {
						if (!string.IsNullOrEmpty(objTag.Caption)) {
							// The cell's Formula is compared, which for a plain text cell is its
							// text, with the title rebuilt from the current language strings and
							// tag caption.
							strExcelValue = oSheet.Cells[intRow, strColumn].Formula;
							if (strExcelValue != TCCommonCode.TCStatic.objLang.LNGREPORTCOSTPERTAG.Replace("[TAG]", objTag.Caption)) {
								IsTCMetaDataChanged = true;
								break;
							}
							intRow += 1;
							strExcelValue = oSheet.Cells[intRow, strColumn].Formula;
							if (strExcelValue != TCCommonCode.TCStatic.objLang.LNGREPORTHOURSPERTAG.Replace("[TAG]", objTag.Caption)) {
								IsTCMetaDataChanged = true;
								break;
							}
							intRow += 1;
							strExcelValue = oSheet.Cells[intRow, strColumn].Formula;
							if (strExcelValue != TCCommonCode.TCStatic.objLang.LNGREPORTCOUNTPERTAG.Replace("[TAG]", objTag.Caption)) {
								IsTCMetaDataChanged = true;
								break;
							}
							if (intExpenseFlag == 1) {
								intRow += 1;
								strExcelValue = oSheet.Cells[intRow, strColumn].Formula;
								if (strExcelValue != TCCommonCode.TCStatic.objLang.LNGREPORTEXPENSESPERTAG.Replace("[TAG]", objTag.Caption)) {
									IsTCMetaDataChanged = true;
									break;
								}
							}
							// Moves past the last report row and the blank separator row to the
							// first row of the next tag group, matching the extra step in
							// ReportPositions.
							intRow += 2;
						}
					}
				}
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
			} finally {
				// COM objects are released in the order sheet, workbook, application, and the
				// workbook is closed without saving, so that Excel lets go of the file before any
				// delete.
				if (oSheet != null) {
					if (Marshal.IsComObject(oSheet)) Marshal.ReleaseComObject(oSheet);
					oSheet = null;
				}
				if (oWB != null) {
					oWB.Close(false, Type.Missing, Type.Missing);
					if (Marshal.IsComObject(oWB)) Marshal.ReleaseComObject(oWB);
					oWB = null;
				}
				if (oXL != null) {
					oXL.Quit();
					if (Marshal.IsComObject(oXL)) Marshal.ReleaseComObject(oXL);
					oXL = null;
				}
				// Deleted only after Excel has quit, so the file is no longer held open.
				if (IsTCMetaDataChanged) File.Delete(strDestinationPath);
			}
		}

		#region here goes Auto-Generated Designer related code

		/// <summary>
		/// Disposes the designer's component container, which owns the startup timer, before the
		/// base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a fixed dialog with no control box, containing a progress bar, title and status
		/// labels, a hidden extra label, and a Cancel button that is also the form's CancelButton.
		/// The 200 ms startup timer is created inside the component container, and the Load, Paint
		/// and FormClosing handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblLabel2 = new System.Windows.Forms.Label();
			this.lblTicketSubject = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.timStartup = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ShowInTaskbar = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.CancelButton = this.btnCancel;
			this.ProgressBar1.Location = new System.Drawing.Point(11, 40);
			this.ProgressBar1.Name = "ProgressBar1";
			this.ProgressBar1.Size = new System.Drawing.Size(385, 20);
			this.ProgressBar1.TabIndex = 0;
			this.lblTitle.AutoSize = true;
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Location = new System.Drawing.Point(8, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(192, 13);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "LNGCREATINGPFHDEXCELREPORT";
			this.lblLabel2.BackColor = System.Drawing.Color.Transparent;
			this.lblLabel2.Location = new System.Drawing.Point(8, 68);
			this.lblLabel2.Name = "lblLabel2";
			this.lblLabel2.Size = new System.Drawing.Size(385, 13);
			this.lblLabel2.TabIndex = 2;
			this.lblTicketSubject.BackColor = System.Drawing.Color.Transparent;
			this.lblTicketSubject.Location = new System.Drawing.Point(8, 95);
			this.lblTicketSubject.Name = "lblTicketSubject";
			this.lblTicketSubject.Size = new System.Drawing.Size(282, 13);
			this.lblTicketSubject.TabIndex = 3;
			this.lblTicketSubject.Visible = false;
			this.btnCancel.AutoSize = true;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(296, 83);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 25);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "LNGCANCEL";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.timStartup.Interval = 200;
			this.timStartup.Tick += new System.EventHandler(this.timStartup_Tick);
			this.ClientSize = new System.Drawing.Size(405, 116);
			this.ControlBox = false;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblTicketSubject);
			this.Controls.Add(this.lblLabel2);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.ProgressBar1);
			this.DoubleBuffered = true;
			this.Name = "frmExcelReport";
			this.AutoSize = true;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmExcelReport_Paint);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmExcelReport_FormClosing);
			this.Load += new System.EventHandler(this.frmExcelReport_Load);
			this.ShowIcon = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ProgressBar ProgressBar1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblLabel2;
		private System.Windows.Forms.Label lblTicketSubject;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Enabled at the end of Load and turned off again at the start of its own Tick, so the
		/// report runs once.
		/// </summary>
		private System.Windows.Forms.Timer timStartup;

		#endregion

		#endregion


	}
}
