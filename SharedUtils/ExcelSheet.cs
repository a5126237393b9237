using System.Drawing;
using System.Globalization;
using ClosedXML.Excel;

namespace ExcelXml {
    // the worksheet that a report is written into, saved as an .xlsx workbook; rows and columns count from 1
    public class ExcelSheet {
        private XLWorkbook mWorkbook = new XLWorkbook();
        private IXLWorksheet mSheet;

        public ExcelSheet() {
            // Everything this class writes goes into this one sheet.
            mSheet = mWorkbook.Worksheets.Add("Report");
        }

        // the report's title on the first row; returns the next row
        public int setHeader(string pHeader) {
            setCellValue(1, 1, pHeader);
            setRowFontBold(1);
            setRowFontSize(1, 14);
            return 2;
        }

        // text that is a number is written as a number
        public void setCellValue(int pRow, int pColumn, object pValue) {
            decimal lNumber;
            // This is parsed with the current culture and NumberStyles.Number. In en-US "1,234.50"
            // becomes 1234.50, and a code like "0012" becomes 12 and loses its zeros.
            if (pValue is string && decimal.TryParse((string)pValue, NumberStyles.Number, CultureInfo.CurrentCulture, out lNumber)) {
                pValue = lNumber;
            }
            mSheet.Cell(pRow, pColumn).Value = XLCellValue.FromObject(pValue);
        }

        public void setCellFormat(int pRow, int pColumn, string pFormat) {
            mSheet.Cell(pRow, pColumn).Style.NumberFormat.Format = pFormat;
        }

        public string getCurrencyFormat() {
            // Two decimals with thousands separators, so 1234.5 shows as 1,234.50.
            return "#,##0.00";
        }

        public void setRowFontBold(int pRow) {
            mSheet.Row(pRow).Style.Font.Bold = true;
        }

        public void setRowFontSize(int pRow, int pSize) {
            // The size is in points.
            mSheet.Row(pRow).Style.Font.FontSize = pSize;
        }

        public void setRowFontColor(int pRow, Color pColor) {
            mSheet.Row(pRow).Style.Font.FontColor = XLColor.FromColor(pColor);
        }

        public void setCellColor(int pRow, int pColumn, Color pColor) {
            mSheet.Cell(pRow, pColumn).Style.Fill.BackgroundColor = XLColor.FromColor(pColor);
        }

        public void setCellFontColor(int pRow, int pColumn, Color pColor) {
            mSheet.Cell(pRow, pColumn).Style.Font.FontColor = XLColor.FromColor(pColor);
        }

        // an outline group of rows; an empty range has none
        public void group(int pFirstRow, int pLastRow) {
            if (pLastRow >= pFirstRow) {
                // Each Group() call raises the outline level of those rows by one, so overlapping
                // ranges nest.
                mSheet.Rows(pFirstRow, pLastRow).Group();
            }
        }

        public void collapseRows() {
            mSheet.CollapseRows();
        }

        public void save(string pFileName) {
            mWorkbook.SaveAs(pFileName);
        }
    }
}
