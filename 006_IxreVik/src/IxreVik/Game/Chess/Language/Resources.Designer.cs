namespace IxreVik.Game.Chess.Language {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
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
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxreVik.Game.Chess.Public.Language.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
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

        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AboutQualerelChess {
            get {
                return ResourceManager.GetString("AboutQualerelChess", resourceCulture);
            }
        }

        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string AlreadyRegistered {
            get {
                return ResourceManager.GetString("AlreadyRegistered", resourceCulture);
            }
        }
        
        public static string AnalysisMode {
            get {
                return ResourceManager.GetString("AnalysisMode", resourceCulture);
            }
        }
        
        public static string Annotation_AllowEdit {
            get {
                return ResourceManager.GetString("Annotation_AllowEdit", resourceCulture);
            }
        }
        
        public static string Annotation_readonly {
            get {
                return ResourceManager.GetString("Annotation_readonly", resourceCulture);
            }
        }
        
        public static string AppendClick {
            get {
                return ResourceManager.GetString("AppendClick", resourceCulture);
            }
        }
        
        public static string AppReview {
            get {
                return ResourceManager.GetString("AppReview", resourceCulture);
            }
        }
        
        public static string AudioPlay {
            get {
                return ResourceManager.GetString("AudioPlay", resourceCulture);
            }
        }
        
        public static string AuthorEmail {
            get {
                return ResourceManager.GetString("AuthorEmail", resourceCulture);
            }
        }
        
        public static string AutoSendInAnalysisMode {
            get {
                return ResourceManager.GetString("AutoSendInAnalysisMode", resourceCulture);
            }
        }
        
        public static string AutoStartNewGameWhenConnected {
            get {
                return ResourceManager.GetString("AutoStartNewGameWhenConnected", resourceCulture);
            }
        }
        
        public static string BaseSolutionFileName {
            get {
                return ResourceManager.GetString("BaseSolutionFileName", resourceCulture);
            }
        }
        
        public static string BatchConvertChessManualToPfc {
            get {
                return ResourceManager.GetString("BatchConvertChessManualToPfc", resourceCulture);
            }
        }
        
        public static string black_turn {
            get {
                return ResourceManager.GetString("black_turn", resourceCulture);
            }
        }
        
        public static string BlackSide {
            get {
                return ResourceManager.GetString("BlackSide", resourceCulture);
            }
        }
        
        public static string BlackSideWin {
            get {
                return ResourceManager.GetString("BlackSideWin", resourceCulture);
            }
        }
        
        public static string Board {
            get {
                return ResourceManager.GetString("Board", resourceCulture);
            }
        }
        
        public static string BoardAndChessStyle {
            get {
                return ResourceManager.GetString("BoardAndChessStyle", resourceCulture);
            }
        }
        
        public static string BranchMove {
            get {
                return ResourceManager.GetString("BranchMove", resourceCulture);
            }
        }
        
        public static string BranchMoveAnnotation_AllowEdit {
            get {
                return ResourceManager.GetString("BranchMoveAnnotation_AllowEdit", resourceCulture);
            }
        }
        
        public static string BranchMoveAnnotation_readonly {
            get {
                return ResourceManager.GetString("BranchMoveAnnotation_readonly", resourceCulture);
            }
        }
        
        public static string BrowseThisGame {
            get {
                return ResourceManager.GetString("BrowseThisGame", resourceCulture);
            }
        }
        
        public static string btOnlineAuthAdd1 {
            get {
                return ResourceManager.GetString("btOnlineAuthAdd1", resourceCulture);
            }
        }
        
        public static string btOnlineAuthAdd2 {
            get {
                return ResourceManager.GetString("btOnlineAuthAdd2", resourceCulture);
            }
        }
        
        public static string BuyDone {
            get {
                return ResourceManager.GetString("BuyDone", resourceCulture);
            }
        }
        
        public static string BuyFailed {
            get {
                return ResourceManager.GetString("BuyFailed", resourceCulture);
            }
        }
        
        public static string BuyFromWeb {
            get {
                return ResourceManager.GetString("BuyFromWeb", resourceCulture);
            }
        }
        
        public static string Buying {
            get {
                return ResourceManager.GetString("Buying", resourceCulture);
            }
        }
        
        public static string CanbeCoveredWithoutAero {
            get {
                return ResourceManager.GetString("CanbeCoveredWithoutAero", resourceCulture);
            }
        }
        
        public static string CanbeCoveredWithoutAero_Notice {
            get {
                return ResourceManager.GetString("CanbeCoveredWithoutAero_Notice", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        public static string ChangeMove {
            get {
                return ResourceManager.GetString("ChangeMove", resourceCulture);
            }
        }
        
        public static string CheckBuy_AfterBuyInfo {
            get {
                return ResourceManager.GetString("CheckBuy_AfterBuyInfo", resourceCulture);
            }
        }
        
        public static string CheckBuy_CurrencyTypeSpecification {
            get {
                return ResourceManager.GetString("CheckBuy_CurrencyTypeSpecification", resourceCulture);
            }
        }
        
        public static string CheckBuy_Pay {
            get {
                return ResourceManager.GetString("CheckBuy_Pay", resourceCulture);
            }
        }
        
        public static string CheckBuy_PayMonth {
            get {
                return ResourceManager.GetString("CheckBuy_PayMonth", resourceCulture);
            }
        }
        
        public static string CheckBuy_PayQuater {
            get {
                return ResourceManager.GetString("CheckBuy_PayQuater", resourceCulture);
            }
        }
        
        public static string CheckBuy_PayWeek {
            get {
                return ResourceManager.GetString("CheckBuy_PayWeek", resourceCulture);
            }
        }
        
        public static string CheckBuy_PayYear {
            get {
                return ResourceManager.GetString("CheckBuy_PayYear", resourceCulture);
            }
        }
        
        public static string CheckBuy_PerMonth {
            get {
                return ResourceManager.GetString("CheckBuy_PerMonth", resourceCulture);
            }
        }
        
        public static string CheckBuy_PerQuater {
            get {
                return ResourceManager.GetString("CheckBuy_PerQuater", resourceCulture);
            }
        }
        
        public static string CheckBuy_PerWeek {
            get {
                return ResourceManager.GetString("CheckBuy_PerWeek", resourceCulture);
            }
        }
        
        public static string CheckBuy_PerYear {
            get {
                return ResourceManager.GetString("CheckBuy_PerYear", resourceCulture);
            }
        }
        
        public static string CheckBuy_RestoreBuyInfo {
            get {
                return ResourceManager.GetString("CheckBuy_RestoreBuyInfo", resourceCulture);
            }
        }
        
        public static string CheckBuy_SelectSubscriptionCycleAndPay {
            get {
                return ResourceManager.GetString("CheckBuy_SelectSubscriptionCycleAndPay", resourceCulture);
            }
        }
        
        public static string CheckBuy_UserCanCancel {
            get {
                return ResourceManager.GetString("CheckBuy_UserCanCancel", resourceCulture);
            }
        }
        
        public static string CheckBuy_VideoDemo {
            get {
                return ResourceManager.GetString("CheckBuy_VideoDemo", resourceCulture);
            }
        }
        
        public static string CheckMate {
            get {
                return ResourceManager.GetString("CheckMate", resourceCulture);
            }
        }
        
        public static string Chess {
            get {
                return ResourceManager.GetString("Chess", resourceCulture);
            }
        }
        
        public static string ChessEditorNotice {
            get {
                return ResourceManager.GetString("ChessEditorNotice", resourceCulture);
            }
        }
        
        public static string ChessManual {
            get {
                return ResourceManager.GetString("ChessManual", resourceCulture);
            }
        }
        
        public static string ChessManualSavedTo {
            get {
                return ResourceManager.GetString("ChessManualSavedTo", resourceCulture);
            }
        }
        
        public static string Clear_chessboard {
            get {
                return ResourceManager.GetString("Clear_chessboard", resourceCulture);
            }
        }
        
        public static string ClearRegistrationCode {
            get {
                return ResourceManager.GetString("ClearRegistrationCode", resourceCulture);
            }
        }
        
        public static string ClearTestConfiguration {
            get {
                return ResourceManager.GetString("ClearTestConfiguration", resourceCulture);
            }
        }
        
        public static string ClearTestRegistrationCode {
            get {
                return ResourceManager.GetString("ClearTestRegistrationCode", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloudObkDisplayType {
            get {
                return ResourceManager.GetString("CloudObkDisplayType", resourceCulture);
            }
        }
        
        public static string CloudObkDisplayType_Joined {
            get {
                return ResourceManager.GetString("CloudObkDisplayType_Joined", resourceCulture);
            }
        }
        
        public static string CloudObkDisplayType_Standalone {
            get {
                return ResourceManager.GetString("CloudObkDisplayType_Standalone", resourceCulture);
            }
        }
        
        public static string CloudOpenBook {
            get {
                return ResourceManager.GetString("CloudOpenBook", resourceCulture);
            }
        }
        
        public static string CnMove {
            get {
                return ResourceManager.GetString("CnMove", resourceCulture);
            }
        }
        
        public static string CombineChessManual {
            get {
                return ResourceManager.GetString("CombineChessManual", resourceCulture);
            }
        }
        
        public static string CombineFailed {
            get {
                return ResourceManager.GetString("CombineFailed", resourceCulture);
            }
        }
        
        public static string CombineNotic {
            get {
                return ResourceManager.GetString("CombineNotic", resourceCulture);
            }
        }
        
        public static string CombineOBKNotice {
            get {
                return ResourceManager.GetString("CombineOBKNotice", resourceCulture);
            }
        }
        
        public static string CombineOpenBook {
            get {
                return ResourceManager.GetString("CombineOpenBook", resourceCulture);
            }
        }
        
        public static string CombineSameSituation {
            get {
                return ResourceManager.GetString("CombineSameSituation", resourceCulture);
            }
        }
        
        public static string CombineSucessfullly {
            get {
                return ResourceManager.GetString("CombineSucessfullly", resourceCulture);
            }
        }
        
        public static string ComfirmExpireDate {
            get {
                return ResourceManager.GetString("ComfirmExpireDate", resourceCulture);
            }
        }
        
        public static string ComfirmRegisterMail {
            get {
                return ResourceManager.GetString("ComfirmRegisterMail", resourceCulture);
            }
        }
        
        public static string ComfirmRegisterMatters {
            get {
                return ResourceManager.GetString("ComfirmRegisterMatters", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string Connect_Anaysis_PleaseWait {
            get {
                return ResourceManager.GetString("Connect_Anaysis_PleaseWait", resourceCulture);
            }
        }
        
        public static string Connect_BoardNotFound {
            get {
                return ResourceManager.GetString("Connect_BoardNotFound", resourceCulture);
            }
        }
        
        public static string Connect_Canceled {
            get {
                return ResourceManager.GetString("Connect_Canceled", resourceCulture);
            }
        }
        
        public static string Connect_CancelKey {
            get {
                return ResourceManager.GetString("Connect_CancelKey", resourceCulture);
            }
        }
        
        public static string Connect_Help {
            get {
                return ResourceManager.GetString("Connect_Help", resourceCulture);
            }
        }
        
        public static string Connect_Mi_ConnectToDefault {
            get {
                return ResourceManager.GetString("Connect_Mi_ConnectToDefault", resourceCulture);
            }
        }
        
        public static string Connect_Msg_Connect {
            get {
                return ResourceManager.GetString("Connect_Msg_Connect", resourceCulture);
            }
        }
        
        public static string Connect_Msg_Connect_NotRegister_ForAuto {
            get {
                return ResourceManager.GetString("Connect_Msg_Connect_NotRegister_ForAuto", resourceCulture);
            }
        }
        
        public static string Connect_Msg_Connect_NotRegister_ForSpecail {
            get {
                return ResourceManager.GetString("Connect_Msg_Connect_NotRegister_ForSpecail", resourceCulture);
            }
        }
        
        public static string Connect_Msg_Connect_simple {
            get {
                return ResourceManager.GetString("Connect_Msg_Connect_simple", resourceCulture);
            }
        }
        
        public static string Connect_Msg_Connect_SolutionWrong {
            get {
                return ResourceManager.GetString("Connect_Msg_Connect_SolutionWrong", resourceCulture);
            }
        }
        
        public static string Connect_Msg_CreateSolution {
            get {
                return ResourceManager.GetString("Connect_Msg_CreateSolution", resourceCulture);
            }
        }
        
        public static string Connect_Msg_CreateSolutionB1 {
            get {
                return ResourceManager.GetString("Connect_Msg_CreateSolutionB1", resourceCulture);
            }
        }
        
        public static string Connect_Msg_CreateSolutionB2 {
            get {
                return ResourceManager.GetString("Connect_Msg_CreateSolutionB2", resourceCulture);
            }
        }
        
        public static string Connect_Msg_SolutionSaved {
            get {
                return ResourceManager.GetString("Connect_Msg_SolutionSaved", resourceCulture);
            }
        }
        
        public static string Connect_NeedAdminRole {
            get {
                return ResourceManager.GetString("Connect_NeedAdminRole", resourceCulture);
            }
        }
        
        public static string Connect_Prompt_CanNotBeCovered {
            get {
                return ResourceManager.GetString("Connect_Prompt_CanNotBeCovered", resourceCulture);
            }
        }
        
        public static string Connect_Prompt_HaveTurnOnCanBeCovered {
            get {
                return ResourceManager.GetString("Connect_Prompt_HaveTurnOnCanBeCovered", resourceCulture);
            }
        }
        
        public static string Connect_Prompt_NoAero {
            get {
                return ResourceManager.GetString("Connect_Prompt_NoAero", resourceCulture);
            }
        }
        
        public static string Connect_SolutionFound {
            get {
                return ResourceManager.GetString("Connect_SolutionFound", resourceCulture);
            }
        }
        
        public static string Connect_Title {
            get {
                return ResourceManager.GetString("Connect_Title", resourceCulture);
            }
        }
        
        public static string Connect_WindowSizeNotMatch {
            get {
                return ResourceManager.GetString("Connect_WindowSizeNotMatch", resourceCulture);
            }
        }
        
        public static string ConnectDefaultSolution {
            get {
                return ResourceManager.GetString("ConnectDefaultSolution", resourceCulture);
            }
        }
        
        public static string Connection_hover_toolbar {
            get {
                return ResourceManager.GetString("Connection_hover_toolbar", resourceCulture);
            }
        }
        
        public static string ConnectionScaleMode {
            get {
                return ResourceManager.GetString("ConnectionScaleMode", resourceCulture);
            }
        }
        
        public static string ConnectionScaleMode_Hard {
            get {
                return ResourceManager.GetString("ConnectionScaleMode_Hard", resourceCulture);
            }
        }
        
        public static string ConnectionScaleMode_Soft {
            get {
                return ResourceManager.GetString("ConnectionScaleMode_Soft", resourceCulture);
            }
        }
        
        public static string ConnectToClient {
            get {
                return ResourceManager.GetString("ConnectToClient", resourceCulture);
            }
        }
        
        public static string ConstraintWindowPosition {
            get {
                return ResourceManager.GetString("ConstraintWindowPosition", resourceCulture);
            }
        }
        
        public static string ConvertFailed {
            get {
                return ResourceManager.GetString("ConvertFailed", resourceCulture);
            }
        }
        
        public static string ConvertNotic {
            get {
                return ResourceManager.GetString("ConvertNotic", resourceCulture);
            }
        }
        
        public static string ConvertOBKNotice {
            get {
                return ResourceManager.GetString("ConvertOBKNotice", resourceCulture);
            }
        }
        
        public static string ConvertOpenBook {
            get {
                return ResourceManager.GetString("ConvertOpenBook", resourceCulture);
            }
        }
        
        public static string ConvertSucessfullly {
            get {
                return ResourceManager.GetString("ConvertSucessfullly", resourceCulture);
            }
        }
        
        public static string CopyDynamicRecord {
            get {
                return ResourceManager.GetString("CopyDynamicRecord", resourceCulture);
            }
        }
        
        public static string CopyRecord {
            get {
                return ResourceManager.GetString("CopyRecord", resourceCulture);
            }
        }
        
        public static string CopyRequestCode {
            get {
                return ResourceManager.GetString("CopyRequestCode", resourceCulture);
            }
        }
        
        public static string CopyRequestCodeOK {
            get {
                return ResourceManager.GetString("CopyRequestCodeOK", resourceCulture);
            }
        }
        
        public static string CopySituation {
            get {
                return ResourceManager.GetString("CopySituation", resourceCulture);
            }
        }
        
        public static string CopySuccussfully {
            get {
                return ResourceManager.GetString("CopySuccussfully", resourceCulture);
            }
        }
        
        public static string CreateSolution {
            get {
                return ResourceManager.GetString("CreateSolution", resourceCulture);
            }
        }
        
        public static string CreateSolutionB {
            get {
                return ResourceManager.GetString("CreateSolutionB", resourceCulture);
            }
        }
        
        public static string CruelRefusal {
            get {
                return ResourceManager.GetString("CruelRefusal", resourceCulture);
            }
        }
        
        public static string CurrentLesson {
            get {
                return ResourceManager.GetString("CurrentLesson", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string ddl_Engine {
            get {
                return ResourceManager.GetString("ddl_Engine", resourceCulture);
            }
        }
        
        public static string ddl_OpenBook {
            get {
                return ResourceManager.GetString("ddl_OpenBook", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DemoThinking {
            get {
                return ResourceManager.GetString("DemoThinking", resourceCulture);
            }
        }
        
        public static string DemoVideo {
            get {
                return ResourceManager.GetString("DemoVideo", resourceCulture);
            }
        }
        
        public static string Depth {
            get {
                return ResourceManager.GetString("Depth", resourceCulture);
            }
        }
        
        public static string DifficultyType_Depth {
            get {
                return ResourceManager.GetString("DifficultyType_Depth", resourceCulture);
            }
        }
        
        public static string DifficultyType_ExactStepTime {
            get {
                return ResourceManager.GetString("DifficultyType_ExactStepTime", resourceCulture);
            }
        }
        
        public static string DifficultyType_ExactStepTime_2 {
            get {
                return ResourceManager.GetString("DifficultyType_ExactStepTime_2", resourceCulture);
            }
        }
        
        public static string DifficultyType_ExactStepTimeAndDepth {
            get {
                return ResourceManager.GetString("DifficultyType_ExactStepTimeAndDepth", resourceCulture);
            }
        }
        
        public static string DifficultyType_MaxStepTime {
            get {
                return ResourceManager.GetString("DifficultyType_MaxStepTime", resourceCulture);
            }
        }
        
        public static string DifficultyType_StepTime {
            get {
                return ResourceManager.GetString("DifficultyType_StepTime", resourceCulture);
            }
        }
        
        public static string DifficultyType_StepTimeByScore {
            get {
                return ResourceManager.GetString("DifficultyType_StepTimeByScore", resourceCulture);
            }
        }
        
        public static string DifficultyType_TotalGameTime {
            get {
                return ResourceManager.GetString("DifficultyType_TotalGameTime", resourceCulture);
            }
        }
        
        public static string DifficultyType_TotalGameTimeWithMaxStepTime {
            get {
                return ResourceManager.GetString("DifficultyType_TotalGameTimeWithMaxStepTime", resourceCulture);
            }
        }
        
        public static string Disconnect {
            get {
                return ResourceManager.GetString("Disconnect", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string do_not_block_the_connected_board {
            get {
                return ResourceManager.GetString("do_not_block_the_connected_board", resourceCulture);
            }
        }
        
        public static string Draw {
            get {
                return ResourceManager.GetString("Draw", resourceCulture);
            }
        }
        
        public static string EditSituation {
            get {
                return ResourceManager.GetString("EditSituation", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EnableAccessibility {
            get {
                return ResourceManager.GetString("EnableAccessibility", resourceCulture);
            }
        }
        
        public static string EnableAccessibilityAlready {
            get {
                return ResourceManager.GetString("EnableAccessibilityAlready", resourceCulture);
            }
        }
        
        public static string EnableAccessibilityNotice {
            get {
                return ResourceManager.GetString("EnableAccessibilityNotice", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnableSound {
            get {
                return ResourceManager.GetString("EnableSound", resourceCulture);
            }
        }
        
        public static string EnableSpeech {
            get {
                return ResourceManager.GetString("EnableSpeech", resourceCulture);
            }
        }
        
        public static string EncryptFailed {
            get {
                return ResourceManager.GetString("EncryptFailed", resourceCulture);
            }
        }
        
        public static string EncryptNotic {
            get {
                return ResourceManager.GetString("EncryptNotic", resourceCulture);
            }
        }
        
        public static string EncryptObkBlackList {
            get {
                return ResourceManager.GetString("EncryptObkBlackList", resourceCulture);
            }
        }
        
        public static string EncryptOBKNotice {
            get {
                return ResourceManager.GetString("EncryptOBKNotice", resourceCulture);
            }
        }
        
        public static string EncryptOpenBook {
            get {
                return ResourceManager.GetString("EncryptOpenBook", resourceCulture);
            }
        }
        
        public static string EncryptSucessfullly {
            get {
                return ResourceManager.GetString("EncryptSucessfullly", resourceCulture);
            }
        }
        
        public static string Engine_AddTimePerStep {
            get {
                return ResourceManager.GetString("Engine_AddTimePerStep", resourceCulture);
            }
        }
        
        public static string Engine_Cancel {
            get {
                return ResourceManager.GetString("Engine_Cancel", resourceCulture);
            }
        }
        
        public static string Engine_Countdown {
            get {
                return ResourceManager.GetString("Engine_Countdown", resourceCulture);
            }
        }
        
        public static string Engine_DifficultySetting {
            get {
                return ResourceManager.GetString("Engine_DifficultySetting", resourceCulture);
            }
        }
        
        public static string Engine_DifficultyType {
            get {
                return ResourceManager.GetString("Engine_DifficultyType", resourceCulture);
            }
        }
        
        public static string Engine_EnableBackgroudThink {
            get {
                return ResourceManager.GetString("Engine_EnableBackgroudThink", resourceCulture);
            }
        }
        
        public static string Engine_EnableBackgroudThink_Warn {
            get {
                return ResourceManager.GetString("Engine_EnableBackgroudThink_Warn", resourceCulture);
            }
        }
        
        public static string Engine_EnableBackgroudThinkOnlyWhenBookNoMoves {
            get {
                return ResourceManager.GetString("Engine_EnableBackgroudThinkOnlyWhenBookNoMoves", resourceCulture);
            }
        }
        
        public static string Engine_HashSize {
            get {
                return ResourceManager.GetString("Engine_HashSize", resourceCulture);
            }
        }
        
        public static string Engine_Layer {
            get {
                return ResourceManager.GetString("Engine_Layer", resourceCulture);
            }
        }
        
        public static string Engine_Millisecond {
            get {
                return ResourceManager.GetString("Engine_Millisecond", resourceCulture);
            }
        }
        
        public static string Engine_MinStepIntervalTime {
            get {
                return ResourceManager.GetString("Engine_MinStepIntervalTime", resourceCulture);
            }
        }
        
        public static string Engine_Minute {
            get {
                return ResourceManager.GetString("Engine_Minute", resourceCulture);
            }
        }
        
        public static string Engine_NetworkDelay {
            get {
                return ResourceManager.GetString("Engine_NetworkDelay", resourceCulture);
            }
        }
        
        public static string Engine_Notice {
            get {
                return ResourceManager.GetString("Engine_Notice", resourceCulture);
            }
        }
        
        public static string Engine_Notice2 {
            get {
                return ResourceManager.GetString("Engine_Notice2", resourceCulture);
            }
        }
        
        public static string Engine_PrimaryEnginePah {
            get {
                return ResourceManager.GetString("Engine_PrimaryEnginePah", resourceCulture);
            }
        }
        
        public static string Engine_Save {
            get {
                return ResourceManager.GetString("Engine_Save", resourceCulture);
            }
        }
        
        public static string Engine_Second {
            get {
                return ResourceManager.GetString("Engine_Second", resourceCulture);
            }
        }
        
        public static string Engine_SecondaryEnginePah {
            get {
                return ResourceManager.GetString("Engine_SecondaryEnginePah", resourceCulture);
            }
        }
        
        public static string Engine_SetpPreventOvertime {
            get {
                return ResourceManager.GetString("Engine_SetpPreventOvertime", resourceCulture);
            }
        }
        
        public static string Engine_ThreadCount {
            get {
                return ResourceManager.GetString("Engine_ThreadCount", resourceCulture);
            }
        }
        
        public static string Engine_ThreadCount_Notice {
            get {
                return ResourceManager.GetString("Engine_ThreadCount_Notice", resourceCulture);
            }
        }
        
        public static string EngineArguments {
            get {
                return ResourceManager.GetString("EngineArguments", resourceCulture);
            }
        }
        
        public static string EngineInvalidForPF {
            get {
                return ResourceManager.GetString("EngineInvalidForPF", resourceCulture);
            }
        }
        
        public static string EngineManager {
            get {
                return ResourceManager.GetString("EngineManager", resourceCulture);
            }
        }
        
        public static string EngineName {
            get {
                return ResourceManager.GetString("EngineName", resourceCulture);
            }
        }
        
        public static string EnginePath {
            get {
                return ResourceManager.GetString("EnginePath", resourceCulture);
            }
        }
        
        public static string EngineSetting {
            get {
                return ResourceManager.GetString("EngineSetting", resourceCulture);
            }
        }
        
        public static string EngineStateAfterNewGame {
            get {
                return ResourceManager.GetString("EngineStateAfterNewGame", resourceCulture);
            }
        }
        
        public static string EngineStateWhenNewGame_NoChange {
            get {
                return ResourceManager.GetString("EngineStateWhenNewGame_NoChange", resourceCulture);
            }
        }
        
        public static string EngineStateWhenNewGame_SelectAnalyse {
            get {
                return ResourceManager.GetString("EngineStateWhenNewGame_SelectAnalyse", resourceCulture);
            }
        }
        
        public static string EngineStateWhenNewGame_SelectBlack {
            get {
                return ResourceManager.GetString("EngineStateWhenNewGame_SelectBlack", resourceCulture);
            }
        }
        
        public static string EngineStateWhenNewGame_UncheckedAll {
            get {
                return ResourceManager.GetString("EngineStateWhenNewGame_UncheckedAll", resourceCulture);
            }
        }
        
        public static string EngineType {
            get {
                return ResourceManager.GetString("EngineType", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorOnPasteSituation {
            get {
                return ResourceManager.GetString("ErrorOnPasteSituation", resourceCulture);
            }
        }
        
        public static string EULA_Menu {
            get {
                return ResourceManager.GetString("EULA_Menu", resourceCulture);
            }
        }
        
        public static string EULA_Notice {
            get {
                return ResourceManager.GetString("EULA_Notice", resourceCulture);
            }
        }
        
        public static string FailedUseOBK {
            get {
                return ResourceManager.GetString("FailedUseOBK", resourceCulture);
            }
        }
        
        public static string First_N_Step_Enabled_lbl1 {
            get {
                return ResourceManager.GetString("First_N_Step_Enabled_lbl1", resourceCulture);
            }
        }
        
        public static string First_N_Step_Enabled_lbl2 {
            get {
                return ResourceManager.GetString("First_N_Step_Enabled_lbl2", resourceCulture);
            }
        }
        
        public static string First_N_Step_Enabled_lbl3 {
            get {
                return ResourceManager.GetString("First_N_Step_Enabled_lbl3", resourceCulture);
            }
        }
        
        public static string FloatBoard_Bigger {
            get {
                return ResourceManager.GetString("FloatBoard_Bigger", resourceCulture);
            }
        }
        
        public static string FloatBoard_Close {
            get {
                return ResourceManager.GetString("FloatBoard_Close", resourceCulture);
            }
        }
        
        public static string FloatBoard_Smaller {
            get {
                return ResourceManager.GetString("FloatBoard_Smaller", resourceCulture);
            }
        }
        
        public static string FolderSavePickerBrowse {
            get {
                return ResourceManager.GetString("FolderSavePickerBrowse", resourceCulture);
            }
        }
        
        public static string FolderSavePickerCancel {
            get {
                return ResourceManager.GetString("FolderSavePickerCancel", resourceCulture);
            }
        }
        
        public static string FolderSavePickerCreateFailedText {
            get {
                return ResourceManager.GetString("FolderSavePickerCreateFailedText", resourceCulture);
            }
        }
        
        public static string FolderSavePickerCreateFailedTitle {
            get {
                return ResourceManager.GetString("FolderSavePickerCreateFailedTitle", resourceCulture);
            }
        }
        
        public static string FolderSavePickerFileExistsText {
            get {
                return ResourceManager.GetString("FolderSavePickerFileExistsText", resourceCulture);
            }
        }
        
        public static string FolderSavePickerFileExistsTitle {
            get {
                return ResourceManager.GetString("FolderSavePickerFileExistsTitle", resourceCulture);
            }
        }
        
        public static string FolderSavePickerFileName {
            get {
                return ResourceManager.GetString("FolderSavePickerFileName", resourceCulture);
            }
        }
        
        public static string FolderSavePickerFileType {
            get {
                return ResourceManager.GetString("FolderSavePickerFileType", resourceCulture);
            }
        }
        
        public static string FolderSavePickerFolderExistsText {
            get {
                return ResourceManager.GetString("FolderSavePickerFolderExistsText", resourceCulture);
            }
        }
        
        public static string FolderSavePickerFolderExistsTitle {
            get {
                return ResourceManager.GetString("FolderSavePickerFolderExistsTitle", resourceCulture);
            }
        }
        
        public static string FolderSavePickerNo {
            get {
                return ResourceManager.GetString("FolderSavePickerNo", resourceCulture);
            }
        }
        
        public static string FolderSavePickerOk {
            get {
                return ResourceManager.GetString("FolderSavePickerOk", resourceCulture);
            }
        }
        
        public static string FolderSavePickerPickFolder {
            get {
                return ResourceManager.GetString("FolderSavePickerPickFolder", resourceCulture);
            }
        }
        
        public static string FolderSavePickerSave {
            get {
                return ResourceManager.GetString("FolderSavePickerSave", resourceCulture);
            }
        }
        
        public static string FolderSavePickerTitle {
            get {
                return ResourceManager.GetString("FolderSavePickerTitle", resourceCulture);
            }
        }
        
        public static string FolderSavePickerYes {
            get {
                return ResourceManager.GetString("FolderSavePickerYes", resourceCulture);
            }
        }
        
        public static string ForceExit {
            get {
                return ResourceManager.GetString("ForceExit", resourceCulture);
            }
        }
        
        public static string ForceRestart {
            get {
                return ResourceManager.GetString("ForceRestart", resourceCulture);
            }
        }
        
        public static string ForceValid {
            get {
                return ResourceManager.GetString("ForceValid", resourceCulture);
            }
        }
        
        public static string FunctionIntroduce {
            get {
                return ResourceManager.GetString("FunctionIntroduce", resourceCulture);
            }
        }
        
        public static string GameNotStarted {
            get {
                return ResourceManager.GetString("GameNotStarted", resourceCulture);
            }
        }
        
        public static string GameType {
            get {
                return ResourceManager.GetString("GameType", resourceCulture);
            }
        }
        
        public static string GoAtOnce {
            get {
                return ResourceManager.GetString("GoAtOnce", resourceCulture);
            }
        }
        
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        public static string HaredwareCode {
            get {
                return ResourceManager.GetString("HaredwareCode", resourceCulture);
            }
        }
        
        public static string haveBuiedNotice {
            get {
                return ResourceManager.GetString("haveBuiedNotice", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string Hide_Scores {
            get {
                return ResourceManager.GetString("Hide_Scores", resourceCulture);
            }
        }
        
        public static string Hide_Thinking_Detail_Moves {
            get {
                return ResourceManager.GetString("Hide_Thinking_Detail_Moves", resourceCulture);
            }
        }
        
        public static string HomePage {
            get {
                return ResourceManager.GetString("HomePage", resourceCulture);
            }
        }
        
        public static string human {
            get {
                return ResourceManager.GetString("human", resourceCulture);
            }
        }
        
        public static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        public static string Ignore_Battery_Optimization_Setting {
            get {
                return ResourceManager.GetString("Ignore_Battery_Optimization_Setting", resourceCulture);
            }
        }
        
        public static string Ignore_Battery_Optimization_Setting_Notice {
            get {
                return ResourceManager.GetString("Ignore_Battery_Optimization_Setting_Notice", resourceCulture);
            }
        }
        
        public static string IgnoreInvalidOBKData {
            get {
                return ResourceManager.GetString("IgnoreInvalidOBKData", resourceCulture);
            }
        }
        
        public static string IgnoreNoticeNextTime {
            get {
                return ResourceManager.GetString("IgnoreNoticeNextTime", resourceCulture);
            }
        }
        
        public static string InfoBackgroudThinking {
            get {
                return ResourceManager.GetString("InfoBackgroudThinking", resourceCulture);
            }
        }
        
        public static string InsertChessManualToOpenBook {
            get {
                return ResourceManager.GetString("InsertChessManualToOpenBook", resourceCulture);
            }
        }
        
        public static string InsertToPFBookBlackSide {
            get {
                return ResourceManager.GetString("InsertToPFBookBlackSide", resourceCulture);
            }
        }
        
        public static string InsertToPFBookFile {
            get {
                return ResourceManager.GetString("InsertToPFBookFile", resourceCulture);
            }
        }
        
        public static string InsertToPFBookRedAndBlackSide {
            get {
                return ResourceManager.GetString("InsertToPFBookRedAndBlackSide", resourceCulture);
            }
        }
        
        public static string InsertToPFBookRedSide {
            get {
                return ResourceManager.GetString("InsertToPFBookRedSide", resourceCulture);
            }
        }
        
        public static string IOS_Connect_Notice {
            get {
                return ResourceManager.GetString("IOS_Connect_Notice", resourceCulture);
            }
        }
        
        public static string ios_float_click {
            get {
                return ResourceManager.GetString("ios_float_click", resourceCulture);
            }
        }
        
        public static string ios_float_scale {
            get {
                return ResourceManager.GetString("ios_float_scale", resourceCulture);
            }
        }
        
        public static string IOS_PictureInPicture_Notice {
            get {
                return ResourceManager.GetString("IOS_PictureInPicture_Notice", resourceCulture);
            }
        }
        
        public static string JieQi {
            get {
                return ResourceManager.GetString("JieQi", resourceCulture);
            }
        }
        
        public static string JudeMode {
            get {
                return ResourceManager.GetString("JudeMode", resourceCulture);
            }
        }
        
        public static string LastStepTime {
            get {
                return ResourceManager.GetString("LastStepTime", resourceCulture);
            }
        }
        
        public static string layout_allright {
            get {
                return ResourceManager.GetString("layout_allright", resourceCulture);
            }
        }
        
        public static string layout_default {
            get {
                return ResourceManager.GetString("layout_default", resourceCulture);
            }
        }
        
        public static string layout_default2 {
            get {
                return ResourceManager.GetString("layout_default2", resourceCulture);
            }
        }
        
        public static string layout_navigation {
            get {
                return ResourceManager.GetString("layout_navigation", resourceCulture);
            }
        }
        
        public static string layout_openbook {
            get {
                return ResourceManager.GetString("layout_openbook", resourceCulture);
            }
        }
        
        public static string LeaveOBKStep {
            get {
                return ResourceManager.GetString("LeaveOBKStep", resourceCulture);
            }
        }
        
        public static string LongGame {
            get {
                return ResourceManager.GetString("LongGame", resourceCulture);
            }
        }
        
        public static string Lost {
            get {
                return ResourceManager.GetString("Lost", resourceCulture);
            }
        }
        
        public static string MailFailNotice {
            get {
                return ResourceManager.GetString("MailFailNotice", resourceCulture);
            }
        }
        
        public static string mainTab_book {
            get {
                return ResourceManager.GetString("mainTab_book", resourceCulture);
            }
        }
        
        public static string mainTab_navigation {
            get {
                return ResourceManager.GetString("mainTab_navigation", resourceCulture);
            }
        }
        
        public static string mainTab_think {
            get {
                return ResourceManager.GetString("mainTab_think", resourceCulture);
            }
        }
        
        public static string mainTab_time {
            get {
                return ResourceManager.GetString("mainTab_time", resourceCulture);
            }
        }
        
        public static string mainTab_trend {
            get {
                return ResourceManager.GetString("mainTab_trend", resourceCulture);
            }
        }
        
        public static string Maximum_Thinking_Detail_Display_Quantity {
            get {
                return ResourceManager.GetString("Maximum_Thinking_Detail_Display_Quantity", resourceCulture);
            }
        }
        
        public static string Maximum_Thinking_Detail_Moves_Display_Quantity {
            get {
                return ResourceManager.GetString("Maximum_Thinking_Detail_Moves_Display_Quantity", resourceCulture);
            }
        }
        
        public static string Maximum_Waiting_Time_When_Engine_Starts {
            get {
                return ResourceManager.GetString("Maximum_Waiting_Time_When_Engine_Starts", resourceCulture);
            }
        }
        
        public static string MessageContact {
            get {
                return ResourceManager.GetString("MessageContact", resourceCulture);
            }
        }
        
        public static string MessageLicense {
            get {
                return ResourceManager.GetString("MessageLicense", resourceCulture);
            }
        }
        
        public static string MessageUnregister {
            get {
                return ResourceManager.GetString("MessageUnregister", resourceCulture);
            }
        }
        
        public static string Mobilepermissionsettings {
            get {
                return ResourceManager.GetString("Mobilepermissionsettings", resourceCulture);
            }
        }
        
        public static string Move_Interval_Notice1 {
            get {
                return ResourceManager.GetString("Move_Interval_Notice1", resourceCulture);
            }
        }
        
        public static string Move_Interval_Notice2 {
            get {
                return ResourceManager.GetString("Move_Interval_Notice2", resourceCulture);
            }
        }
        
        public static string MySideScore {
            get {
                return ResourceManager.GetString("MySideScore", resourceCulture);
            }
        }
        
        public static string N_Minutes_Later_Enabled_lbl1 {
            get {
                return ResourceManager.GetString("N_Minutes_Later_Enabled_lbl1", resourceCulture);
            }
        }
        
        public static string N_Minutes_Later_Enabled_lbl2 {
            get {
                return ResourceManager.GetString("N_Minutes_Later_Enabled_lbl2", resourceCulture);
            }
        }
        
        public static string N_Minutes_Later_Enabled_lbl3 {
            get {
                return ResourceManager.GetString("N_Minutes_Later_Enabled_lbl3", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Navigation {
            get {
                return ResourceManager.GetString("Navigation", resourceCulture);
            }
        }
        
        public static string NeedAdminToRegister {
            get {
                return ResourceManager.GetString("NeedAdminToRegister", resourceCulture);
            }
        }
        
        public static string NeedConfirmWhenDisconnect {
            get {
                return ResourceManager.GetString("NeedConfirmWhenDisconnect", resourceCulture);
            }
        }
        
        public static string NeedRegister {
            get {
                return ResourceManager.GetString("NeedRegister", resourceCulture);
            }
        }
        
        public static string NeedScaleChessInBaseSolution {
            get {
                return ResourceManager.GetString("NeedScaleChessInBaseSolution", resourceCulture);
            }
        }
        
        public static string NeedValidEmail {
            get {
                return ResourceManager.GetString("NeedValidEmail", resourceCulture);
            }
        }
        
        public static string NextLesson {
            get {
                return ResourceManager.GetString("NextLesson", resourceCulture);
            }
        }
        
        public static string Node {
            get {
                return ResourceManager.GetString("Node", resourceCulture);
            }
        }
        
        public static string NormalGame {
            get {
                return ResourceManager.GetString("NormalGame", resourceCulture);
            }
        }
        
        public static string Notification_Permission {
            get {
                return ResourceManager.GetString("Notification_Permission", resourceCulture);
            }
        }
        
        public static string Notification_Permission_Notice {
            get {
                return ResourceManager.GetString("Notification_Permission_Notice", resourceCulture);
            }
        }
        
        public static string OBKCombineSource {
            get {
                return ResourceManager.GetString("OBKCombineSource", resourceCulture);
            }
        }
        
        public static string OBKCombineSource2 {
            get {
                return ResourceManager.GetString("OBKCombineSource2", resourceCulture);
            }
        }
        
        public static string OBKCombineTarget {
            get {
                return ResourceManager.GetString("OBKCombineTarget", resourceCulture);
            }
        }
        
        public static string OBKConvertSource {
            get {
                return ResourceManager.GetString("OBKConvertSource", resourceCulture);
            }
        }
        
        public static string OBKConvertTarget {
            get {
                return ResourceManager.GetString("OBKConvertTarget", resourceCulture);
            }
        }
        
        public static string ObkDisplayType {
            get {
                return ResourceManager.GetString("ObkDisplayType", resourceCulture);
            }
        }
        
        public static string ObkDisplayType_InSequence {
            get {
                return ResourceManager.GetString("ObkDisplayType_InSequence", resourceCulture);
            }
        }
        
        public static string ObkDisplayType_ShowAll {
            get {
                return ResourceManager.GetString("ObkDisplayType_ShowAll", resourceCulture);
            }
        }
        
        public static string OBKEncryptSource {
            get {
                return ResourceManager.GetString("OBKEncryptSource", resourceCulture);
            }
        }
        
        public static string OBKEncryptTarget {
            get {
                return ResourceManager.GetString("OBKEncryptTarget", resourceCulture);
            }
        }
        
        public static string OBKEncryptTemplate {
            get {
                return ResourceManager.GetString("OBKEncryptTemplate", resourceCulture);
            }
        }
        
        public static string OBKIsPFFormatAlready {
            get {
                return ResourceManager.GetString("OBKIsPFFormatAlready", resourceCulture);
            }
        }
        
        public static string OBKMaxLostRate {
            get {
                return ResourceManager.GetString("OBKMaxLostRate", resourceCulture);
            }
        }
        
        public static string OBKMaxLostRateError {
            get {
                return ResourceManager.GetString("OBKMaxLostRateError", resourceCulture);
            }
        }
        
        public static string OBKMinGameCount {
            get {
                return ResourceManager.GetString("OBKMinGameCount", resourceCulture);
            }
        }
        
        public static string OBKMinScore {
            get {
                return ResourceManager.GetString("OBKMinScore", resourceCulture);
            }
        }
        
        public static string OBKMinWinRate {
            get {
                return ResourceManager.GetString("OBKMinWinRate", resourceCulture);
            }
        }
        
        public static string OBKMinWinRateError {
            get {
                return ResourceManager.GetString("OBKMinWinRateError", resourceCulture);
            }
        }
        
        public static string OBKMoveSelectType {
            get {
                return ResourceManager.GetString("OBKMoveSelectType", resourceCulture);
            }
        }
        
        public static string OBKNeedPFFormat {
            get {
                return ResourceManager.GetString("OBKNeedPFFormat", resourceCulture);
            }
        }
        
        public static string OBKOnlyUseValid {
            get {
                return ResourceManager.GetString("OBKOnlyUseValid", resourceCulture);
            }
        }
        
        public static string OBKPath {
            get {
                return ResourceManager.GetString("OBKPath", resourceCulture);
            }
        }
        
        public static string OBKSourcePath2 {
            get {
                return ResourceManager.GetString("OBKSourcePath2", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OneKeyConnect {
            get {
                return ResourceManager.GetString("OneKeyConnect", resourceCulture);
            }
        }
        
        public static string OnlineAuthAdd {
            get {
                return ResourceManager.GetString("OnlineAuthAdd", resourceCulture);
            }
        }
        
        public static string OnlineAuthExpireDate {
            get {
                return ResourceManager.GetString("OnlineAuthExpireDate", resourceCulture);
            }
        }
        
        public static string OnlineAuthExpireNotice {
            get {
                return ResourceManager.GetString("OnlineAuthExpireNotice", resourceCulture);
            }
        }
        
        public static string OnlineAuthGuid {
            get {
                return ResourceManager.GetString("OnlineAuthGuid", resourceCulture);
            }
        }
        
        public static string OnlineAuthMailList {
            get {
                return ResourceManager.GetString("OnlineAuthMailList", resourceCulture);
            }
        }
        
        public static string OnlineAuthNotice {
            get {
                return ResourceManager.GetString("OnlineAuthNotice", resourceCulture);
            }
        }
        
        public static string OnlineAuthNotice2 {
            get {
                return ResourceManager.GetString("OnlineAuthNotice2", resourceCulture);
            }
        }
        
        public static string OnlineAuthPhoneList {
            get {
                return ResourceManager.GetString("OnlineAuthPhoneList", resourceCulture);
            }
        }
        
        public static string OnlineAuthProductFunctionEnum {
            get {
                return ResourceManager.GetString("OnlineAuthProductFunctionEnum", resourceCulture);
            }
        }
        
        public static string OnlineAuthSoftwareId {
            get {
                return ResourceManager.GetString("OnlineAuthSoftwareId", resourceCulture);
            }
        }
        
        public static string OnlineAuthSupportDate {
            get {
                return ResourceManager.GetString("OnlineAuthSupportDate", resourceCulture);
            }
        }
        
        public static string OnlineRegister {
            get {
                return ResourceManager.GetString("OnlineRegister", resourceCulture);
            }
        }
        
        public static string OnlineVerifyCode1 {
            get {
                return ResourceManager.GetString("OnlineVerifyCode1", resourceCulture);
            }
        }
        
        public static string OnlineVerifyCode2 {
            get {
                return ResourceManager.GetString("OnlineVerifyCode2", resourceCulture);
            }
        }
        
        public static string Open_hover_toolbar {
            get {
                return ResourceManager.GetString("Open_hover_toolbar", resourceCulture);
            }
        }
        
        public static string OpenBook {
            get {
                return ResourceManager.GetString("OpenBook", resourceCulture);
            }
        }
        
        public static string OpenBook_MinStepIntervalTime {
            get {
                return ResourceManager.GetString("OpenBook_MinStepIntervalTime", resourceCulture);
            }
        }
        
        public static string OpenbookCreateProductKey {
            get {
                return ResourceManager.GetString("OpenbookCreateProductKey", resourceCulture);
            }
        }
        
        public static string OpenbookEncryptV2 {
            get {
                return ResourceManager.GetString("OpenbookEncryptV2", resourceCulture);
            }
        }
        
        public static string OpenBookNetAdded {
            get {
                return ResourceManager.GetString("OpenBookNetAdded", resourceCulture);
            }
        }
        
        public static string OpenBookSetting {
            get {
                return ResourceManager.GetString("OpenBookSetting", resourceCulture);
            }
        }
        
        public static string OpenbookSideType {
            get {
                return ResourceManager.GetString("OpenbookSideType", resourceCulture);
            }
        }
        
        public static string OpenbookSideType_Black {
            get {
                return ResourceManager.GetString("OpenbookSideType_Black", resourceCulture);
            }
        }
        
        public static string OpenbookSideType_Both {
            get {
                return ResourceManager.GetString("OpenbookSideType_Both", resourceCulture);
            }
        }
        
        public static string OpenbookSideType_Red {
            get {
                return ResourceManager.GetString("OpenbookSideType_Red", resourceCulture);
            }
        }
        
        public static string OpenbookV2Introduction {
            get {
                return ResourceManager.GetString("OpenbookV2Introduction", resourceCulture);
            }
        }
        
        public static string OpenChessManual {
            get {
                return ResourceManager.GetString("OpenChessManual", resourceCulture);
            }
        }
        
        public static string OpenExChessManual {
            get {
                return ResourceManager.GetString("OpenExChessManual", resourceCulture);
            }
        }
        
        public static string OpenHistoryRecord {
            get {
                return ResourceManager.GetString("OpenHistoryRecord", resourceCulture);
            }
        }
        
        public static string Opponent {
            get {
                return ResourceManager.GetString("Opponent", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OtherSetting {
            get {
                return ResourceManager.GetString("OtherSetting", resourceCulture);
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        public static string Paste_situation {
            get {
                return ResourceManager.GetString("Paste_situation", resourceCulture);
            }
        }
        
        public static string PasteSituation {
            get {
                return ResourceManager.GetString("PasteSituation", resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        public static string Paying {
            get {
                return ResourceManager.GetString("Paying", resourceCulture);
            }
        }
        
        public static string PCUseBlack {
            get {
                return ResourceManager.GetString("PCUseBlack", resourceCulture);
            }
        }
        
        public static string PCUseRed {
            get {
                return ResourceManager.GetString("PCUseRed", resourceCulture);
            }
        }
        
        public static string PCUseWhite {
            get {
                return ResourceManager.GetString("PCUseWhite", resourceCulture);
            }
        }
        
        public static string Qualerel_Foreground_Service_intlChess_Text {
            get {
                return ResourceManager.GetString("Qualerel_Foreground_Service_intlChess_Text", resourceCulture);
            }
        }
        
        public static string Qualerel_Foreground_Service_intlChess_Title {
            get {
                return ResourceManager.GetString("Qualerel_Foreground_Service_intlChess_Title", resourceCulture);
            }
        }
        
        public static string Qualerel_Foreground_Service_jieqi_Text {
            get {
                return ResourceManager.GetString("Qualerel_Foreground_Service_jieqi_Text", resourceCulture);
            }
        }
        
        public static string Qualerel_Foreground_Service_jieqi_Title {
            get {
                return ResourceManager.GetString("Qualerel_Foreground_Service_jieqi_Title", resourceCulture);
            }
        }
        
        public static string Qualerel_Foreground_Service_Text {
            get {
                return ResourceManager.GetString("Qualerel_Foreground_Service_Text", resourceCulture);
            }
        }
        
        public static string Qualerel_Foreground_Service_Title {
            get {
                return ResourceManager.GetString("Qualerel_Foreground_Service_Title", resourceCulture);
            }
        }
        
        public static string QualerelAlwaysTopmost {
            get {
                return ResourceManager.GetString("QualerelAlwaysTopmost", resourceCulture);
            }
        }
        
        public static string QualerelChess {
            get {
                return ResourceManager.GetString("QualerelChess", resourceCulture);
            }
        }
        
        public static string QualerelChessConnect {
            get {
                return ResourceManager.GetString("QualerelChessConnect", resourceCulture);
            }
        }
        
        public static string QualerelIntl {
            get {
                return ResourceManager.GetString("QualerelIntl", resourceCulture);
            }
        }
        
        public static string QualerelJieQi {
            get {
                return ResourceManager.GetString("QualerelJieQi", resourceCulture);
            }
        }
        
        public static string QualerelOBKDownloadUrl {
            get {
                return ResourceManager.GetString("QualerelOBKDownloadUrl", resourceCulture);
            }
        }
        
        public static string Photo_detection {
            get {
                return ResourceManager.GetString("Photo_detection", resourceCulture);
            }
        }
        
        public static string PhotoDetectNotice1 {
            get {
                return ResourceManager.GetString("PhotoDetectNotice1", resourceCulture);
            }
        }
        
        public static string PhotoDetectNotice2 {
            get {
                return ResourceManager.GetString("PhotoDetectNotice2", resourceCulture);
            }
        }
        
        public static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
        
        public static string Please_select {
            get {
                return ResourceManager.GetString("Please_select", resourceCulture);
            }
        }
        
        public static string Praise {
            get {
                return ResourceManager.GetString("Praise", resourceCulture);
            }
        }
        
        public static string PraiseNotice {
            get {
                return ResourceManager.GetString("PraiseNotice", resourceCulture);
            }
        }
        
        public static string PredefineEngine {
            get {
                return ResourceManager.GetString("PredefineEngine", resourceCulture);
            }
        }
        
        public static string PreviousLesson {
            get {
                return ResourceManager.GetString("PreviousLesson", resourceCulture);
            }
        }
        
        public static string Privacy_Policy {
            get {
                return ResourceManager.GetString("Privacy_Policy", resourceCulture);
            }
        }
        
        public static string Privacy_Policy_Menu {
            get {
                return ResourceManager.GetString("Privacy_Policy_Menu", resourceCulture);
            }
        }
        
        public static string ProductKeyFile {
            get {
                return ResourceManager.GetString("ProductKeyFile", resourceCulture);
            }
        }
        
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        public static string Program_Starts_Automatically_Resume_Last_Situation {
            get {
                return ResourceManager.GetString("Program_Starts_Automatically_Resume_Last_Situation", resourceCulture);
            }
        }
        
        public static string Protocol_Type {
            get {
                return ResourceManager.GetString("Protocol_Type", resourceCulture);
            }
        }
        
        public static string PurchaseSubscription {
            get {
                return ResourceManager.GetString("PurchaseSubscription", resourceCulture);
            }
        }
        
        public static string QueryWantDisconnect {
            get {
                return ResourceManager.GetString("QueryWantDisconnect", resourceCulture);
            }
        }
        
        public static string QueryWantExit {
            get {
                return ResourceManager.GetString("QueryWantExit", resourceCulture);
            }
        }
        
        public static string QueryWantPasteSituation {
            get {
                return ResourceManager.GetString("QueryWantPasteSituation", resourceCulture);
            }
        }
        
        public static string QueryWhichSideTurn {
            get {
                return ResourceManager.GetString("QueryWhichSideTurn", resourceCulture);
            }
        }
        
        public static string QuickModeWhenConnection {
            get {
                return ResourceManager.GetString("QuickModeWhenConnection", resourceCulture);
            }
        }
        
        public static string RapidGame {
            get {
                return ResourceManager.GetString("RapidGame", resourceCulture);
            }
        }
        
        public static string Recognition_successful {
            get {
                return ResourceManager.GetString("Recognition_successful", resourceCulture);
            }
        }
        
        public static string Recognizing {
            get {
                return ResourceManager.GetString("Recognizing", resourceCulture);
            }
        }
        
        public static string Recognizing_pls_wait {
            get {
                return ResourceManager.GetString("Recognizing_pls_wait", resourceCulture);
            }
        }
        
        public static string RecordAutoSaveFileType {
            get {
                return ResourceManager.GetString("RecordAutoSaveFileType", resourceCulture);
            }
        }
        
        public static string red_turn {
            get {
                return ResourceManager.GetString("red_turn", resourceCulture);
            }
        }
        
        public static string RedSide {
            get {
                return ResourceManager.GetString("RedSide", resourceCulture);
            }
        }
        
        public static string RedSideWin {
            get {
                return ResourceManager.GetString("RedSideWin", resourceCulture);
            }
        }
        
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        public static string Registered {
            get {
                return ResourceManager.GetString("Registered", resourceCulture);
            }
        }
        
        public static string RegisterFailed {
            get {
                return ResourceManager.GetString("RegisterFailed", resourceCulture);
            }
        }
        
        public static string RegisterKey {
            get {
                return ResourceManager.GetString("RegisterKey", resourceCulture);
            }
        }
        
        public static string RegisterSuccessful {
            get {
                return ResourceManager.GetString("RegisterSuccessful", resourceCulture);
            }
        }
        
        public static string RemainTime {
            get {
                return ResourceManager.GetString("RemainTime", resourceCulture);
            }
        }
        
        public static string ReplaceExistingBookData {
            get {
                return ResourceManager.GetString("ReplaceExistingBookData", resourceCulture);
            }
        }
        
        public static string RequestCode {
            get {
                return ResourceManager.GetString("RequestCode", resourceCulture);
            }
        }
        
        public static string resore {
            get {
                return ResourceManager.GetString("resore", resourceCulture);
            }
        }
        
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        public static string Restore_start_situation {
            get {
                return ResourceManager.GetString("Restore_start_situation", resourceCulture);
            }
        }
        
        public static string RevertUpDown {
            get {
                return ResourceManager.GetString("RevertUpDown", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAsChessManual {
            get {
                return ResourceManager.GetString("SaveAsChessManual", resourceCulture);
            }
        }
        
        public static string SaveChessManual {
            get {
                return ResourceManager.GetString("SaveChessManual", resourceCulture);
            }
        }
        
        public static string SaveChessManualCompact {
            get {
                return ResourceManager.GetString("SaveChessManualCompact", resourceCulture);
            }
        }
        
        public static string SaveExChessManual {
            get {
                return ResourceManager.GetString("SaveExChessManual", resourceCulture);
            }
        }
        
        public static string School {
            get {
                return ResourceManager.GetString("School", resourceCulture);
            }
        }
        
        public static string Score {
            get {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string Select_from_gallery {
            get {
                return ResourceManager.GetString("Select_from_gallery", resourceCulture);
            }
        }
        
        public static string SelectCnMove {
            get {
                return ResourceManager.GetString("SelectCnMove", resourceCulture);
            }
        }
        
        public static string SelectDefaultSolution {
            get {
                return ResourceManager.GetString("SelectDefaultSolution", resourceCulture);
            }
        }
        
        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        public static string SelectEngine {
            get {
                return ResourceManager.GetString("SelectEngine", resourceCulture);
            }
        }
        
        public static string SelectHighestScore {
            get {
                return ResourceManager.GetString("SelectHighestScore", resourceCulture);
            }
        }
        
        public static string SelectPaymentPeriod {
            get {
                return ResourceManager.GetString("SelectPaymentPeriod", resourceCulture);
            }
        }
        
        public static string SelectRandom {
            get {
                return ResourceManager.GetString("SelectRandom", resourceCulture);
            }
        }
        
        public static string SelectRandomScoreAsPower {
            get {
                return ResourceManager.GetString("SelectRandomScoreAsPower", resourceCulture);
            }
        }
        
        public static string SetCurrentGameTempStepTime {
            get {
                return ResourceManager.GetString("SetCurrentGameTempStepTime", resourceCulture);
            }
        }
        
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        public static string SettingAndTool {
            get {
                return ResourceManager.GetString("SettingAndTool", resourceCulture);
            }
        }
        
        public static string ShowMoveTip {
            get {
                return ResourceManager.GetString("ShowMoveTip", resourceCulture);
            }
        }
        
        public static string ShowMoveTip_Always {
            get {
                return ResourceManager.GetString("ShowMoveTip_Always", resourceCulture);
            }
        }
        
        public static string ShowMoveTip_Never {
            get {
                return ResourceManager.GetString("ShowMoveTip_Never", resourceCulture);
            }
        }
        
        public static string ShowMoveTip_OnAnalysisMode {
            get {
                return ResourceManager.GetString("ShowMoveTip_OnAnalysisMode", resourceCulture);
            }
        }
        
        public static string Situation {
            get {
                return ResourceManager.GetString("Situation", resourceCulture);
            }
        }
        
        public static string SituationManual {
            get {
                return ResourceManager.GetString("SituationManual", resourceCulture);
            }
        }
        
        public static string Software_10 {
            get {
                return ResourceManager.GetString("Software_10", resourceCulture);
            }
        }
        
        public static string Software_6 {
            get {
                return ResourceManager.GetString("Software_6", resourceCulture);
            }
        }
        
        public static string Solution_AdvancedOpition {
            get {
                return ResourceManager.GetString("Solution_AdvancedOpition", resourceCulture);
            }
        }
        
        public static string Solution_AntiDetect {
            get {
                return ResourceManager.GetString("Solution_AntiDetect", resourceCulture);
            }
        }
        
        public static string Solution_AntiDetectNeedBuy {
            get {
                return ResourceManager.GetString("Solution_AntiDetectNeedBuy", resourceCulture);
            }
        }
        
        public static string Solution_ClickToExpand {
            get {
                return ResourceManager.GetString("Solution_ClickToExpand", resourceCulture);
            }
        }
        
        public static string Solution_CustomSituation {
            get {
                return ResourceManager.GetString("Solution_CustomSituation", resourceCulture);
            }
        }
        
        public static string Solution_Discard {
            get {
                return ResourceManager.GetString("Solution_Discard", resourceCulture);
            }
        }
        
        public static string Solution_DragDropMode {
            get {
                return ResourceManager.GetString("Solution_DragDropMode", resourceCulture);
            }
        }
        
        public static string Solution_EnhanceKingDetection {
            get {
                return ResourceManager.GetString("Solution_EnhanceKingDetection", resourceCulture);
            }
        }
        
        public static string Solution_IAmRedSide {
            get {
                return ResourceManager.GetString("Solution_IAmRedSide", resourceCulture);
            }
        }
        
        public static string Solution_MaxChessColorDiff {
            get {
                return ResourceManager.GetString("Solution_MaxChessColorDiff", resourceCulture);
            }
        }
        
        public static string Solution_MaxChessColorDiff_DefaultValue {
            get {
                return ResourceManager.GetString("Solution_MaxChessColorDiff_DefaultValue", resourceCulture);
            }
        }
        
        public static string Solution_MouseDelyMultiple {
            get {
                return ResourceManager.GetString("Solution_MouseDelyMultiple", resourceCulture);
            }
        }
        
        public static string Solution_Name {
            get {
                return ResourceManager.GetString("Solution_Name", resourceCulture);
            }
        }
        
        public static string Solution_Normal {
            get {
                return ResourceManager.GetString("Solution_Normal", resourceCulture);
            }
        }
        
        public static string Solution_NormalChessPositonDiff {
            get {
                return ResourceManager.GetString("Solution_NormalChessPositonDiff", resourceCulture);
            }
        }
        
        public static string Solution_NormalChessPositonDiff_DefaultValue {
            get {
                return ResourceManager.GetString("Solution_NormalChessPositonDiff_DefaultValue", resourceCulture);
            }
        }
        
        public static string Solution_Notic {
            get {
                return ResourceManager.GetString("Solution_Notic", resourceCulture);
            }
        }
        
        public static string Solution_Save {
            get {
                return ResourceManager.GetString("Solution_Save", resourceCulture);
            }
        }
        
        public static string Solution_SimulateRealMouseClick {
            get {
                return ResourceManager.GetString("Solution_SimulateRealMouseClick", resourceCulture);
            }
        }
        
        public static string Solution_Special {
            get {
                return ResourceManager.GetString("Solution_Special", resourceCulture);
            }
        }
        
        public static string Solution_SpecialChessPositonDiff {
            get {
                return ResourceManager.GetString("Solution_SpecialChessPositonDiff", resourceCulture);
            }
        }
        
        public static string Solution_SpecialChessPositonDiff_DefaultValue {
            get {
                return ResourceManager.GetString("Solution_SpecialChessPositonDiff_DefaultValue", resourceCulture);
            }
        }
        
        public static string Solution_SpecialMinChessSimilarity {
            get {
                return ResourceManager.GetString("Solution_SpecialMinChessSimilarity", resourceCulture);
            }
        }
        
        public static string Solution_SpecialMinChessSimilarity_DefaultValue {
            get {
                return ResourceManager.GetString("Solution_SpecialMinChessSimilarity_DefaultValue", resourceCulture);
            }
        }
        
        public static string Solution_tilte {
            get {
                return ResourceManager.GetString("Solution_tilte", resourceCulture);
            }
        }
        
        public static string Solution_TopMostPFWhenConnection {
            get {
                return ResourceManager.GetString("Solution_TopMostPFWhenConnection", resourceCulture);
            }
        }
        
        public static string Solution_Type {
            get {
                return ResourceManager.GetString("Solution_Type", resourceCulture);
            }
        }
        
        public static string Solution_UseLeft {
            get {
                return ResourceManager.GetString("Solution_UseLeft", resourceCulture);
            }
        }
        
        public static string Solution_UseRight {
            get {
                return ResourceManager.GetString("Solution_UseRight", resourceCulture);
            }
        }
        
        public static string Solution_Warning_Fen_Not_Allow_Same_Chessman {
            get {
                return ResourceManager.GetString("Solution_Warning_Fen_Not_Allow_Same_Chessman", resourceCulture);
            }
        }
        
        public static string Solution_Warning_ForbiddenCharacterCode {
            get {
                return ResourceManager.GetString("Solution_Warning_ForbiddenCharacterCode", resourceCulture);
            }
        }
        
        public static string Solution_Warning_MaxColorDiff {
            get {
                return ResourceManager.GetString("Solution_Warning_MaxColorDiff", resourceCulture);
            }
        }
        
        public static string Solution_Warning_MinChessSimilarity {
            get {
                return ResourceManager.GetString("Solution_Warning_MinChessSimilarity", resourceCulture);
            }
        }
        
        public static string Solution_Warning_NormalChessPositonDiff {
            get {
                return ResourceManager.GetString("Solution_Warning_NormalChessPositonDiff", resourceCulture);
            }
        }
        
        public static string Solution_Warning_SameSolutionName {
            get {
                return ResourceManager.GetString("Solution_Warning_SameSolutionName", resourceCulture);
            }
        }
        
        public static string Solution_Warning_SituationType {
            get {
                return ResourceManager.GetString("Solution_Warning_SituationType", resourceCulture);
            }
        }
        
        public static string Solution_Warning_SolutionName {
            get {
                return ResourceManager.GetString("Solution_Warning_SolutionName", resourceCulture);
            }
        }
        
        public static string Solution_Warning_SolutionType {
            get {
                return ResourceManager.GetString("Solution_Warning_SolutionType", resourceCulture);
            }
        }
        
        public static string Solution_Warning_SpecailChessPositonDiff {
            get {
                return ResourceManager.GetString("Solution_Warning_SpecailChessPositonDiff", resourceCulture);
            }
        }
        
        public static string Solution_WidthForChess {
            get {
                return ResourceManager.GetString("Solution_WidthForChess", resourceCulture);
            }
        }
        
        public static string Start_connecting {
            get {
                return ResourceManager.GetString("Start_connecting", resourceCulture);
            }
        }
        
        public static string StartCombine {
            get {
                return ResourceManager.GetString("StartCombine", resourceCulture);
            }
        }
        
        public static string StartConvert {
            get {
                return ResourceManager.GetString("StartConvert", resourceCulture);
            }
        }
        
        public static string StartEncrypt {
            get {
                return ResourceManager.GetString("StartEncrypt", resourceCulture);
            }
        }
        
        public static string Startup_Management {
            get {
                return ResourceManager.GetString("Startup_Management", resourceCulture);
            }
        }
        
        public static string Startup_Management_Notic {
            get {
                return ResourceManager.GetString("Startup_Management_Notic", resourceCulture);
            }
        }
        
        public static string Storage_Permission {
            get {
                return ResourceManager.GetString("Storage_Permission", resourceCulture);
            }
        }
        
        public static string Storage_Permission_Notice {
            get {
                return ResourceManager.GetString("Storage_Permission_Notice", resourceCulture);
            }
        }
        
        public static string SupportDate {
            get {
                return ResourceManager.GetString("SupportDate", resourceCulture);
            }
        }
        
        public static string Take_photo {
            get {
                return ResourceManager.GetString("Take_photo", resourceCulture);
            }
        }
        
        public static string Tease {
            get {
                return ResourceManager.GetString("Tease", resourceCulture);
            }
        }
        
        public static string Temporarily_Not_Support_Score_Steps {
            get {
                return ResourceManager.GetString("Temporarily_Not_Support_Score_Steps", resourceCulture);
            }
        }
        
        public static string ThanksToInAbout {
            get {
                return ResourceManager.GetString("ThanksToInAbout", resourceCulture);
            }
        }
        
        public static string ThinkingDetail {
            get {
                return ResourceManager.GetString("ThinkingDetail", resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        public static string Timeout_Seconds {
            get {
                return ResourceManager.GetString("Timeout_Seconds", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string Toolbar {
            get {
                return ResourceManager.GetString("Toolbar", resourceCulture);
            }
        }
        
        public static string TrendChart {
            get {
                return ResourceManager.GetString("TrendChart", resourceCulture);
            }
        }
        
        public static string UnLicensedOBK {
            get {
                return ResourceManager.GetString("UnLicensedOBK", resourceCulture);
            }
        }
        
        public static string Unregistered_users_only_Saturdays_use {
            get {
                return ResourceManager.GetString("Unregistered_users_only_Saturdays_use", resourceCulture);
            }
        }
        
        public static string UpdateEndTime {
            get {
                return ResourceManager.GetString("UpdateEndTime", resourceCulture);
            }
        }
        
        public static string UpgradeEndTime {
            get {
                return ResourceManager.GetString("UpgradeEndTime", resourceCulture);
            }
        }
        
        public static string UpgradeToNewVersion {
            get {
                return ResourceManager.GetString("UpgradeToNewVersion", resourceCulture);
            }
        }
        
        public static string Use_Cloud_Engine_Opening_Library {
            get {
                return ResourceManager.GetString("Use_Cloud_Engine_Opening_Library", resourceCulture);
            }
        }
        
        public static string UseCloudBook {
            get {
                return ResourceManager.GetString("UseCloudBook", resourceCulture);
            }
        }
        
        public static string UseCloudBookFirstly {
            get {
                return ResourceManager.GetString("UseCloudBookFirstly", resourceCulture);
            }
        }
        
        public static string UseCloudCandidateMove {
            get {
                return ResourceManager.GetString("UseCloudCandidateMove", resourceCulture);
            }
        }
        
        public static string UseCloudEndMove {
            get {
                return ResourceManager.GetString("UseCloudEndMove", resourceCulture);
            }
        }
        
        public static string UseCloudNormalMove {
            get {
                return ResourceManager.GetString("UseCloudNormalMove", resourceCulture);
            }
        }
        
        public static string UsedTime {
            get {
                return ResourceManager.GetString("UsedTime", resourceCulture);
            }
        }
        
        public static string UseOBK {
            get {
                return ResourceManager.GetString("UseOBK", resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string UserEmail {
            get {
                return ResourceManager.GetString("UserEmail", resourceCulture);
            }
        }
        
        public static string UseStandaloneWindowLayoutAndPositionWhenConnect {
            get {
                return ResourceManager.GetString("UseStandaloneWindowLayoutAndPositionWhenConnect", resourceCulture);
            }
        }
        
        public static string Valid {
            get {
                return ResourceManager.GetString("Valid", resourceCulture);
            }
        }
        
        public static string ViewRegisterAndUnregisterDiff {
            get {
                return ResourceManager.GetString("ViewRegisterAndUnregisterDiff", resourceCulture);
            }
        }
        
        public static string Win {
            get {
                return ResourceManager.GetString("Win", resourceCulture);
            }
        }
        
        public static string WindowLayout {
            get {
                return ResourceManager.GetString("WindowLayout", resourceCulture);
            }
        }
        
        public static string WinRate {
            get {
                return ResourceManager.GetString("WinRate", resourceCulture);
            }
        }
        
        public static string XiangQi {
            get {
                return ResourceManager.GetString("XiangQi", resourceCulture);
            }
        }
        
        public static string YouLose {
            get {
                return ResourceManager.GetString("YouLose", resourceCulture);
            }
        }
        
        public static string YouWin {
            get {
                return ResourceManager.GetString("YouWin", resourceCulture);
            }
        }
    }
}
