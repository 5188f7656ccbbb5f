// bs365 statistics workbook: a home sheet with links to one sheet per report, a data sheet filled by
// a query on the TimeCard database, and on each report sheet a pivot table with its chart.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Microsoft.Office.Interop.Excel;

namespace bs365
{
    public class cExcelReportWithNewDesign
    {
        private const string strFullDateFormat = "dd-mm-yyyy hh:mm";
        private const string strShortDateFormat = "dd-mm-yyyy";

        private readonly string strHomeName;
        private readonly string strReportLabel;
        private readonly string strDestinationPath;
        private readonly string strReportName;
        private Application objExcel;
        private Workbook objWorkbook;
        private PivotTable objPivotTable;
        private Worksheet objDataSheet;

        public cExcelReportWithNewDesign(string strHome, string strLabel, string strDestination, string strFileName, cConnectionInfo objConnection,
            cCommonFunctions.OutlookVersion objOutlookVersion, Image objLogo)
        {
            strHomeName = strHome;
            strReportLabel = strLabel;
            strDestinationPath = strDestination;
            strReportName = strFileName;
            objExcel = new Application();
            objExcel.Visible = false;
            objExcel.DisplayAlerts = false;
            objExcel.ScreenUpdating = false;
        }

        private string ReportFile
        {
            get { return Path.Combine(strDestinationPath, strReportName); }
        }

