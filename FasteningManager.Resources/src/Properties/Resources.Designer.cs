namespace FasteningManager.Resources.Properties {
    /// <summary>
    ///  リソースを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder によって自動的に生成されました
    // クラスのメンバを追加または削除する必要がある場合は .ResX ファイルを編集し、
    // かつ /str オプションを指定して (/str は .NET プロジェクトでは MSBuild に設定されます)、
    // StronglyTypedResourceBuilder を再実行して、その .ResX ファイルから
    // 再生成してください。
    // 編集するには、.resx ファイルを編集してから、プロジェクトを再度ビルドしてください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///  このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FasteningManager.Resources.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///  現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AnlzCmnGraphDrawing {
            get {
                return ResourceManager.GetString("AnlzCmnGraphDrawing", resourceCulture);
            }
        }
        
        public static string AnlzCmnGraphDrawingWarn {
            get {
                return ResourceManager.GetString("AnlzCmnGraphDrawingWarn", resourceCulture);
            }
        }
        
        public static string AnlzCmnRefreshNg {
            get {
                return ResourceManager.GetString("AnlzCmnRefreshNg", resourceCulture);
            }
        }
        
        public static string AnlzCmnRefreshNoData {
            get {
                return ResourceManager.GetString("AnlzCmnRefreshNoData", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbAllRecv {
            get {
                return ResourceManager.GetString("AnlzCmpCmbAllRecv", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbDay {
            get {
                return ResourceManager.GetString("AnlzCmpCmbDay", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbHour {
            get {
                return ResourceManager.GetString("AnlzCmpCmbHour", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbMonth {
            get {
                return ResourceManager.GetString("AnlzCmpCmbMonth", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv1 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv1", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv10 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv10", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv2 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv2", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv3 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv3", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv4 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv4", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv5 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv5", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv6 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv6", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv7 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv7", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv8 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv8", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbRecv9 {
            get {
                return ResourceManager.GetString("AnlzCmpCmbRecv9", resourceCulture);
            }
        }
        
        public static string AnlzCmpCmbWeek {
            get {
                return ResourceManager.GetString("AnlzCmpCmbWeek", resourceCulture);
            }
        }
        
        public static string AnlzCmpGraphRecv {
            get {
                return ResourceManager.GetString("AnlzCmpGraphRecv", resourceCulture);
            }
        }
        
        public static string AnlzCmpGraphTool {
            get {
                return ResourceManager.GetString("AnlzCmpGraphTool", resourceCulture);
            }
        }
        
        public static string AnlzCmpLblSpan {
            get {
                return ResourceManager.GetString("AnlzCmpLblSpan", resourceCulture);
            }
        }
        
        public static string AnlzCmpLblTarget {
            get {
                return ResourceManager.GetString("AnlzCmpLblTarget", resourceCulture);
            }
        }
        
        public static string AnlzCmpTabNok {
            get {
                return ResourceManager.GetString("AnlzCmpTabNok", resourceCulture);
            }
        }
        
        public static string AnlzCmpTabReverse {
            get {
                return ResourceManager.GetString("AnlzCmpTabReverse", resourceCulture);
            }
        }
        
        public static string AnlzMenuTabCompare {
            get {
                return ResourceManager.GetString("AnlzMenuTabCompare", resourceCulture);
            }
        }
        
        public static string AnlzMenuTabCycleTime {
            get {
                return ResourceManager.GetString("AnlzMenuTabCycleTime", resourceCulture);
            }
        }
        
        public static string AnlzMenuTabTimeline {
            get {
                return ResourceManager.GetString("AnlzMenuTabTimeline", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbDay {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbDay", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbHour {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbHour", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbMonth {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbMonth", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv1 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv1", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv10 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv10", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv2 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv2", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv3 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv3", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv4 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv4", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv5 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv5", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv6 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv6", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv7 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv7", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv8 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv8", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbRecv9 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbRecv9", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool1 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool1", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool2 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool2", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool3 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool3", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool4 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool4", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool5 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool5", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool6 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool6", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool7 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool7", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbTool8 {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbTool8", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbWeek {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbWeek", resourceCulture);
            }
        }
        
        public static string AnlzTimelineCmbYear {
            get {
                return ResourceManager.GetString("AnlzTimelineCmbYear", resourceCulture);
            }
        }
        
        public static string AnlzTimelineLblRecv {
            get {
                return ResourceManager.GetString("AnlzTimelineLblRecv", resourceCulture);
            }
        }
        
        public static string AnlzTimelineLblSpan {
            get {
                return ResourceManager.GetString("AnlzTimelineLblSpan", resourceCulture);
            }
        }
        
        public static string AnlzTimelineLblTool {
            get {
                return ResourceManager.GetString("AnlzTimelineLblTool", resourceCulture);
            }
        }
        
        public static string AnlzTimelineNotSupportModelType {
            get {
                return ResourceManager.GetString("AnlzTimelineNotSupportModelType", resourceCulture);
            }
        }
        
        public static string AnlzTimelineRefreshNotCovered {
            get {
                return ResourceManager.GetString("AnlzTimelineRefreshNotCovered", resourceCulture);
            }
        }
        
        public static string AnlzTimelineTabOkRatio {
            get {
                return ResourceManager.GetString("AnlzTimelineTabOkRatio", resourceCulture);
            }
        }
        
        public static string AnlzTimelineTabRound {
            get {
                return ResourceManager.GetString("AnlzTimelineTabRound", resourceCulture);
            }
        }
        
        public static string AnlzTimelineTabTorque {
            get {
                return ResourceManager.GetString("AnlzTimelineTabTorque", resourceCulture);
            }
        }
        
        public static string AnlzTimelineTabWorkTime {
            get {
                return ResourceManager.GetString("AnlzTimelineTabWorkTime", resourceCulture);
            }
        }
        
        public static string AnlzViewButtonCancel {
            get {
                return ResourceManager.GetString("AnlzViewButtonCancel", resourceCulture);
            }
        }
        
        public static string AnlzViewCmnGraphDrawing {
            get {
                return ResourceManager.GetString("AnlzViewCmnGraphDrawing", resourceCulture);
            }
        }
        
        public static string CalibListColCumulativeHits {
            get {
                return ResourceManager.GetString("CalibListColCumulativeHits", resourceCulture);
            }
        }
        
        public static string CalibListColCumulativeHitsNum {
            get {
                return ResourceManager.GetString("CalibListColCumulativeHitsNum", resourceCulture);
            }
        }
        
        public static string CalibListColCumulativeNum {
            get {
                return ResourceManager.GetString("CalibListColCumulativeNum", resourceCulture);
            }
        }
        
        public static string CalibListColCumulativeTime {
            get {
                return ResourceManager.GetString("CalibListColCumulativeTime", resourceCulture);
            }
        }
        
        public static string CalibListColLatestCalib {
            get {
                return ResourceManager.GetString("CalibListColLatestCalib", resourceCulture);
            }
        }
        
        public static string CalibListColLatestRepair {
            get {
                return ResourceManager.GetString("CalibListColLatestRepair", resourceCulture);
            }
        }
        
        public static string CalibListColMemo {
            get {
                return ResourceManager.GetString("CalibListColMemo", resourceCulture);
            }
        }
        
        public static string CalibListColNextCalib {
            get {
                return ResourceManager.GetString("CalibListColNextCalib", resourceCulture);
            }
        }
        
        public static string CalibListColUseStartDate {
            get {
                return ResourceManager.GetString("CalibListColUseStartDate", resourceCulture);
            }
        }
        
        public static string CalibListCsvColCumulativeHits {
            get {
                return ResourceManager.GetString("CalibListCsvColCumulativeHits", resourceCulture);
            }
        }
        
        public static string CalibListCsvColCumulativeHitsNum {
            get {
                return ResourceManager.GetString("CalibListCsvColCumulativeHitsNum", resourceCulture);
            }
        }
        
        public static string CalibListCsvColCumulativeNum {
            get {
                return ResourceManager.GetString("CalibListCsvColCumulativeNum", resourceCulture);
            }
        }
        
        public static string CalibListCsvColCumulativeTime {
            get {
                return ResourceManager.GetString("CalibListCsvColCumulativeTime", resourceCulture);
            }
        }
        
        public static string CalibListCsvColLatestCalib {
            get {
                return ResourceManager.GetString("CalibListCsvColLatestCalib", resourceCulture);
            }
        }
        
        public static string CalibListCsvColLatestRepair {
            get {
                return ResourceManager.GetString("CalibListCsvColLatestRepair", resourceCulture);
            }
        }
        
        public static string CalibListCsvColMemo {
            get {
                return ResourceManager.GetString("CalibListCsvColMemo", resourceCulture);
            }
        }
        
        public static string CalibListCsvColNextCalib {
            get {
                return ResourceManager.GetString("CalibListCsvColNextCalib", resourceCulture);
            }
        }
        
        public static string CalibListCsvColUseStartDate {
            get {
                return ResourceManager.GetString("CalibListCsvColUseStartDate", resourceCulture);
            }
        }
        
        public static string CalibListRefreshNg {
            get {
                return ResourceManager.GetString("CalibListRefreshNg", resourceCulture);
            }
        }
        
        public static string CalibrationBtnCsv {
            get {
                return ResourceManager.GetString("CalibrationBtnCsv", resourceCulture);
            }
        }
        
        public static string CalibrationBtnRefresh {
            get {
                return ResourceManager.GetString("CalibrationBtnRefresh", resourceCulture);
            }
        }
        
        public static string CalibrationLblCount {
            get {
                return ResourceManager.GetString("CalibrationLblCount", resourceCulture);
            }
        }
        
        public static string CalibrationMenuBtnToolMng {
            get {
                return ResourceManager.GetString("CalibrationMenuBtnToolMng", resourceCulture);
            }
        }
        
        public static string CmnColComIdentifier {
            get {
                return ResourceManager.GetString("CmnColComIdentifier", resourceCulture);
            }
        }
        
        public static string CmnColDate {
            get {
                return ResourceManager.GetString("CmnColDate", resourceCulture);
            }
        }
        
        public static string CmnColRecvIdentifier {
            get {
                return ResourceManager.GetString("CmnColRecvIdentifier", resourceCulture);
            }
        }
        
        public static string CmnColRecvModel {
            get {
                return ResourceManager.GetString("CmnColRecvModel", resourceCulture);
            }
        }
        
        public static string CmnColRecvName {
            get {
                return ResourceManager.GetString("CmnColRecvName", resourceCulture);
            }
        }
        
        public static string CmnColRecvNo {
            get {
                return ResourceManager.GetString("CmnColRecvNo", resourceCulture);
            }
        }
        
        public static string CmnColTime {
            get {
                return ResourceManager.GetString("CmnColTime", resourceCulture);
            }
        }
        
        public static string CmnColToolIdentifier {
            get {
                return ResourceManager.GetString("CmnColToolIdentifier", resourceCulture);
            }
        }
        
        public static string CmnColToolModel {
            get {
                return ResourceManager.GetString("CmnColToolModel", resourceCulture);
            }
        }
        
        public static string CmnColToolNo {
            get {
                return ResourceManager.GetString("CmnColToolNo", resourceCulture);
            }
        }
        
        public static string CmnCsvColComIdentifier {
            get {
                return ResourceManager.GetString("CmnCsvColComIdentifier", resourceCulture);
            }
        }
        
        public static string CmnCsvColDate {
            get {
                return ResourceManager.GetString("CmnCsvColDate", resourceCulture);
            }
        }
        
        public static string CmnCsvColRecvIdentifier {
            get {
                return ResourceManager.GetString("CmnCsvColRecvIdentifier", resourceCulture);
            }
        }
        
        public static string CmnCsvColRecvModel {
            get {
                return ResourceManager.GetString("CmnCsvColRecvModel", resourceCulture);
            }
        }
        
        public static string CmnCsvColRecvName {
            get {
                return ResourceManager.GetString("CmnCsvColRecvName", resourceCulture);
            }
        }
        
        public static string CmnCsvColTime {
            get {
                return ResourceManager.GetString("CmnCsvColTime", resourceCulture);
            }
        }
        
        public static string CmnCsvColToolIdentifier {
            get {
                return ResourceManager.GetString("CmnCsvColToolIdentifier", resourceCulture);
            }
        }
        
        public static string CmnCsvColToolModel {
            get {
                return ResourceManager.GetString("CmnCsvColToolModel", resourceCulture);
            }
        }
        
        public static string CmnCsvColToolNo {
            get {
                return ResourceManager.GetString("CmnCsvColToolNo", resourceCulture);
            }
        }
        
        public static string CmnDiskFullMsg {
            get {
                return ResourceManager.GetString("CmnDiskFullMsg", resourceCulture);
            }
        }
        
        public static string CmnErrorDlgMsgMultipleStart {
            get {
                return ResourceManager.GetString("CmnErrorDlgMsgMultipleStart", resourceCulture);
            }
        }
        
        public static string CmnErrorDlgMsgSustainableError {
            get {
                return ResourceManager.GetString("CmnErrorDlgMsgSustainableError", resourceCulture);
            }
        }
        
        public static string CmnErrorDlgMsgUnexpectedError {
            get {
                return ResourceManager.GetString("CmnErrorDlgMsgUnexpectedError", resourceCulture);
            }
        }
        
        public static string CmnErrorDlgTitle {
            get {
                return ResourceManager.GetString("CmnErrorDlgTitle", resourceCulture);
            }
        }
        
        public static string CmnExceptionUnexpectedError {
            get {
                return ResourceManager.GetString("CmnExceptionUnexpectedError", resourceCulture);
            }
        }
        
        public static string CmnGraphTooltipHelp {
            get {
                return ResourceManager.GetString("CmnGraphTooltipHelp", resourceCulture);
            }
        }
        
        public static string CmnPagingGridUpdate {
            get {
                return ResourceManager.GetString("CmnPagingGridUpdate", resourceCulture);
            }
        }
        
        public static string CmnQuestionDlgBtnCancel {
            get {
                return ResourceManager.GetString("CmnQuestionDlgBtnCancel", resourceCulture);
            }
        }
        
        public static string CmnQuestionDlgBtnNo {
            get {
                return ResourceManager.GetString("CmnQuestionDlgBtnNo", resourceCulture);
            }
        }
        
        public static string CmnQuestionDlgBtnOk {
            get {
                return ResourceManager.GetString("CmnQuestionDlgBtnOk", resourceCulture);
            }
        }
        
        public static string CmnWaitDlgMsgWaiting {
            get {
                return ResourceManager.GetString("CmnWaitDlgMsgWaiting", resourceCulture);
            }
        }
        
        public static string CollectionCancel {
            get {
                return ResourceManager.GetString("CollectionCancel", resourceCulture);
            }
        }
        
        public static string CollectionComplete {
            get {
                return ResourceManager.GetString("CollectionComplete", resourceCulture);
            }
        }
        
        public static string CollectionLblMain {
            get {
                return ResourceManager.GetString("CollectionLblMain", resourceCulture);
            }
        }
        
        public static string CollectionLblTitle {
            get {
                return ResourceManager.GetString("CollectionLblTitle", resourceCulture);
            }
        }
        
        public static string CollectionNg {
            get {
                return ResourceManager.GetString("CollectionNg", resourceCulture);
            }
        }
        
        public static string CollectionProgressControllers {
            get {
                return ResourceManager.GetString("CollectionProgressControllers", resourceCulture);
            }
        }
        
        public static string CollectionProgressTools {
            get {
                return ResourceManager.GetString("CollectionProgressTools", resourceCulture);
            }
        }
        
        public static string CollectionQuestion {
            get {
                return ResourceManager.GetString("CollectionQuestion", resourceCulture);
            }
        }
        
        public static string CollectionWarn {
            get {
                return ResourceManager.GetString("CollectionWarn", resourceCulture);
            }
        }
        
        public static string CsvExecComplete {
            get {
                return ResourceManager.GetString("CsvExecComplete", resourceCulture);
            }
        }
        
        public static string CsvExecNg {
            get {
                return ResourceManager.GetString("CsvExecNg", resourceCulture);
            }
        }
        
        public static string CsvExecQuestion {
            get {
                return ResourceManager.GetString("CsvExecQuestion", resourceCulture);
            }
        }
        
        public static string CsvFileDlgTitle {
            get {
                return ResourceManager.GetString("CsvFileDlgTitle", resourceCulture);
            }
        }
        
        public static string CsvFmtCommaAndSemiColon {
            get {
                return ResourceManager.GetString("CsvFmtCommaAndSemiColon", resourceCulture);
            }
        }
        
        public static string CsvFmtPerioudAndComma {
            get {
                return ResourceManager.GetString("CsvFmtPerioudAndComma", resourceCulture);
            }
        }
        
        public static string CsvFmtTitle {
            get {
                return ResourceManager.GetString("CsvFmtTitle", resourceCulture);
            }
        }
        
        public static string DeleteComplete {
            get {
                return ResourceManager.GetString("DeleteComplete", resourceCulture);
            }
        }
        
        public static string DeleteNg {
            get {
                return ResourceManager.GetString("DeleteNg", resourceCulture);
            }
        }
        
        public static string DeleteQuestion {
            get {
                return ResourceManager.GetString("DeleteQuestion", resourceCulture);
            }
        }
        
        public static string DispSettingBtnApply {
            get {
                return ResourceManager.GetString("DispSettingBtnApply", resourceCulture);
            }
        }
        
        public static string DispSettingBtnCancel {
            get {
                return ResourceManager.GetString("DispSettingBtnCancel", resourceCulture);
            }
        }
        
        public static string DispSettingLblTitle {
            get {
                return ResourceManager.GetString("DispSettingLblTitle", resourceCulture);
            }
        }
        
        public static string ErrorLogBtnCsvOutput {
            get {
                return ResourceManager.GetString("ErrorLogBtnCsvOutput", resourceCulture);
            }
        }
        
        public static string ErrorLogBtnDataDelete {
            get {
                return ResourceManager.GetString("ErrorLogBtnDataDelete", resourceCulture);
            }
        }
        
        public static string ErrorLogBtnDataGet {
            get {
                return ResourceManager.GetString("ErrorLogBtnDataGet", resourceCulture);
            }
        }
        
        public static string ErrorLogBtnFilter {
            get {
                return ResourceManager.GetString("ErrorLogBtnFilter", resourceCulture);
            }
        }
        
        public static string ErrorLogColContent {
            get {
                return ResourceManager.GetString("ErrorLogColContent", resourceCulture);
            }
        }
        
        public static string ErrorLogColErrorCode {
            get {
                return ResourceManager.GetString("ErrorLogColErrorCode", resourceCulture);
            }
        }
        
        public static string ErrorLogColObject {
            get {
                return ResourceManager.GetString("ErrorLogColObject", resourceCulture);
            }
        }
        
        public static string ErrorLogCsvColContent {
            get {
                return ResourceManager.GetString("ErrorLogCsvColContent", resourceCulture);
            }
        }
        
        public static string ErrorLogCsvColErrorCode {
            get {
                return ResourceManager.GetString("ErrorLogCsvColErrorCode", resourceCulture);
            }
        }
        
        public static string ErrorLogCsvColObject {
            get {
                return ResourceManager.GetString("ErrorLogCsvColObject", resourceCulture);
            }
        }
        
        public static string ErrorLogCsvValRecv {
            get {
                return ResourceManager.GetString("ErrorLogCsvValRecv", resourceCulture);
            }
        }
        
        public static string ErrorLogCsvValTool {
            get {
                return ResourceManager.GetString("ErrorLogCsvValTool", resourceCulture);
            }
        }
        
        public static string ErrorLogLblCount {
            get {
                return ResourceManager.GetString("ErrorLogLblCount", resourceCulture);
            }
        }
        
        public static string ErrorLogRefreshNg {
            get {
                return ResourceManager.GetString("ErrorLogRefreshNg", resourceCulture);
            }
        }
        
        public static string FilterBtnCancel {
            get {
                return ResourceManager.GetString("FilterBtnCancel", resourceCulture);
            }
        }
        
        public static string FilterBtnChange {
            get {
                return ResourceManager.GetString("FilterBtnChange", resourceCulture);
            }
        }
        
        public static string FilterLblMain {
            get {
                return ResourceManager.GetString("FilterLblMain", resourceCulture);
            }
        }
        
        public static string FilterLblPeriod {
            get {
                return ResourceManager.GetString("FilterLblPeriod", resourceCulture);
            }
        }
        
        public static string FilterLblTitle {
            get {
                return ResourceManager.GetString("FilterLblTitle", resourceCulture);
            }
        }
        
        public static string FilterValidConfirmNg {
            get {
                return ResourceManager.GetString("FilterValidConfirmNg", resourceCulture);
            }
        }
        
        public static string LicenceBtnAuth {
            get {
                return ResourceManager.GetString("LicenceBtnAuth", resourceCulture);
            }
        }
        
        public static string LicenceDlgNg {
            get {
                return ResourceManager.GetString("LicenceDlgNg", resourceCulture);
            }
        }
        
        public static string LicenceDlgReboot {
            get {
                return ResourceManager.GetString("LicenceDlgReboot", resourceCulture);
            }
        }
        
        public static string LicenceLblMain {
            get {
                return ResourceManager.GetString("LicenceLblMain", resourceCulture);
            }
        }
        
        public static string MainMenuBtnAnalyze {
            get {
                return ResourceManager.GetString("MainMenuBtnAnalyze", resourceCulture);
            }
        }
        
        public static string MainMenuBtnCalibration {
            get {
                return ResourceManager.GetString("MainMenuBtnCalibration", resourceCulture);
            }
        }
        
        public static string MainMenuBtnDevSetting {
            get {
                return ResourceManager.GetString("MainMenuBtnDevSetting", resourceCulture);
            }
        }
        
        public static string MainMenuBtnWorkHistory {
            get {
                return ResourceManager.GetString("MainMenuBtnWorkHistory", resourceCulture);
            }
        }
        
        public static string MaintDlgLblMain {
            get {
                return ResourceManager.GetString("MaintDlgLblMain", resourceCulture);
            }
        }
        
        public static string MaintDlgLblTitle {
            get {
                return ResourceManager.GetString("MaintDlgLblTitle", resourceCulture);
            }
        }
        
        public static string MaintDlgMaintenanceComplete {
            get {
                return ResourceManager.GetString("MaintDlgMaintenanceComplete", resourceCulture);
            }
        }
        
        public static string MaintDlgMaintenanceNg {
            get {
                return ResourceManager.GetString("MaintDlgMaintenanceNg", resourceCulture);
            }
        }
        
        public static string MaintDlgStrageSpaceNg {
            get {
                return ResourceManager.GetString("MaintDlgStrageSpaceNg", resourceCulture);
            }
        }
        
        public static string MaintFileSizeWarning1 {
            get {
                return ResourceManager.GetString("MaintFileSizeWarning1", resourceCulture);
            }
        }
        
        public static string MaintFileSizeWarning2 {
            get {
                return ResourceManager.GetString("MaintFileSizeWarning2", resourceCulture);
            }
        }
        
        public static string MaintPassedSchedule {
            get {
                return ResourceManager.GetString("MaintPassedSchedule", resourceCulture);
            }
        }
        
        public static string MaintSettingBtnCancel {
            get {
                return ResourceManager.GetString("MaintSettingBtnCancel", resourceCulture);
            }
        }
        
        public static string MaintSettingBtnChange {
            get {
                return ResourceManager.GetString("MaintSettingBtnChange", resourceCulture);
            }
        }
        
        public static string MaintSettingBtnManualStart {
            get {
                return ResourceManager.GetString("MaintSettingBtnManualStart", resourceCulture);
            }
        }
        
        public static string MaintSettingBtnManualStartConfirm {
            get {
                return ResourceManager.GetString("MaintSettingBtnManualStartConfirm", resourceCulture);
            }
        }
        
        public static string MaintSettingBtnOK {
            get {
                return ResourceManager.GetString("MaintSettingBtnOK", resourceCulture);
            }
        }
        
        public static string MaintSettingCsvSaveFolder {
            get {
                return ResourceManager.GetString("MaintSettingCsvSaveFolder", resourceCulture);
            }
        }
        
        public static string MaintSettingCsvSaveFolderDlgTitle {
            get {
                return ResourceManager.GetString("MaintSettingCsvSaveFolderDlgTitle", resourceCulture);
            }
        }
        
        public static string MaintSettingDlgComplete {
            get {
                return ResourceManager.GetString("MaintSettingDlgComplete", resourceCulture);
            }
        }
        
        public static string MaintSettingDlgNg {
            get {
                return ResourceManager.GetString("MaintSettingDlgNg", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekFri {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekFri", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekMon {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekMon", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekSat {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekSat", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekSun {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekSun", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekThu {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekThu", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekTue {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekTue", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqDayOfWeekWed {
            get {
                return ResourceManager.GetString("MaintSettingFreqDayOfWeekWed", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock0 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock0", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock1 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock1", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock10 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock10", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock11 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock11", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock12 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock12", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock13 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock13", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock14 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock14", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock15 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock15", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock16 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock16", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock17 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock17", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock18 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock18", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock19 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock19", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock2 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock2", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock20 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock20", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock21 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock21", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock22 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock22", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock23 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock23", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock3 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock3", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock4 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock4", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock5 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock5", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock6 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock6", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock7 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock7", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock8 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock8", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqOclock9 {
            get {
                return ResourceManager.GetString("MaintSettingFreqOclock9", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqWeekOfMonth1 {
            get {
                return ResourceManager.GetString("MaintSettingFreqWeekOfMonth1", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqWeekOfMonth2 {
            get {
                return ResourceManager.GetString("MaintSettingFreqWeekOfMonth2", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqWeekOfMonth3 {
            get {
                return ResourceManager.GetString("MaintSettingFreqWeekOfMonth3", resourceCulture);
            }
        }
        
        public static string MaintSettingFreqWeekOfMonth4 {
            get {
                return ResourceManager.GetString("MaintSettingFreqWeekOfMonth4", resourceCulture);
            }
        }
        
        public static string MaintSettingLblAuto {
            get {
                return ResourceManager.GetString("MaintSettingLblAuto", resourceCulture);
            }
        }
        
        public static string MaintSettingLblManual {
            get {
                return ResourceManager.GetString("MaintSettingLblManual", resourceCulture);
            }
        }
        
        public static string MaintSettingLblTitle {
            get {
                return ResourceManager.GetString("MaintSettingLblTitle", resourceCulture);
            }
        }
        
        public static string MaintSettingRadioFreqMonthly {
            get {
                return ResourceManager.GetString("MaintSettingRadioFreqMonthly", resourceCulture);
            }
        }
        
        public static string MaintSettingRadioFreqWeekly {
            get {
                return ResourceManager.GetString("MaintSettingRadioFreqWeekly", resourceCulture);
            }
        }
        
        public static string OptMenuAccountSetting {
            get {
                return ResourceManager.GetString("OptMenuAccountSetting", resourceCulture);
            }
        }
        
        public static string OptMenuMaintenance {
            get {
                return ResourceManager.GetString("OptMenuMaintenance", resourceCulture);
            }
        }
        
        public static string OptMenuManualSetting {
            get {
                return ResourceManager.GetString("OptMenuManualSetting", resourceCulture);
            }
        }
        
        public static string OptMenuReceiverSetting {
            get {
                return ResourceManager.GetString("OptMenuReceiverSetting", resourceCulture);
            }
        }
        
        public static string OptMenuSystemSetting {
            get {
                return ResourceManager.GetString("OptMenuSystemSetting", resourceCulture);
            }
        }
        
        public static string OptMenuVersionSetting {
            get {
                return ResourceManager.GetString("OptMenuVersionSetting", resourceCulture);
            }
        }
        
        public static string PassAuthBtnLogin {
            get {
                return ResourceManager.GetString("PassAuthBtnLogin", resourceCulture);
            }
        }
        
        public static string PassAuthDlgNg {
            get {
                return ResourceManager.GetString("PassAuthDlgNg", resourceCulture);
            }
        }
        
        public static string PassAuthLblMain {
            get {
                return ResourceManager.GetString("PassAuthLblMain", resourceCulture);
            }
        }
        
        public static string PassAuthLblPassword {
            get {
                return ResourceManager.GetString("PassAuthLblPassword", resourceCulture);
            }
        }
        
        public static string PassAuthLinkPassChg {
            get {
                return ResourceManager.GetString("PassAuthLinkPassChg", resourceCulture);
            }
        }
        
        public static string PassAuthValidFmtNg {
            get {
                return ResourceManager.GetString("PassAuthValidFmtNg", resourceCulture);
            }
        }
        
        public static string PassChgBtnCancel {
            get {
                return ResourceManager.GetString("PassChgBtnCancel", resourceCulture);
            }
        }
        
        public static string PassChgBtnChange {
            get {
                return ResourceManager.GetString("PassChgBtnChange", resourceCulture);
            }
        }
        
        public static string PassChgDlgAuthNg {
            get {
                return ResourceManager.GetString("PassChgDlgAuthNg", resourceCulture);
            }
        }
        
        public static string PassChgDlgComplete {
            get {
                return ResourceManager.GetString("PassChgDlgComplete", resourceCulture);
            }
        }
        
        public static string PassChgDlgNg {
            get {
                return ResourceManager.GetString("PassChgDlgNg", resourceCulture);
            }
        }
        
        public static string PassChgDlgQuestion {
            get {
                return ResourceManager.GetString("PassChgDlgQuestion", resourceCulture);
            }
        }
        
        public static string PassChgLblConfirm {
            get {
                return ResourceManager.GetString("PassChgLblConfirm", resourceCulture);
            }
        }
        
        public static string PassChgLblMain {
            get {
                return ResourceManager.GetString("PassChgLblMain", resourceCulture);
            }
        }
        
        public static string PassChgLblNew {
            get {
                return ResourceManager.GetString("PassChgLblNew", resourceCulture);
            }
        }
        
        public static string PassChgLblOld {
            get {
                return ResourceManager.GetString("PassChgLblOld", resourceCulture);
            }
        }
        
        public static string PassChgLblTitle {
            get {
                return ResourceManager.GetString("PassChgLblTitle", resourceCulture);
            }
        }
        
        public static string PassChgValidConfirmNg {
            get {
                return ResourceManager.GetString("PassChgValidConfirmNg", resourceCulture);
            }
        }
        
        public static string PassChgValidFmtNg {
            get {
                return ResourceManager.GetString("PassChgValidFmtNg", resourceCulture);
            }
        }
        
        public static string RcvMngAddAlreadyRegsiter {
            get {
                return ResourceManager.GetString("RcvMngAddAlreadyRegsiter", resourceCulture);
            }
        }
        
        public static string RcvMngAddNoMore {
            get {
                return ResourceManager.GetString("RcvMngAddNoMore", resourceCulture);
            }
        }
        
        public static string RcvMngBtnLiveAdd {
            get {
                return ResourceManager.GetString("RcvMngBtnLiveAdd", resourceCulture);
            }
        }
        
        public static string RcvMngBtnLiveSearch {
            get {
                return ResourceManager.GetString("RcvMngBtnLiveSearch", resourceCulture);
            }
        }
        
        public static string RcvMngBtnMngDelete {
            get {
                return ResourceManager.GetString("RcvMngBtnMngDelete", resourceCulture);
            }
        }
        
        public static string RcvMngBtnMngRegister {
            get {
                return ResourceManager.GetString("RcvMngBtnMngRegister", resourceCulture);
            }
        }
        
        public static string RcvMngColLiveIp {
            get {
                return ResourceManager.GetString("RcvMngColLiveIp", resourceCulture);
            }
        }
        
        public static string RcvMngColLiveName {
            get {
                return ResourceManager.GetString("RcvMngColLiveName", resourceCulture);
            }
        }
        
        public static string RcvMngColLiveProduct {
            get {
                return ResourceManager.GetString("RcvMngColLiveProduct", resourceCulture);
            }
        }
        
        public static string RcvMngColLiveSerial {
            get {
                return ResourceManager.GetString("RcvMngColLiveSerial", resourceCulture);
            }
        }
        
        public static string RcvMngColMngIp {
            get {
                return ResourceManager.GetString("RcvMngColMngIp", resourceCulture);
            }
        }
        
        public static string RcvMngColMngName {
            get {
                return ResourceManager.GetString("RcvMngColMngName", resourceCulture);
            }
        }
        
        public static string RcvMngColMngNo {
            get {
                return ResourceManager.GetString("RcvMngColMngNo", resourceCulture);
            }
        }
        
        public static string RcvMngColMngProduct {
            get {
                return ResourceManager.GetString("RcvMngColMngProduct", resourceCulture);
            }
        }
        
        public static string RcvMngColMngReceiver {
            get {
                return ResourceManager.GetString("RcvMngColMngReceiver", resourceCulture);
            }
        }
        
        public static string RcvMngColMngSerial {
            get {
                return ResourceManager.GetString("RcvMngColMngSerial", resourceCulture);
            }
        }
        
        public static string RcvMngDeleteComplete {
            get {
                return ResourceManager.GetString("RcvMngDeleteComplete", resourceCulture);
            }
        }
        
        public static string RcvMngDeleteFailed {
            get {
                return ResourceManager.GetString("RcvMngDeleteFailed", resourceCulture);
            }
        }
        
        public static string RcvMngDeleteQuestion {
            get {
                return ResourceManager.GetString("RcvMngDeleteQuestion", resourceCulture);
            }
        }
        
        public static string RcvMngLblLiveSearchCompleted {
            get {
                return ResourceManager.GetString("RcvMngLblLiveSearchCompleted", resourceCulture);
            }
        }
        
        public static string RcvMngLblLiveSearching {
            get {
                return ResourceManager.GetString("RcvMngLblLiveSearching", resourceCulture);
            }
        }
        
        public static string RcvMngLblLiveTitle {
            get {
                return ResourceManager.GetString("RcvMngLblLiveTitle", resourceCulture);
            }
        }
        
        public static string RcvMngLblMngTitle {
            get {
                return ResourceManager.GetString("RcvMngLblMngTitle", resourceCulture);
            }
        }
        
        public static string RcvMngLiveComplete {
            get {
                return ResourceManager.GetString("RcvMngLiveComplete", resourceCulture);
            }
        }
        
        public static string RcvMngLiveFailed {
            get {
                return ResourceManager.GetString("RcvMngLiveFailed", resourceCulture);
            }
        }
        
        public static string RcvRegBtnConnect {
            get {
                return ResourceManager.GetString("RcvRegBtnConnect", resourceCulture);
            }
        }
        
        public static string RcvRegConnectComplete {
            get {
                return ResourceManager.GetString("RcvRegConnectComplete", resourceCulture);
            }
        }
        
        public static string RcvRegConnectFailed {
            get {
                return ResourceManager.GetString("RcvRegConnectFailed", resourceCulture);
            }
        }
        
        public static string RcvRegConnectQuestion {
            get {
                return ResourceManager.GetString("RcvRegConnectQuestion", resourceCulture);
            }
        }
        
        public static string RcvRegIpExist {
            get {
                return ResourceManager.GetString("RcvRegIpExist", resourceCulture);
            }
        }
        
        public static string RcvRegIpValidFmtNg {
            get {
                return ResourceManager.GetString("RcvRegIpValidFmtNg", resourceCulture);
            }
        }
        
        public static string RcvRegLblIpAddr {
            get {
                return ResourceManager.GetString("RcvRegLblIpAddr", resourceCulture);
            }
        }
        
        public static string RcvRegLblPassword {
            get {
                return ResourceManager.GetString("RcvRegLblPassword", resourceCulture);
            }
        }
        
        public static string RcvRegLblUser {
            get {
                return ResourceManager.GetString("RcvRegLblUser", resourceCulture);
            }
        }
        
        public static string RcvRegpwValidFmtNg {
            get {
                return ResourceManager.GetString("RcvRegpwValidFmtNg", resourceCulture);
            }
        }
        
        public static string RcvRegUserValidFmtNg {
            get {
                return ResourceManager.GetString("RcvRegUserValidFmtNg", resourceCulture);
            }
        }
        
        public static string SysSettingBtnCancel {
            get {
                return ResourceManager.GetString("SysSettingBtnCancel", resourceCulture);
            }
        }
        
        public static string SysSettingBtnOK {
            get {
                return ResourceManager.GetString("SysSettingBtnOK", resourceCulture);
            }
        }
        
        public static string SysSettingDlgComplete {
            get {
                return ResourceManager.GetString("SysSettingDlgComplete", resourceCulture);
            }
        }
        
        public static string SysSettingDlgNg {
            get {
                return ResourceManager.GetString("SysSettingDlgNg", resourceCulture);
            }
        }
        
        public static string SysSettingDlgQuestion {
            get {
                return ResourceManager.GetString("SysSettingDlgQuestion", resourceCulture);
            }
        }
        
        public static string SysSettingLblLang {
            get {
                return ResourceManager.GetString("SysSettingLblLang", resourceCulture);
            }
        }
        
        public static string SysSettingLblTitle {
            get {
                return ResourceManager.GetString("SysSettingLblTitle", resourceCulture);
            }
        }
        
        public static string SysSettingLblTorque {
            get {
                return ResourceManager.GetString("SysSettingLblTorque", resourceCulture);
            }
        }
        
        public static string SysSettingLblWave {
            get {
                return ResourceManager.GetString("SysSettingLblWave", resourceCulture);
            }
        }
        
        public static string SysSettingRadioLangEn {
            get {
                return ResourceManager.GetString("SysSettingRadioLangEn", resourceCulture);
            }
        }
        
        public static string SysSettingRadioLangJa {
            get {
                return ResourceManager.GetString("SysSettingRadioLangJa", resourceCulture);
            }
        }
        
        public static string SysSettingRadioTorqueFtLbs {
            get {
                return ResourceManager.GetString("SysSettingRadioTorqueFtLbs", resourceCulture);
            }
        }
        
        public static string SysSettingRadioTorqueInLbs {
            get {
                return ResourceManager.GetString("SysSettingRadioTorqueInLbs", resourceCulture);
            }
        }
        
        public static string SysSettingRadioTorqueKgfCm {
            get {
                return ResourceManager.GetString("SysSettingRadioTorqueKgfCm", resourceCulture);
            }
        }
        
        public static string SysSettingRadioTorqueKgfM {
            get {
                return ResourceManager.GetString("SysSettingRadioTorqueKgfM", resourceCulture);
            }
        }
        
        public static string SysSettingRadioTorqueNm {
            get {
                return ResourceManager.GetString("SysSettingRadioTorqueNm", resourceCulture);
            }
        }
        
        public static string SysSettingRadioWaveNo {
            get {
                return ResourceManager.GetString("SysSettingRadioWaveNo", resourceCulture);
            }
        }
        
        public static string SysSettingRadioWaveNokOnly {
            get {
                return ResourceManager.GetString("SysSettingRadioWaveNokOnly", resourceCulture);
            }
        }
        
        public static string SysSettingRadioWaveYes {
            get {
                return ResourceManager.GetString("SysSettingRadioWaveYes", resourceCulture);
            }
        }
        
        public static string TighteningBtnCsvOutput {
            get {
                return ResourceManager.GetString("TighteningBtnCsvOutput", resourceCulture);
            }
        }
        
        public static string TighteningBtnDataDelete {
            get {
                return ResourceManager.GetString("TighteningBtnDataDelete", resourceCulture);
            }
        }
        
        public static string TighteningBtnDataGet {
            get {
                return ResourceManager.GetString("TighteningBtnDataGet", resourceCulture);
            }
        }
        
        public static string TighteningBtnDispColumn {
            get {
                return ResourceManager.GetString("TighteningBtnDispColumn", resourceCulture);
            }
        }
        
        public static string TighteningBtnFilter {
            get {
                return ResourceManager.GetString("TighteningBtnFilter", resourceCulture);
            }
        }
        
        public static string TighteningCheckAllSelect {
            get {
                return ResourceManager.GetString("TighteningCheckAllSelect", resourceCulture);
            }
        }
        
        public static string TighteningColBatchCount {
            get {
                return ResourceManager.GetString("TighteningColBatchCount", resourceCulture);
            }
        }
        
        public static string TighteningColBatchNum {
            get {
                return ResourceManager.GetString("TighteningColBatchNum", resourceCulture);
            }
        }
        
        public static string TighteningColBattelyManufuctured {
            get {
                return ResourceManager.GetString("TighteningColBattelyManufuctured", resourceCulture);
            }
        }
        
        public static string TighteningColBatteryLv {
            get {
                return ResourceManager.GetString("TighteningColBatteryLv", resourceCulture);
            }
        }
        
        public static string TighteningColCollectConvTrq {
            get {
                return ResourceManager.GetString("TighteningColCollectConvTrq", resourceCulture);
            }
        }
        
        public static string TighteningColConveResultTrq {
            get {
                return ResourceManager.GetString("TighteningColConveResultTrq", resourceCulture);
            }
        }
        
        public static string TighteningColConvLowerTrq {
            get {
                return ResourceManager.GetString("TighteningColConvLowerTrq", resourceCulture);
            }
        }
        
        public static string TighteningColConvUpperTrq {
            get {
                return ResourceManager.GetString("TighteningColConvUpperTrq", resourceCulture);
            }
        }
        
        public static string TighteningColCount {
            get {
                return ResourceManager.GetString("TighteningColCount", resourceCulture);
            }
        }
        
        public static string TighteningColCtrlMode {
            get {
                return ResourceManager.GetString("TighteningColCtrlMode", resourceCulture);
            }
        }
        
        public static string TighteningColCumulativeHits {
            get {
                return ResourceManager.GetString("TighteningColCumulativeHits", resourceCulture);
            }
        }
        
        public static string TighteningColCumulativeHitsNum {
            get {
                return ResourceManager.GetString("TighteningColCumulativeHitsNum", resourceCulture);
            }
        }
        
        public static string TighteningColCumulativeNum {
            get {
                return ResourceManager.GetString("TighteningColCumulativeNum", resourceCulture);
            }
        }
        
        public static string TighteningColCumulativeTime {
            get {
                return ResourceManager.GetString("TighteningColCumulativeTime", resourceCulture);
            }
        }
        
        public static string TighteningColErrMsg {
            get {
                return ResourceManager.GetString("TighteningColErrMsg", resourceCulture);
            }
        }
        
        public static string TighteningColHits {
            get {
                return ResourceManager.GetString("TighteningColHits", resourceCulture);
            }
        }
        
        public static string TighteningColJudge {
            get {
                return ResourceManager.GetString("TighteningColJudge", resourceCulture);
            }
        }
        
        public static string TighteningColMaxNoloadAngle {
            get {
                return ResourceManager.GetString("TighteningColMaxNoloadAngle", resourceCulture);
            }
        }
        
        public static string TighteningColMaxRotation {
            get {
                return ResourceManager.GetString("TighteningColMaxRotation", resourceCulture);
            }
        }
        
        public static string TighteningColMaxSitAngle {
            get {
                return ResourceManager.GetString("TighteningColMaxSitAngle", resourceCulture);
            }
        }
        
        public static string TighteningColMaxTighteningTime {
            get {
                return ResourceManager.GetString("TighteningColMaxTighteningTime", resourceCulture);
            }
        }
        
        public static string TighteningColMaxTorque {
            get {
                return ResourceManager.GetString("TighteningColMaxTorque", resourceCulture);
            }
        }
        
        public static string TighteningColMinNoLoadAngle {
            get {
                return ResourceManager.GetString("TighteningColMinNoLoadAngle", resourceCulture);
            }
        }
        
        public static string TighteningColMinRotation {
            get {
                return ResourceManager.GetString("TighteningColMinRotation", resourceCulture);
            }
        }
        
        public static string TighteningColMinSitAngle {
            get {
                return ResourceManager.GetString("TighteningColMinSitAngle", resourceCulture);
            }
        }
        
        public static string TighteningColMinTighteningTime {
            get {
                return ResourceManager.GetString("TighteningColMinTighteningTime", resourceCulture);
            }
        }
        
        public static string TighteningColMinTorque {
            get {
                return ResourceManager.GetString("TighteningColMinTorque", resourceCulture);
            }
        }
        
        public static string TighteningColNokMsg {
            get {
                return ResourceManager.GetString("TighteningColNokMsg", resourceCulture);
            }
        }
        
        public static string TighteningColNoLoadAngle {
            get {
                return ResourceManager.GetString("TighteningColNoLoadAngle", resourceCulture);
            }
        }
        
        public static string TighteningColOffsetCt {
            get {
                return ResourceManager.GetString("TighteningColOffsetCt", resourceCulture);
            }
        }
        
        public static string TighteningColOffsetDt {
            get {
                return ResourceManager.GetString("TighteningColOffsetDt", resourceCulture);
            }
        }
        
        public static string TighteningColResTorque {
            get {
                return ResourceManager.GetString("TighteningColResTorque", resourceCulture);
            }
        }
        
        public static string TighteningColRotation {
            get {
                return ResourceManager.GetString("TighteningColRotation", resourceCulture);
            }
        }
        
        public static string TighteningColShutoff {
            get {
                return ResourceManager.GetString("TighteningColShutoff", resourceCulture);
            }
        }
        
        public static string TighteningColSitAngle {
            get {
                return ResourceManager.GetString("TighteningColSitAngle", resourceCulture);
            }
        }
        
        public static string TighteningColSpinJudge {
            get {
                return ResourceManager.GetString("TighteningColSpinJudge", resourceCulture);
            }
        }
        
        public static string TighteningColTighteningTime {
            get {
                return ResourceManager.GetString("TighteningColTighteningTime", resourceCulture);
            }
        }
        
        public static string TighteningColTtngPgNo {
            get {
                return ResourceManager.GetString("TighteningColTtngPgNo", resourceCulture);
            }
        }
        
        public static string TighteningColValBatch {
            get {
                return ResourceManager.GetString("TighteningColValBatch", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit0 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit0", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit1 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit1", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit10 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit10", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit11 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit11", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit12 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit12", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit13 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit13", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit14 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit14", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit15 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit15", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit16 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit16", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit17 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit17", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit18 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit18", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit19 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit19", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit2 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit2", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit20 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit20", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit21 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit21", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit22 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit22", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit3 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit3", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit4 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit4", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit5 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit5", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit6 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit6", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit7 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit7", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit8 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit8", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgIMPBit9 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgIMPBit9", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit0 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit0", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit1 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit1", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit10 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit10", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit11 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit11", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit12 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit12", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit13 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit13", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit14 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit14", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit15 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit15", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit2 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit2", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit3 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit3", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit4 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit4", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit5 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit5", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit6 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit6", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit7 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit7", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit8 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit8", resourceCulture);
            }
        }
        
        public static string TighteningColValErrorMsgPGBit9 {
            get {
                return ResourceManager.GetString("TighteningColValErrorMsgPGBit9", resourceCulture);
            }
        }
        
        public static string TighteningColValExCtrl {
            get {
                return ResourceManager.GetString("TighteningColValExCtrl", resourceCulture);
            }
        }
        
        public static string TighteningColValForward {
            get {
                return ResourceManager.GetString("TighteningColValForward", resourceCulture);
            }
        }
        
        public static string TighteningColValJob {
            get {
                return ResourceManager.GetString("TighteningColValJob", resourceCulture);
            }
        }
        
        public static string TighteningColValNok {
            get {
                return ResourceManager.GetString("TighteningColValNok", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgIMPAngle {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgIMPAngle", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgIMPError {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgIMPError", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgIMPTorque {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgIMPTorque", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgPGClutch {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgPGClutch", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgPGError {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgPGError", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgPGRotationCount {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgPGRotationCount", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgPGRotationTime {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgPGRotationTime", resourceCulture);
            }
        }
        
        public static string TighteningColValNokMsgPGTorque {
            get {
                return ResourceManager.GetString("TighteningColValNokMsgPGTorque", resourceCulture);
            }
        }
        
        public static string TighteningColValOk {
            get {
                return ResourceManager.GetString("TighteningColValOk", resourceCulture);
            }
        }
        
        public static string TighteningColValParam {
            get {
                return ResourceManager.GetString("TighteningColValParam", resourceCulture);
            }
        }
        
        public static string TighteningColValReverse {
            get {
                return ResourceManager.GetString("TighteningColValReverse", resourceCulture);
            }
        }
        
        public static string TighteningColWorkTime {
            get {
                return ResourceManager.GetString("TighteningColWorkTime", resourceCulture);
            }
        }
        
        public static string TighteningCsvColBatchCount {
            get {
                return ResourceManager.GetString("TighteningCsvColBatchCount", resourceCulture);
            }
        }
        
        public static string TighteningCsvColBatchNum {
            get {
                return ResourceManager.GetString("TighteningCsvColBatchNum", resourceCulture);
            }
        }
        
        public static string TighteningCsvColBattelyManufuctured {
            get {
                return ResourceManager.GetString("TighteningCsvColBattelyManufuctured", resourceCulture);
            }
        }
        
        public static string TighteningCsvColBatteryLv {
            get {
                return ResourceManager.GetString("TighteningCsvColBatteryLv", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCollectConvTrq {
            get {
                return ResourceManager.GetString("TighteningCsvColCollectConvTrq", resourceCulture);
            }
        }
        
        public static string TighteningCsvColConveResultTrq {
            get {
                return ResourceManager.GetString("TighteningCsvColConveResultTrq", resourceCulture);
            }
        }
        
        public static string TighteningCsvColConvLowerTrq {
            get {
                return ResourceManager.GetString("TighteningCsvColConvLowerTrq", resourceCulture);
            }
        }
        
        public static string TighteningCsvColConvUpperTrq {
            get {
                return ResourceManager.GetString("TighteningCsvColConvUpperTrq", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCount {
            get {
                return ResourceManager.GetString("TighteningCsvColCount", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCtrlMode {
            get {
                return ResourceManager.GetString("TighteningCsvColCtrlMode", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCumulativeHits {
            get {
                return ResourceManager.GetString("TighteningCsvColCumulativeHits", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCumulativeHitsNum {
            get {
                return ResourceManager.GetString("TighteningCsvColCumulativeHitsNum", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCumulativeNum {
            get {
                return ResourceManager.GetString("TighteningCsvColCumulativeNum", resourceCulture);
            }
        }
        
        public static string TighteningCsvColCumulativeTime {
            get {
                return ResourceManager.GetString("TighteningCsvColCumulativeTime", resourceCulture);
            }
        }
        
        public static string TighteningCsvColErrMsg {
            get {
                return ResourceManager.GetString("TighteningCsvColErrMsg", resourceCulture);
            }
        }
        
        public static string TighteningCsvColHits {
            get {
                return ResourceManager.GetString("TighteningCsvColHits", resourceCulture);
            }
        }
        
        public static string TighteningCsvColJudge {
            get {
                return ResourceManager.GetString("TighteningCsvColJudge", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMaxNoloadAngle {
            get {
                return ResourceManager.GetString("TighteningCsvColMaxNoloadAngle", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMaxRotation {
            get {
                return ResourceManager.GetString("TighteningCsvColMaxRotation", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMaxSitAngle {
            get {
                return ResourceManager.GetString("TighteningCsvColMaxSitAngle", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMaxTighteningTime {
            get {
                return ResourceManager.GetString("TighteningCsvColMaxTighteningTime", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMaxTorque {
            get {
                return ResourceManager.GetString("TighteningCsvColMaxTorque", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMinNoLoadAngle {
            get {
                return ResourceManager.GetString("TighteningCsvColMinNoLoadAngle", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMinRotation {
            get {
                return ResourceManager.GetString("TighteningCsvColMinRotation", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMinSitAngle {
            get {
                return ResourceManager.GetString("TighteningCsvColMinSitAngle", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMinTighteningTime {
            get {
                return ResourceManager.GetString("TighteningCsvColMinTighteningTime", resourceCulture);
            }
        }
        
        public static string TighteningCsvColMinTorque {
            get {
                return ResourceManager.GetString("TighteningCsvColMinTorque", resourceCulture);
            }
        }
        
        public static string TighteningCsvColNokMsg {
            get {
                return ResourceManager.GetString("TighteningCsvColNokMsg", resourceCulture);
            }
        }
        
        public static string TighteningCsvColNoLoadAngle {
            get {
                return ResourceManager.GetString("TighteningCsvColNoLoadAngle", resourceCulture);
            }
        }
        
        public static string TighteningCsvColOffsetCt {
            get {
                return ResourceManager.GetString("TighteningCsvColOffsetCt", resourceCulture);
            }
        }
        
        public static string TighteningCsvColOffsetDt {
            get {
                return ResourceManager.GetString("TighteningCsvColOffsetDt", resourceCulture);
            }
        }
        
        public static string TighteningCsvColResTorque {
            get {
                return ResourceManager.GetString("TighteningCsvColResTorque", resourceCulture);
            }
        }
        
        public static string TighteningCsvColRotation {
            get {
                return ResourceManager.GetString("TighteningCsvColRotation", resourceCulture);
            }
        }
        
        public static string TighteningCsvColShutoff {
            get {
                return ResourceManager.GetString("TighteningCsvColShutoff", resourceCulture);
            }
        }
        
        public static string TighteningCsvColSitAngle {
            get {
                return ResourceManager.GetString("TighteningCsvColSitAngle", resourceCulture);
            }
        }
        
        public static string TighteningCsvColSpinJudge {
            get {
                return ResourceManager.GetString("TighteningCsvColSpinJudge", resourceCulture);
            }
        }
        
        public static string TighteningCsvColTighteningTime {
            get {
                return ResourceManager.GetString("TighteningCsvColTighteningTime", resourceCulture);
            }
        }
        
        public static string TighteningCsvColTtngPgNo {
            get {
                return ResourceManager.GetString("TighteningCsvColTtngPgNo", resourceCulture);
            }
        }
        
        public static string TighteningCsvColWorkTime {
            get {
                return ResourceManager.GetString("TighteningCsvColWorkTime", resourceCulture);
            }
        }
        
        public static string TighteningLblCount {
            get {
                return ResourceManager.GetString("TighteningLblCount", resourceCulture);
            }
        }
        
        public static string TighteningRefreshNg {
            get {
                return ResourceManager.GetString("TighteningRefreshNg", resourceCulture);
            }
        }
        
        public static string TorqueCheckBtnCancel {
            get {
                return ResourceManager.GetString("TorqueCheckBtnCancel", resourceCulture);
            }
        }
        
        public static string TorqueCheckBtnDataDelete {
            get {
                return ResourceManager.GetString("TorqueCheckBtnDataDelete", resourceCulture);
            }
        }
        
        public static string TorqueCheckBtnOk {
            get {
                return ResourceManager.GetString("TorqueCheckBtnOk", resourceCulture);
            }
        }
        
        public static string TorqueCheckColChecked1 {
            get {
                return ResourceManager.GetString("TorqueCheckColChecked1", resourceCulture);
            }
        }
        
        public static string TorqueCheckColChecked2 {
            get {
                return ResourceManager.GetString("TorqueCheckColChecked2", resourceCulture);
            }
        }
        
        public static string TorqueCheckColDate {
            get {
                return ResourceManager.GetString("TorqueCheckColDate", resourceCulture);
            }
        }
        
        public static string TorqueCheckColTorqueSetting {
            get {
                return ResourceManager.GetString("TorqueCheckColTorqueSetting", resourceCulture);
            }
        }
        
        public static string TorqueCheckDeleteComplete {
            get {
                return ResourceManager.GetString("TorqueCheckDeleteComplete", resourceCulture);
            }
        }
        
        public static string TorqueCheckDeleteNg {
            get {
                return ResourceManager.GetString("TorqueCheckDeleteNg", resourceCulture);
            }
        }
        
        public static string TorqueCheckDeleteQuestion {
            get {
                return ResourceManager.GetString("TorqueCheckDeleteQuestion", resourceCulture);
            }
        }
        
        public static string TorqueCheckLblTitle {
            get {
                return ResourceManager.GetString("TorqueCheckLblTitle", resourceCulture);
            }
        }
        
        public static string TorqueCheckRefreshNg {
            get {
                return ResourceManager.GetString("TorqueCheckRefreshNg", resourceCulture);
            }
        }
        
        public static string TreeNodeRecvNo {
            get {
                return ResourceManager.GetString("TreeNodeRecvNo", resourceCulture);
            }
        }
        
        public static string TreeNodeToolNo {
            get {
                return ResourceManager.GetString("TreeNodeToolNo", resourceCulture);
            }
        }
        
        public static string UserManualOpenErrorFailed {
            get {
                return ResourceManager.GetString("UserManualOpenErrorFailed", resourceCulture);
            }
        }
        
        public static string WaveDetailBtnClose {
            get {
                return ResourceManager.GetString("WaveDetailBtnClose", resourceCulture);
            }
        }
        
        public static string WaveDetailBtnOutput {
            get {
                return ResourceManager.GetString("WaveDetailBtnOutput", resourceCulture);
            }
        }
        
        public static string WaveDetailBtnReset {
            get {
                return ResourceManager.GetString("WaveDetailBtnReset", resourceCulture);
            }
        }
        
        public static string WaveDetailCmbXAngle {
            get {
                return ResourceManager.GetString("WaveDetailCmbXAngle", resourceCulture);
            }
        }
        
        public static string WaveDetailCmbXHitCnt {
            get {
                return ResourceManager.GetString("WaveDetailCmbXHitCnt", resourceCulture);
            }
        }
        
        public static string WaveDetailCmbXTime {
            get {
                return ResourceManager.GetString("WaveDetailCmbXTime", resourceCulture);
            }
        }
        
        public static string WaveDetailCmbYAngle {
            get {
                return ResourceManager.GetString("WaveDetailCmbYAngle", resourceCulture);
            }
        }
        
        public static string WaveDetailCmbYRound {
            get {
                return ResourceManager.GetString("WaveDetailCmbYRound", resourceCulture);
            }
        }
        
        public static string WaveDetailCmbYTorque {
            get {
                return ResourceManager.GetString("WaveDetailCmbYTorque", resourceCulture);
            }
        }
        
        public static string WaveDetailColImpCnt {
            get {
                return ResourceManager.GetString("WaveDetailColImpCnt", resourceCulture);
            }
        }
        
        public static string WaveDetailColNoLoadAng {
            get {
                return ResourceManager.GetString("WaveDetailColNoLoadAng", resourceCulture);
            }
        }
        
        public static string WaveDetailColResultTrq {
            get {
                return ResourceManager.GetString("WaveDetailColResultTrq", resourceCulture);
            }
        }
        
        public static string WaveDetailColRotationCnt {
            get {
                return ResourceManager.GetString("WaveDetailColRotationCnt", resourceCulture);
            }
        }
        
        public static string WaveDetailColSeatedAng {
            get {
                return ResourceManager.GetString("WaveDetailColSeatedAng", resourceCulture);
            }
        }
        
        public static string WaveDetailColTtngTime {
            get {
                return ResourceManager.GetString("WaveDetailColTtngTime", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColCount {
            get {
                return ResourceManager.GetString("WaveDetailCsvColCount", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColImpCount {
            get {
                return ResourceManager.GetString("WaveDetailCsvColImpCount", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColNoLoadAng {
            get {
                return ResourceManager.GetString("WaveDetailCsvColNoLoadAng", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColResultTrq {
            get {
                return ResourceManager.GetString("WaveDetailCsvColResultTrq", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColRotationCnt {
            get {
                return ResourceManager.GetString("WaveDetailCsvColRotationCnt", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColSeatedAng {
            get {
                return ResourceManager.GetString("WaveDetailCsvColSeatedAng", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvColTtngTime {
            get {
                return ResourceManager.GetString("WaveDetailCsvColTtngTime", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvExecComplete {
            get {
                return ResourceManager.GetString("WaveDetailCsvExecComplete", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvExecNg {
            get {
                return ResourceManager.GetString("WaveDetailCsvExecNg", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvExecQuestion {
            get {
                return ResourceManager.GetString("WaveDetailCsvExecQuestion", resourceCulture);
            }
        }
        
        public static string WaveDetailCsvFileDlgTitle {
            get {
                return ResourceManager.GetString("WaveDetailCsvFileDlgTitle", resourceCulture);
            }
        }
        
        public static string WaveDetailLblGoalTrq {
            get {
                return ResourceManager.GetString("WaveDetailLblGoalTrq", resourceCulture);
            }
        }
        
        public static string WaveDetailLblResultTrq {
            get {
                return ResourceManager.GetString("WaveDetailLblResultTrq", resourceCulture);
            }
        }
        
        public static string WaveDetailLblScale {
            get {
                return ResourceManager.GetString("WaveDetailLblScale", resourceCulture);
            }
        }
        
        public static string WaveDetailLblTitle {
            get {
                return ResourceManager.GetString("WaveDetailLblTitle", resourceCulture);
            }
        }
        
        public static string WaveDetailLblVersus {
            get {
                return ResourceManager.GetString("WaveDetailLblVersus", resourceCulture);
            }
        }
        
        public static string WaveDetailLblXAxis {
            get {
                return ResourceManager.GetString("WaveDetailLblXAxis", resourceCulture);
            }
        }
        
        public static string WaveDetailLblYAxis {
            get {
                return ResourceManager.GetString("WaveDetailLblYAxis", resourceCulture);
            }
        }
        
        public static string WaveDetailShowNg {
            get {
                return ResourceManager.GetString("WaveDetailShowNg", resourceCulture);
            }
        }
        
        public static string WindowButtonClose {
            get {
                return ResourceManager.GetString("WindowButtonClose", resourceCulture);
            }
        }
        
        public static string WindowButtonMaximize {
            get {
                return ResourceManager.GetString("WindowButtonMaximize", resourceCulture);
            }
        }
        
        public static string WindowButtonMinimize {
            get {
                return ResourceManager.GetString("WindowButtonMinimize", resourceCulture);
            }
        }
        
        public static string WorkHistoryBtnErrorLog {
            get {
                return ResourceManager.GetString("WorkHistoryBtnErrorLog", resourceCulture);
            }
        }
        
        public static string WorkHistoryBtnMonitor {
            get {
                return ResourceManager.GetString("WorkHistoryBtnMonitor", resourceCulture);
            }
        }
        
        public static string WorkHistoryBtnTightening {
            get {
                return ResourceManager.GetString("WorkHistoryBtnTightening", resourceCulture);
            }
        }
    }
}
