namespace ShMSOffice {
    public enum ReportFormatTypes {
        Standard,
        Premiere
    }

    // the product's spreadsheet report settings: the host program sets the report format
    public static class SulExcelApplication1 {
        /// <summary>
        /// Stays Standard whenever the host program never sets a format.
        /// </summary>
        public static ReportFormatTypes mReportFormatType = ReportFormatTypes.Standard;
    }
}