        /// <summary>
        /// Opens the saved report, or builds a new one from strTemplate (when given) or empty: the home
        /// sheet shows the label and, at arrPositions[i], the name arrNames[i] linked to arrSubAddress[i]
        /// ("'T1'!A1"), whose sheet is added.
        /// </summary>
        public bool CreateWorkBook(string[] arrPositions, string[] arrSubAddress, string[] arrNames, string strTemplate)
        {
            if (!cCommonFunctions.LogAndCheck("CreateWorkBook", "bs365.cExcelReportWithNewDesign")) return false;
            try
            {
                if (File.Exists(ReportFile))
                {
                    objWorkbook = objExcel.Workbooks.Open(ReportFile);
                    return true;
                }
                objWorkbook = string.IsNullOrEmpty(strTemplate) ? objExcel.Workbooks.Add() : objExcel.Workbooks.Add(strTemplate);
                Worksheet objHome = objWorkbook.Worksheets[1];
                objHome.Name = strHomeName;
                objHome.Range["B2"].Formula = strReportLabel;
                objHome.Range["B2"].Font.Bold = true;
                objHome.Range["B2"].Font.Size = 20;
                Worksheet objLast = objHome;
                for (int i = 0; i < arrNames.Length; i++)
                {
                    string strSheet = arrSubAddress[i].Substring(0, arrSubAddress[i].LastIndexOf('!')).Trim('\'');
                    objLast = objWorkbook.Worksheets.Add(After: objLast);
                    objLast.Name = strSheet;
                    objHome.Hyperlinks.Add(objHome.Range[arrPositions[i]], "", arrSubAddress[i], arrNames[i], arrNames[i]);
                }
                objHome.Range["F:F"].EntireColumn.AutoFit();
                objHome.Activate();
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// Fills the sheet strDataTable from strStartCell with the result of strSelect on the database
        /// (a file path or an Access connection string), as a table of that name, and formats the date columns.
        /// </summary>
        public bool createExcelReport(string strDataTable, string strStartCell, string strConnection, string strSelect, List<cExcelDate> lstDateColumns)
        {
            if (!cCommonFunctions.LogAndCheck("createExcelReport", "bs365.cExcelReportWithNewDesign", strDataTable)) return false;
            try
            {
                if (strConnection.IndexOf("Data Source", StringComparison.OrdinalIgnoreCase) < 0)
                    strConnection = cCommonFunctions.GetAccessConnectionString(strConnection);
                Worksheet objSheet = null;
                foreach (Worksheet objItem in objWorkbook.Worksheets)
                    if (objItem.Name == strDataTable) objSheet = objItem;
                if (objSheet == null)
                {
                    objSheet = objWorkbook.Worksheets.Add(After: objWorkbook.Worksheets[objWorkbook.Worksheets.Count]);
                    objSheet.Name = strDataTable;
                }
                ListObject objList = null;
                foreach (ListObject objItem in objSheet.ListObjects)
                    if (objItem.Name == strDataTable) objList = objItem;
                if (objList == null)
                {
                    objList = objSheet.ListObjects.Add(XlListObjectSourceType.xlSrcExternal, "OLEDB;" + strConnection, Type.Missing, XlYesNoGuess.xlYes, objSheet.Range[strStartCell]);
                    objList.Name = strDataTable;
                }
                objList.QueryTable.Connection = "OLEDB;" + strConnection;
                objList.QueryTable.CommandType = XlCmdType.xlCmdSql;
                objList.QueryTable.CommandText = strSelect;
                objList.QueryTable.Refresh(false);
                objDataSheet = objSheet;
                foreach (cExcelDate objDate in lstDateColumns)
                    objSheet.Range[objDate.ColumnRange].NumberFormat = objDate.FullDateFormat ? strFullDateFormat : strShortDateFormat;
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Number columns (e.g. "F:F") of the data sheet in the General format.</summary>
        public void SettoGeneralFormat(List<string> lstColumns)
        {
            try
            {
                foreach (string strColumn in lstColumns)
                    objDataSheet.Range[strColumn].NumberFormat = "General";
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Starts the pivot table of sheet strSheet over the table strDataTable, under the title strCaption; the other members work on it.</summary>
        public void getPivotTable(string strDataTable, string strCaption, string strSheet)
        {
            Worksheet objSheet = objWorkbook.Worksheets[strSheet];
            objSheet.Range["A1"].Formula = strCaption;
            objSheet.Range["A1"].Font.Bold = true;
            objSheet.Range["A1"].Font.Size = 14;
            objSheet.Hyperlinks.Add(objSheet.Range["A2"], "", "'" + strHomeName + "'!A1", strHomeName, strHomeName);
            PivotCache objCache = objWorkbook.PivotCaches().Create(XlPivotTableSourceType.xlDatabase, strDataTable);
            objPivotTable = objCache.CreatePivotTable(objSheet.Range["A4"], strSheet);
            objPivotTable.RowAxisLayout(XlLayoutRowType.xlTabularRow);
        }

        public void PivotTableRowField(string strField)
        {
            objPivotTable.PivotFields(strField).Orientation = XlPivotFieldOrientation.xlRowField;
        }

        public void PivotTableColumnField(string strField)
        {
            objPivotTable.PivotFields(strField).Orientation = XlPivotFieldOrientation.xlColumnField;
        }

        public void PivotTableDataField(string strField)
        {
            objPivotTable.AddDataField(objPivotTable.PivotFields(strField));
        }

        public void ShowDetail(string strField)
        {
            objPivotTable.PivotFields(strField).ShowDetail = true;
        }

        /// <summary>The intIndex-th data field (from 1) sums.</summary>
        public void DataFieldSumFunction(int intIndex)
        {
            objPivotTable.DataFields(intIndex).Function = XlConsolidationFunction.xlSum;
        }

        public void DataFieldSumFunctionForFirst()
        {
            DataFieldSumFunction(1);
        }

        public void DataFieldCountFunction()
        {
            objPivotTable.DataFields(1).Function = XlConsolidationFunction.xlCount;
        }

        public void DataFieldCaption(string strCaption)
        {
            objPivotTable.DataFields(1).Caption = strCaption;
        }

        /// <summary>The date field shows dates in the short format, as does its cell strCell of the pivot sheet.</summary>
        public void NumberFormate(string strField, string strCell)
        {
            objPivotTable.PivotFields(strField).NumberFormat = strShortDateFormat;
            objPivotTable.TableRange1.Worksheet.Range[strCell].NumberFormat = strShortDateFormat;
        }

        public void AutoExpandColumn(string strColumn)
        {
            objPivotTable.TableRange1.Worksheet.Range[strColumn].EntireColumn.AutoFit();
        }

        /// <summary>A clustered column chart named strChartName on sheet strSheet, plotting the current pivot table.</summary>
        public void PivotChart(string strSheet, string strChartName)
        {
            Worksheet objSheet = objWorkbook.Worksheets[strSheet];
            ChartObject objChart = objSheet.ChartObjects().Add(420, 40, 480, 300);
            objChart.Name = strChartName;
            objChart.Chart.ChartType = XlChartType.xlColumnClustered;
            objChart.Chart.SetSourceData(objPivotTable.TableRange1);
        }

        /// <summary>Saves the new report at the destination, with the home sheet in front.</summary>
        public void SavePivotTable()
        {
            try
            {
                ((Worksheet)objWorkbook.Worksheets[1]).Activate();
                objWorkbook.SaveAs(ReportFile, XlFileFormat.xlOpenXMLWorkbook);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Refreshes every pivot table of the opened report over the new data and saves it.</summary>
        public void RefreshPivotTables()
        {
            try
            {
                foreach (Worksheet objSheet in objWorkbook.Worksheets)
                    foreach (PivotTable objTable in objSheet.PivotTables())
                        objTable.RefreshTable();
                ((Worksheet)objWorkbook.Worksheets[1]).Activate();
                objWorkbook.Save();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Shows (or hides) Excel with the report.</summary>
        public void ReportVisibility(bool blnVisible)
        {
            objExcel.ScreenUpdating = blnVisible;
            objExcel.DisplayAlerts = blnVisible;
            objExcel.Visible = blnVisible;
        }
    }
}
