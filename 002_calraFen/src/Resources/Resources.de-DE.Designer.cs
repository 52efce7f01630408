namespace calraFen.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("calraFen.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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
        public static string AddTag {
            get {
                return ResourceManager.GetString("AddTag", resourceCulture);
            }
        }
        
        public static string AllAccounts {
            get {
                return ResourceManager.GetString("AllAccounts", resourceCulture);
            }
        }
        
        public static string AlreadyAvailable {
            get {
                return ResourceManager.GetString("AlreadyAvailable", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string and {
            get {
                return ResourceManager.GetString("and", resourceCulture);
            }
        }
        
        public static string Anual {
            get {
                return ResourceManager.GetString("Anual", resourceCulture);
            }
        }
        
        public static string ApplyRuleOnAccount {
            get {
                return ResourceManager.GetString("ApplyRuleOnAccount", resourceCulture);
            }
        }
        
        public static string ApplyThisRule {
            get {
                return ResourceManager.GetString("ApplyThisRule", resourceCulture);
            }
        }
        
        public static string AskForUpdate {
            get {
                return ResourceManager.GetString("AskForUpdate", resourceCulture);
            }
        }
        
        public static string AskForUpdateTitle {
            get {
                return ResourceManager.GetString("AskForUpdateTitle", resourceCulture);
            }
        }
        
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        public static string AutoPrice {
            get {
                return ResourceManager.GetString("AutoPrice", resourceCulture);
            }
        }
        
        public static string AutoQuantity {
            get {
                return ResourceManager.GetString("AutoQuantity", resourceCulture);
            }
        }
        
        public static string Autos {
            get {
                return ResourceManager.GetString("Autos", resourceCulture);
            }
        }
        
        public static string AutoStatus {
            get {
                return ResourceManager.GetString("AutoStatus", resourceCulture);
            }
        }

        public static string Avg {
            get {
                return ResourceManager.GetString("Avg", resourceCulture);
            }
        }
        
        public static string Balance {
            get {
                return ResourceManager.GetString("Balance", resourceCulture);
            }
        }
        
        public static string BarDiagram {
            get {
                return ResourceManager.GetString("BarDiagram", resourceCulture);
            }
        }
        
        public static string Blue {
            get {
                return ResourceManager.GetString("Blue", resourceCulture);
            }
        }
        
        public static string BookedContraAccount {
            get {
                return ResourceManager.GetString("BookedContraAccount", resourceCulture);
            }
        }
        
        public static string BookedOn {
            get {
                return ResourceManager.GetString("BookedOn", resourceCulture);
            }
        }
        
        public static string BudgetForIncome {
            get {
                return ResourceManager.GetString("BudgetForIncome", resourceCulture);
            }
        }
        
        public static string BudgetForIncomeTitle {
            get {
                return ResourceManager.GetString("BudgetForIncomeTitle", resourceCulture);
            }
        }
        
        public static string CancelQuit {
            get {
                return ResourceManager.GetString("CancelQuit", resourceCulture);
            }
        }
        
        public static string CancelQuitProcess {
            get {
                return ResourceManager.GetString("CancelQuitProcess", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string CategoryNotFoundCreate {
            get {
                return ResourceManager.GetString("CategoryNotFoundCreate", resourceCulture);
            }
        }
        
        public static string CategorySelfReference {
            get {
                return ResourceManager.GetString("CategorySelfReference", resourceCulture);
            }
        }
        
        public static string ChangeWithoutRefresh {
            get {
                return ResourceManager.GetString("ChangeWithoutRefresh", resourceCulture);
            }
        }
        
        public static string CheckFailed {
            get {
                return ResourceManager.GetString("CheckFailed", resourceCulture);
            }
        }
        
        public static string ChooseToCreateNewOffsettingEntry {
            get {
                return ResourceManager.GetString("ChooseToCreateNewOffsettingEntry", resourceCulture);
            }
        }
        
        public static string CloseAccount {
            get {
                return ResourceManager.GetString("CloseAccount", resourceCulture);
            }
        }
        
        public static string CloseAccountConfirmation {
            get {
                return ResourceManager.GetString("CloseAccountConfirmation", resourceCulture);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string Colors {
            get {
                return ResourceManager.GetString("Colors", resourceCulture);
            }
        }
        
        public static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteAuto {
            get {
                return ResourceManager.GetString("ConfirmDeleteAuto", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteAutoTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteAutoTitle", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteCategory {
            get {
                return ResourceManager.GetString("ConfirmDeleteCategory", resourceCulture);
            }
        }

        public static string ConfirmEntryOverwrite {
            get {
                return ResourceManager.GetString("ConfirmEntryOverwrite", resourceCulture);
            }
        }
        
        public static string ConfirmEntryOverwriteTitle {
            get {
                return ResourceManager.GetString("ConfirmEntryOverwriteTitle", resourceCulture);
            }
        }
        
        public static string ConfirmFavoriteDelete {
            get {
                return ResourceManager.GetString("ConfirmFavoriteDelete", resourceCulture);
            }
        }
        
        public static string ConfirmTransferResolval {
            get {
                return ResourceManager.GetString("ConfirmTransferResolval", resourceCulture);
            }
        }
        
        public static string ConnectionClosed {
            get {
                return ResourceManager.GetString("ConnectionClosed", resourceCulture);
            }
        }
        
        public static string ContactNotSynced {
            get {
                return ResourceManager.GetString("ContactNotSynced", resourceCulture);
            }
        }
        
        public static string ContinueWithChanges {
            get {
                return ResourceManager.GetString("ContinueWithChanges", resourceCulture);
            }
        }
        
        public static string ContraAccount {
            get {
                return ResourceManager.GetString("ContraAccount", resourceCulture);
            }
        }
        
        public static string ContraAccountNotOpened {
            get {
                return ResourceManager.GetString("ContraAccountNotOpened", resourceCulture);
            }
        }
        
        public static string Costs {
            get {
                return ResourceManager.GetString("Costs", resourceCulture);
            }
        }
        
        public static string CreateBankContact {
            get {
                return ResourceManager.GetString("CreateBankContact", resourceCulture);
            }
        }
        
        public static string CreatedOn {
            get {
                return ResourceManager.GetString("CreatedOn", resourceCulture);
            }
        }
        
        public static string CreateNewCategory {
            get {
                return ResourceManager.GetString("CreateNewCategory", resourceCulture);
            }
        }
        
        public static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        public static string CurrentAccount {
            get {
                return ResourceManager.GetString("CurrentAccount", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string DateReset {
            get {
                return ResourceManager.GetString("DateReset", resourceCulture);
            }
        }
        
        public static string DateResetWord {
            get {
                return ResourceManager.GetString("DateResetWord", resourceCulture);
            }
        }
        
        public static string DeleteCategory {
            get {
                return ResourceManager.GetString("DeleteCategory", resourceCulture);
            }
        }

        public static string DeleteSelected {
            get {
                return ResourceManager.GetString("DeleteSelected", resourceCulture);
            }
        }
        
        public static string DeterminedBySaving {
            get {
                return ResourceManager.GetString("DeterminedBySaving", resourceCulture);
            }
        }
        
        public static string Divider {
            get {
                return ResourceManager.GetString("Divider", resourceCulture);
            }
        }
        
        public static string DownloadNow {
            get {
                return ResourceManager.GetString("DownloadNow", resourceCulture);
            }
        }
        
        public static string DueOn {
            get {
                return ResourceManager.GetString("DueOn", resourceCulture);
            }
        }
        
        public static string EnterCurrentPassword {
            get {
                return ResourceManager.GetString("EnterCurrentPassword", resourceCulture);
            }
        }
        
        public static string EnterEntryBookedDate {
            get {
                return ResourceManager.GetString("EnterEntryBookedDate", resourceCulture);
            }
        }
        
        public static string EnterValidValue {
            get {
                return ResourceManager.GetString("EnterValidValue", resourceCulture);
            }
        }
        
        public static string Entries {
            get {
                return ResourceManager.GetString("Entries", resourceCulture);
            }
        }
        
        public static string Entry {
            get {
                return ResourceManager.GetString("Entry", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorAccessingFile {
            get {
                return ResourceManager.GetString("ErrorAccessingFile", resourceCulture);
            }
        }
        
        public static string ErrorDecoding {
            get {
                return ResourceManager.GetString("ErrorDecoding", resourceCulture);
            }
        }
        
        public static string ErrorImporting {
            get {
                return ResourceManager.GetString("ErrorImporting", resourceCulture);
            }
        }
        
        public static string ErrorImportingUndoing {
            get {
                return ResourceManager.GetString("ErrorImportingUndoing", resourceCulture);
            }
        }
        
        public static string ErrorInLineColumn {
            get {
                return ResourceManager.GetString("ErrorInLineColumn", resourceCulture);
            }
        }
        
        public static string ErrorOpening {
            get {
                return ResourceManager.GetString("ErrorOpening", resourceCulture);
            }
        }
        
        public static string ErrorOpeningAccountFile {
            get {
                return ResourceManager.GetString("ErrorOpeningAccountFile", resourceCulture);
            }
        }
        
        public static string ErrorOpeningTitle {
            get {
                return ResourceManager.GetString("ErrorOpeningTitle", resourceCulture);
            }
        }
        
        public static string ErrorSaving {
            get {
                return ResourceManager.GetString("ErrorSaving", resourceCulture);
            }
        }
        
        public static string ErrorSavingConfigFile {
            get {
                return ResourceManager.GetString("ErrorSavingConfigFile", resourceCulture);
            }
        }
        
        public static string ExecuteRuleQuestions {
            get {
                return ResourceManager.GetString("ExecuteRuleQuestions", resourceCulture);
            }
        }
        
        public static string ExecuteTestFirst {
            get {
                return ResourceManager.GetString("ExecuteTestFirst", resourceCulture);
            }
        }
        public static string RequiredImportFieldsError {
            get {
                return ResourceManager.GetString("RequiredImportFieldsError", resourceCulture);
            }
        }
        
        public static string Expense {
            get {
                return ResourceManager.GetString("Expense", resourceCulture);
            }
        }
        
        public static string FatalError {
            get {
                return ResourceManager.GetString("FatalError", resourceCulture);
            }
        }
        
        public static string Favourite {
            get {
                return ResourceManager.GetString("Favourite", resourceCulture);
            }
        }
        
        public static string FileCouldNotBeFound {
            get {
                return ResourceManager.GetString("FileCouldNotBeFound", resourceCulture);
            }
        }
        
        public static string FileCouldNotBeOpenedRequried {
            get {
                return ResourceManager.GetString("FileCouldNotBeOpenedRequried", resourceCulture);
            }
        }
        
        public static string FileMissingOrNotAccessible {
            get {
                return ResourceManager.GetString("FileMissingOrNotAccessible", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string FileNotRecognized {
            get {
                return ResourceManager.GetString("FileNotRecognized", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FreeNotification {
            get {
                return ResourceManager.GetString("FreeNotification", resourceCulture);
            }
        }
        
        public static string Green {
            get {
                return ResourceManager.GetString("Green", resourceCulture);
            }
        }
        
        public static string Halfyearly {
            get {
                return ResourceManager.GetString("Halfyearly", resourceCulture);
            }
        }
        
        public static string HalfYearWithYear {
            get {
                return ResourceManager.GetString("HalfYearWithYear", resourceCulture);
            }
        }
        
        public static string HBCIImportTo {
            get {
                return ResourceManager.GetString("HBCIImportTo", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string Income {
            get {
                return ResourceManager.GetString("Income", resourceCulture);
            }
        }
        
        public static string InformationArea {
            get {
                return ResourceManager.GetString("InformationArea", resourceCulture);
            }
        }
        
        public static string InvalidAmout {
            get {
                return ResourceManager.GetString("InvalidAmout", resourceCulture);
            }
        }
        
        public static string InvalidConfigurationpath {
            get {
                return ResourceManager.GetString("InvalidConfigurationpath", resourceCulture);
            }
        }
        
        public static string AccountFileTooNew {
            get {
                return ResourceManager.GetString("AccountFileTooNew", resourceCulture);
            }
        }
        
        public static string UpdateCalraFen {
            get {
                return ResourceManager.GetString("UpdateCalraFen", resourceCulture);
            }
        }
        
        public static string InvalidFileFormat {
            get {
                return ResourceManager.GetString("InvalidFileFormat", resourceCulture);
            }
        }
        
        public static string InvalidInput {
            get {
                return ResourceManager.GetString("InvalidInput", resourceCulture);
            }
        }
        
        public static string InvalidNumbericAutoData {
            get {
                return ResourceManager.GetString("InvalidNumbericAutoData", resourceCulture);
            }
        }
        
        public static string InvalidNumbericDivider {
            get {
                return ResourceManager.GetString("InvalidNumbericDivider", resourceCulture);
            }
        }
        
        public static string InvalidNumericConversion {
            get {
                return ResourceManager.GetString("InvalidNumericConversion", resourceCulture);
            }
        }
        
        public static string InvalidTransferAccount {
            get {
                return ResourceManager.GetString("InvalidTransferAccount", resourceCulture);
            }
        }
        
        public static string Kilometer {
            get {
                return ResourceManager.GetString("Kilometer", resourceCulture);
            }
        }
        
        public static string Liter {
            get {
                return ResourceManager.GetString("Liter", resourceCulture);
            }
        }
        
        public static string LoadingBalance {
            get {
                return ResourceManager.GetString("LoadingBalance", resourceCulture);
            }
        }
        
        public static string MapAtLeastOneLine {
            get {
                return ResourceManager.GetString("MapAtLeastOneLine", resourceCulture);
            }
        }
        
        public static string MigratedEntriesToTransfers {
            get {
                return ResourceManager.GetString("MigratedEntriesToTransfers", resourceCulture);
            }
        }
        
        public static string MissingFile {
            get {
                return ResourceManager.GetString("MissingFile", resourceCulture);
            }
        }
        
        public static string MissingSelection {
            get {
                return ResourceManager.GetString("MissingSelection", resourceCulture);
            }
        }
        
        public static string MissingSupport {
            get {
                return ResourceManager.GetString("MissingSupport", resourceCulture);
            }
        }
        
        public static string MissingSync {
            get {
                return ResourceManager.GetString("MissingSync", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string Montly {
            get {
                return ResourceManager.GetString("Montly", resourceCulture);
            }
        }
        
        public static string NewAccount {
            get {
                return ResourceManager.GetString("NewAccount", resourceCulture);
            }
        }
        
        public static string NewAuto {
            get {
                return ResourceManager.GetString("NewAuto", resourceCulture);
            }
        }
        
        public static string NewBalance {
            get {
                return ResourceManager.GetString("NewBalance", resourceCulture);
            }
        }
        
        public static string NewCategory {
            get {
                return ResourceManager.GetString("NewCategory", resourceCulture);
            }
        }
        
        public static string NewOrder {
            get {
                return ResourceManager.GetString("NewOrder", resourceCulture);
            }
        }
        public static string NewRule {
            get {
                return ResourceManager.GetString("NewRule", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoBalanceResults {
            get {
                return ResourceManager.GetString("NoBalanceResults", resourceCulture);
            }
        }
        
        public static string NoCategory {
            get {
                return ResourceManager.GetString("NoCategory", resourceCulture);
            }
        }
        
        public static string NoCategoryBudget {
            get {
                return ResourceManager.GetString("NoCategoryBudget", resourceCulture);
            }
        }
        
        public static string NoCategoryFile {
            get {
                return ResourceManager.GetString("NoCategoryFile", resourceCulture);
            }
        }

        public static string NoConnectionToBank {
            get {
                return ResourceManager.GetString("NoConnectionToBank", resourceCulture);
            }
        }
        
        public static string NoContraAccountFound {
            get {
                return ResourceManager.GetString("NoContraAccountFound", resourceCulture);
            }
        }
        
        public static string NoContraEntryCreated {
            get {
                return ResourceManager.GetString("NoContraEntryCreated", resourceCulture);
            }
        }
        
        public static string NoContraWasEntryCreated {
            get {
                return ResourceManager.GetString("NoContraWasEntryCreated", resourceCulture);
            }
        }
        
        public static string NoMatchingOffsettingsEntryFound {
            get {
                return ResourceManager.GetString("NoMatchingOffsettingsEntryFound", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NoRowsToImport {
            get {
                return ResourceManager.GetString("NoRowsToImport", resourceCulture);
            }
        }
        
        public static string NoSelection {
            get {
                return ResourceManager.GetString("NoSelection", resourceCulture);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }

        public static string SpecialComment {
            get {
                return ResourceManager.GetString("SpecialComment", resourceCulture);
            }
        }
        
        public static string NoValuesAvailable {
            get {
                return ResourceManager.GetString("NoValuesAvailable", resourceCulture);
            }
        }
        
        public static string OldBalance {
            get {
                return ResourceManager.GetString("OldBalance", resourceCulture);
            }
        }
        
        public static string or {
            get {
                return ResourceManager.GetString("or", resourceCulture);
            }
        }
        
        public static string Orange {
            get {
                return ResourceManager.GetString("Orange", resourceCulture);
            }
        }
        
        public static string Orderer {
            get {
                return ResourceManager.GetString("Orderer", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string PasswordMissmatch {
            get {
                return ResourceManager.GetString("PasswordMissmatch", resourceCulture);
            }
        }
        
        public static string PasswortMissmatchEnterTwice {
            get {
                return ResourceManager.GetString("PasswortMissmatchEnterTwice", resourceCulture);
            }
        }
        
        public static string PasswortWarning {
            get {
                return ResourceManager.GetString("PasswortWarning", resourceCulture);
            }
        }
        
        public static string PieDiagram {
            get {
                return ResourceManager.GetString("PieDiagram", resourceCulture);
            }
        }
        
        public static string PieDiagramPercentage {
            get {
                return ResourceManager.GetString("PieDiagramPercentage", resourceCulture);
            }
        }
        
        public static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        public static string PricePerUnit {
            get {
                return ResourceManager.GetString("PricePerUnit", resourceCulture);
            }
        }
        
        public static string ProcessComplete {
            get {
                return ResourceManager.GetString("ProcessComplete", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string PropertiesFor {
            get {
                return ResourceManager.GetString("PropertiesFor", resourceCulture);
            }
        }
        
        public static string PropertiesOf {
            get {
                return ResourceManager.GetString("PropertiesOf", resourceCulture);
            }
        }
        
        public static string Purple {
            get {
                return ResourceManager.GetString("Purple", resourceCulture);
            }
        }
        
        public static string Purpose {
            get {
                return ResourceManager.GetString("Purpose", resourceCulture);
            }
        }
        
        public static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        public static string QuantityUnit {
            get {
                return ResourceManager.GetString("QuantityUnit", resourceCulture);
            }
        }
        
        public static string Quartal2 {
            get {
                return ResourceManager.GetString("Quartal2", resourceCulture);
            }
        }
        
        public static string Quater {
            get {
                return ResourceManager.GetString("Quater", resourceCulture);
            }
        }
        
        public static string Quaterly {
            get {
                return ResourceManager.GetString("Quaterly", resourceCulture);
            }
        }
        
        public static string QuaterWithYear {
            get {
                return ResourceManager.GetString("QuaterWithYear", resourceCulture);
            }
        }
        
        public static string Recipient {
            get {
                return ResourceManager.GetString("Recipient", resourceCulture);
            }
        }
        
        public static string RecipientOrderer {
            get {
                return ResourceManager.GetString("RecipientOrderer", resourceCulture);
            }
        }
        
        public static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
        
        public static string Verified {
            get {
                return ResourceManager.GetString("Verified", resourceCulture);
            }
        }
        
        public static string Red {
            get {
                return ResourceManager.GetString("Red", resourceCulture);
            }
        }
        
        public static string RefreshContraEntry {
            get {
                return ResourceManager.GetString("RefreshContraEntry", resourceCulture);
            }
        }
        
        public static string RefreshContraEntryTitle {
            get {
                return ResourceManager.GetString("RefreshContraEntryTitle", resourceCulture);
            }
        }
        
        public static string ReportAvgCosts {
            get {
                return ResourceManager.GetString("ReportAvgCosts", resourceCulture);
            }
        }
        
        public static string ReportAvgPerformance {
            get {
                return ResourceManager.GetString("ReportAvgPerformance", resourceCulture);
            }
        }
        
        public static string ReportBudget {
            get {
                return ResourceManager.GetString("ReportBudget", resourceCulture);
            }
        }
        
        public static string ReportCapital {
            get {
                return ResourceManager.GetString("ReportCapital", resourceCulture);
            }
        }
        
        public static string ReportCapitalTrend {
            get {
                return ResourceManager.GetString("ReportCapitalTrend", resourceCulture);
            }
        }

        public static string ReportFinanzfluss {
            get {
                return ResourceManager.GetString("ReportFinanzfluss", resourceCulture);
            }
        }
        
        public static string ReportWasserfall {
            get {
                return ResourceManager.GetString("ReportWasserfall", resourceCulture);
            }
        }
        
        public static string ReportGegenueberstellung {
            get {
                return ResourceManager.GetString("ReportGegenueberstellung", resourceCulture);
            }
        }
        
        public static string ReportNoCategory {
            get {
                return ResourceManager.GetString("ReportNoCategory", resourceCulture);
            }
        }
        
        public static string ReportsAvgIncome {
            get {
                return ResourceManager.GetString("ReportsAvgIncome", resourceCulture);
            }
        }
        
        public static string ReportsAvgSpending {
            get {
                return ResourceManager.GetString("ReportsAvgSpending", resourceCulture);
            }
        }
        
        public static string ReportsCategoryCompare {
            get {
                return ResourceManager.GetString("ReportsCategoryCompare", resourceCulture);
            }
        }
        
        public static string ReportsCategoryTrend {
            get {
                return ResourceManager.GetString("ReportsCategoryTrend", resourceCulture);
            }
        }
        
        public static string ReportsConsumptionIn {
            get {
                return ResourceManager.GetString("ReportsConsumptionIn", resourceCulture);
            }
        }

        public static string ReportsConsumptionTrend {
            get {
                return ResourceManager.GetString("ReportsConsumptionTrend", resourceCulture);
            }
        }
        
        public static string ReportsNoAuto {
            get {
                return ResourceManager.GetString("ReportsNoAuto", resourceCulture);
            }
        }
        
        public static string ReportsPerformanceIn {
            get {
                return ResourceManager.GetString("ReportsPerformanceIn", resourceCulture);
            }
        }
        
        public static string ReportSplit {
            get {
                return ResourceManager.GetString("ReportSplit", resourceCulture);
            }
        }
        
        public static string ReportSplitCategory {
            get {
                return ResourceManager.GetString("ReportSplitCategory", resourceCulture);
            }
        }
        
        public static string ReportSplitTags {
            get {
                return ResourceManager.GetString("ReportSplitTags", resourceCulture);
            }
        }
        
        public static string ReportsPricePer {
            get {
                return ResourceManager.GetString("ReportsPricePer", resourceCulture);
            }
        }
        
        public static string ReportsPriceTrend {
            get {
                return ResourceManager.GetString("ReportsPriceTrend", resourceCulture);
            }
        }
        
        public static string ReportsSaldo {
            get {
                return ResourceManager.GetString("ReportsSaldo", resourceCulture);
            }
        }
        
        public static string ReportsTrend {
            get {
                return ResourceManager.GetString("ReportsTrend", resourceCulture);
            }
        }

        public static string ReportsTrendOf {
            get {
                return ResourceManager.GetString("ReportsTrendOf", resourceCulture);
            }
        }
        
        public static string ReportTotal {
            get {
                return ResourceManager.GetString("ReportTotal", resourceCulture);
            }
        }
        
        public static string RowCouldNotBeAdded {
            get {
                return ResourceManager.GetString("RowCouldNotBeAdded", resourceCulture);
            }
        }
        
        public static string RuleContains {
            get {
                return ResourceManager.GetString("RuleContains", resourceCulture);
            }
        }
        
        public static string RuleContainsTag {
            get {
                return ResourceManager.GetString("RuleContainsTag", resourceCulture);
            }
        }
        
        public static string RuleEquals {
            get {
                return ResourceManager.GetString("RuleEquals", resourceCulture);
            }
        }
        
        public static string RuleEquals2 {
            get {
                return ResourceManager.GetString("RuleEquals2", resourceCulture);
            }
        }
        
        public static string RuleExceptContains {
            get {
                return ResourceManager.GetString("RuleExceptContains", resourceCulture);
            }
        }
        
        public static string RuleExceptContainsTag {
            get {
                return ResourceManager.GetString("RuleExceptContainsTag", resourceCulture);
            }
        }
        
        public static string RuleExceptEquals {
            get {
                return ResourceManager.GetString("RuleExceptEquals", resourceCulture);
            }
        }
        
        public static string RuleExceptEquals2 {
            get {
                return ResourceManager.GetString("RuleExceptEquals2", resourceCulture);
            }
        }
        
        public static string RuleExceptHigher {
            get {
                return ResourceManager.GetString("RuleExceptHigher", resourceCulture);
            }
        }
        
        public static string RuleExceptLower {
            get {
                return ResourceManager.GetString("RuleExceptLower", resourceCulture);
            }
        }
        
        public static string RuleExecuted {
            get {
                return ResourceManager.GetString("RuleExecuted", resourceCulture);
            }
        }
        
        public static string RuleExecutedDescription {
            get {
                return ResourceManager.GetString("RuleExecutedDescription", resourceCulture);
            }
        }
        
        public static string RuleHigher {
            get {
                return ResourceManager.GetString("RuleHigher", resourceCulture);
            }
        }
        
        public static string RuleLower {
            get {
                return ResourceManager.GetString("RuleLower", resourceCulture);
            }
        }
        
        public static string RuleWiz1Step1 {
            get {
                return ResourceManager.GetString("RuleWiz1Step1", resourceCulture);
            }
        }
        
        public static string RuleWiz1Step2 {
            get {
                return ResourceManager.GetString("RuleWiz1Step2", resourceCulture);
            }
        }
        
        public static string RuleWiz2Step1 {
            get {
                return ResourceManager.GetString("RuleWiz2Step1", resourceCulture);
            }
        }
        
        public static string RuleWiz2Step2 {
            get {
                return ResourceManager.GetString("RuleWiz2Step2", resourceCulture);
            }
        }
        
        public static string RuleWiz3Step1 {
            get {
                return ResourceManager.GetString("RuleWiz3Step1", resourceCulture);
            }
        }
        
        public static string RuleWiz3Step2 {
            get {
                return ResourceManager.GetString("RuleWiz3Step2", resourceCulture);
            }
        }
        
        public static string RuleWiz4Step1 {
            get {
                return ResourceManager.GetString("RuleWiz4Step1", resourceCulture);
            }
        }
        
        public static string RuleWiz4Step2 {
            get {
                return ResourceManager.GetString("RuleWiz4Step2", resourceCulture);
            }
        }
        
        public static string RuleWizActions {
            get {
                return ResourceManager.GetString("RuleWizActions", resourceCulture);
            }
        }
        
        public static string RuleWizCheckConditions {
            get {
                return ResourceManager.GetString("RuleWizCheckConditions", resourceCulture);
            }
        }
        
        public static string RuleWizExceptions {
            get {
                return ResourceManager.GetString("RuleWizExceptions", resourceCulture);
            }
        }
        
        public static string RuleWizFinishRule {
            get {
                return ResourceManager.GetString("RuleWizFinishRule", resourceCulture);
            }
        }
        
        public static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }
        
        public static string SaveModifiedAccount {
            get {
                return ResourceManager.GetString("SaveModifiedAccount", resourceCulture);
            }
        }
        
        public static string SearchAccount {
            get {
                return ResourceManager.GetString("SearchAccount", resourceCulture);
            }
        }
        
        public static string SearchForUpdates {
            get {
                return ResourceManager.GetString("SearchForUpdates", resourceCulture);
            }
        }
        
        public static string SecurityWarning {
            get {
                return ResourceManager.GetString("SecurityWarning", resourceCulture);
            }
        }
        
        public static string SelectAccount {
            get {
                return ResourceManager.GetString("SelectAccount", resourceCulture);
            }
        }
        
        public static string SelectAccountTitle {
            get {
                return ResourceManager.GetString("SelectAccountTitle", resourceCulture);
            }
        }
        
        public static string SelectBankContact {
            get {
                return ResourceManager.GetString("SelectBankContact", resourceCulture);
            }
        }
        
        public static string SelectBankContactTitle {
            get {
                return ResourceManager.GetString("SelectBankContactTitle", resourceCulture);
            }
        }
        
        public static string SelectBarChartToPrint {
            get {
                return ResourceManager.GetString("SelectBarChartToPrint", resourceCulture);
            }
        }
        
        public static string SelectedRows {
            get {
                return ResourceManager.GetString("SelectedRows", resourceCulture);
            }
        }
        
        public static string SelectedRowsEdit {
            get {
                return ResourceManager.GetString("SelectedRowsEdit", resourceCulture);
            }
        }
        
        public static string SelectedRowsMove {
            get {
                return ResourceManager.GetString("SelectedRowsMove", resourceCulture);
            }
        }
        
        public static string SelectedRowsWords {
            get {
                return ResourceManager.GetString("SelectedRowsWords", resourceCulture);
            }
        }
        
        public static string SelectedSum {
            get {
                return ResourceManager.GetString("SelectedSum", resourceCulture);
            }
        }
        
        public static string SelectFileFirst {
            get {
                return ResourceManager.GetString("SelectFileFirst", resourceCulture);
            }
        }
        
        public static string SelectOneColumn {
            get {
                return ResourceManager.GetString("SelectOneColumn", resourceCulture);
            }
        }
        
        public static string SelectOneEntry {
            get {
                return ResourceManager.GetString("SelectOneEntry", resourceCulture);
            }
        }
        
        public static string SetFieldTo {
            get {
                return ResourceManager.GetString("SetFieldTo", resourceCulture);
            }
        }
        
        public static string SingularIncome {
            get {
                return ResourceManager.GetString("SingularIncome", resourceCulture);
            }
        }
        
        public static string Spending {
            get {
                return ResourceManager.GetString("Spending", resourceCulture);
            }
        }
        
        public static string SpendingIncome {
            get {
                return ResourceManager.GetString("SpendingIncome", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string SupportcalraFen {
            get {
                return ResourceManager.GetString("SupportcalraFen", resourceCulture);
            }
        }
        
        public static string Tags {
            get {
                return ResourceManager.GetString("Tags", resourceCulture);
            }
        }
        
        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        public static string UnitStatus {
            get {
                return ResourceManager.GetString("UnitStatus", resourceCulture);
            }
        }
        
        public static string Unmap {
            get {
                return ResourceManager.GetString("Unmap", resourceCulture);
            }
        }
        
        public static string UpdateAvailable {
            get {
                return ResourceManager.GetString("UpdateAvailable", resourceCulture);
            }
        }
        
        public static string UsingCurrentVersion {
            get {
                return ResourceManager.GetString("UsingCurrentVersion", resourceCulture);
            }
        }
        
        public static string ValidDecimalValue {
            get {
                return ResourceManager.GetString("ValidDecimalValue", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        public static string ImportValueNotADate {
            get {
                return ResourceManager.GetString("ImportValueNotADate", resourceCulture);
            }
        }
        public static string ImportValueDoesNotFit {
            get {
                return ResourceManager.GetString("ImportValueDoesNotFit", resourceCulture);
            }
        }
        public static string ImportNoDate {
            get {
                return ResourceManager.GetString("ImportNoDate", resourceCulture);
            }
        }
        
        public static string PayPalTopUpPurpose {
            get {
                return ResourceManager.GetString("PayPalTopUpPurpose", resourceCulture);
            }
        }
        
        public static string PayPalBalanceMatches {
            get {
                return ResourceManager.GetString("PayPalBalanceMatches", resourceCulture);
            }
        }
        
        public static string PayPalBalanceDiffers {
            get {
                return ResourceManager.GetString("PayPalBalanceDiffers", resourceCulture);
            }
        }
        
        public static string PayPalBalanceOpenHolds {
            get {
                return ResourceManager.GetString("PayPalBalanceOpenHolds", resourceCulture);
            }
        }
        
        public static string PayPalReportForeignRows {
            get {
                return ResourceManager.GetString("PayPalReportForeignRows", resourceCulture);
            }
        }
        
        public static string PayPalReportNotice {
            get {
                return ResourceManager.GetString("PayPalReportNotice", resourceCulture);
            }
        }
        
        public static string PayPalCardTopUpPurpose {
            get {
                return ResourceManager.GetString("PayPalCardTopUpPurpose", resourceCulture);
            }
        }
        
        public static string PayPalCardTopUp {
            get {
                return ResourceManager.GetString("PayPalCardTopUp", resourceCulture);
            }
        }

        public static string PayPalFeePurpose {
            get {
                return ResourceManager.GetString("PayPalFeePurpose", resourceCulture);
            }
        }

        public static string PayPalWithdrawal {
            get {
                return ResourceManager.GetString("PayPalWithdrawal", resourceCulture);
            }
        }
        
        public static string PayPalTopUp {
            get {
                return ResourceManager.GetString("PayPalTopUp", resourceCulture);
            }
        }
        
        public static string ImportNoAmount {
            get {
                return ResourceManager.GetString("ImportNoAmount", resourceCulture);
            }
        }
        
        public static string ImportRowNotRead {
            get {
                return ResourceManager.GetString("ImportRowNotRead", resourceCulture);
            }
        }
        
        public static string ImportFieldProblem {
            get {
                return ResourceManager.GetString("ImportFieldProblem", resourceCulture);
            }
        }
        
        public static string ImportRowSkipped {
            get {
                return ResourceManager.GetString("ImportRowSkipped", resourceCulture);
            }
        }
        
        public static string ImportLineProblem {
            get {
                return ResourceManager.GetString("ImportLineProblem", resourceCulture);
            }
        }
        
        public static string ImportNotADate {
            get {
                return ResourceManager.GetString("ImportNotADate", resourceCulture);
            }
        }
        
        public static string ImportNotAnAmount {
            get {
                return ResourceManager.GetString("ImportNotAnAmount", resourceCulture);
            }
        }
        
        public static string ValueNotNumeric {
            get {
                return ResourceManager.GetString("ValueNotNumeric", resourceCulture);
            }
        }
        
        public static string VisitWebsite {
            get {
                return ResourceManager.GetString("VisitWebsite", resourceCulture);
            }
        }
        
        public static string WrongAssignment {
            get {
                return ResourceManager.GetString("WrongAssignment", resourceCulture);
            }
        }
        
        public static string WrongFormat {
            get {
                return ResourceManager.GetString("WrongFormat", resourceCulture);
            }
        }
        
        public static string WrongInput {
            get {
                return ResourceManager.GetString("WrongInput", resourceCulture);
            }
        }
        
        public static string WrongSelection {
            get {
                return ResourceManager.GetString("WrongSelection", resourceCulture);
            }
        }
        
        public static string HBCIWarning {
            get {
                return ResourceManager.GetString("HBCIWarning", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string WrongValue {
            get {
                return ResourceManager.GetString("WrongValue", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string Yellow {
            get {
                return ResourceManager.GetString("Yellow", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        public static string LoadStepSigningIn { get { return ResourceManager.GetString("LoadStepSigningIn", resourceCulture); } }
        public static string LoadStepOpeningFolder { get { return ResourceManager.GetString("LoadStepOpeningFolder", resourceCulture); } }
        public static string LoadStepDownloading { get { return ResourceManager.GetString("LoadStepDownloading", resourceCulture); } }
        public static string LoadStepDownloadingCount { get { return ResourceManager.GetString("LoadStepDownloadingCount", resourceCulture); } }
        public static string LoadStepReading { get { return ResourceManager.GetString("LoadStepReading", resourceCulture); } }
        public static string AlnerelErrorKeyInvalid { get { return ResourceManager.GetString("AlnerelErrorKeyInvalid", resourceCulture); } }
        public static string AlnerelErrorKeyMissing { get { return ResourceManager.GetString("AlnerelErrorKeyMissing", resourceCulture); } }
        public static string AlnerelErrorNoConnection { get { return ResourceManager.GetString("AlnerelErrorNoConnection", resourceCulture); } }
        public static string AlnerelNoAccountReference { get { return ResourceManager.GetString("AlnerelNoAccountReference", resourceCulture); } }
        public static string AlnerelErrorDialogUnsupported { get { return ResourceManager.GetString("AlnerelErrorDialogUnsupported", resourceCulture); } }
        public static string AlnerelErrorInputUnsupported { get { return ResourceManager.GetString("AlnerelErrorInputUnsupported", resourceCulture); } }
        public static string AlnerelErrorRedirectUnsupported { get { return ResourceManager.GetString("AlnerelErrorRedirectUnsupported", resourceCulture); } }
        public static string AlnerelErrorUnexpectedResponse { get { return ResourceManager.GetString("AlnerelErrorUnexpectedResponse", resourceCulture); } }
        public static string AlnerelErrorNoRedirectUrl { get { return ResourceManager.GetString("AlnerelErrorNoRedirectUrl", resourceCulture); } }
        public static string AlnerelErrorNoResult { get { return ResourceManager.GetString("AlnerelErrorNoResult", resourceCulture); } }
        public static string AlnerelErrorTicketMismatch { get { return ResourceManager.GetString("AlnerelErrorTicketMismatch", resourceCulture); } }
        public static string AlnerelErrorPollingTimeout { get { return ResourceManager.GetString("AlnerelErrorPollingTimeout", resourceCulture); } }
        public static string AlnerelErrorInvalidCredentials { get { return ResourceManager.GetString("AlnerelErrorInvalidCredentials", resourceCulture); } }
        public static string AlnerelErrorCanceled { get { return ResourceManager.GetString("AlnerelErrorCanceled", resourceCulture); } }
        public static string AlnerelErrorProvider { get { return ResourceManager.GetString("AlnerelErrorProvider", resourceCulture); } }
        public static string AlnerelErrorMaintenance { get { return ResourceManager.GetString("AlnerelErrorMaintenance", resourceCulture); } }
        public static string AlnerelErrorPeriodOutOfBounds { get { return ResourceManager.GetString("AlnerelErrorPeriodOutOfBounds", resourceCulture); } }
        public static string AlnerelErrorUnauthorized { get { return ResourceManager.GetString("AlnerelErrorUnauthorized", resourceCulture); } }
        public static string AlnerelErrorNotFound { get { return ResourceManager.GetString("AlnerelErrorNotFound", resourceCulture); } }
        public static string AlnerelErrorAccessExceeded { get { return ResourceManager.GetString("AlnerelErrorAccessExceeded", resourceCulture); } }
        public static string AlnerelErrorServiceBlocked { get { return ResourceManager.GetString("AlnerelErrorServiceBlocked", resourceCulture); } }
        public static string AlnerelErrorMissingSetup { get { return ResourceManager.GetString("AlnerelErrorMissingSetup", resourceCulture); } }
        public static string AlnerelErrorActionRequired { get { return ResourceManager.GetString("AlnerelErrorActionRequired", resourceCulture); } }
        public static string AlnerelErrorUnsupportedProduct { get { return ResourceManager.GetString("AlnerelErrorUnsupportedProduct", resourceCulture); } }
        public static string AlnerelErrorAttestation { get { return ResourceManager.GetString("AlnerelErrorAttestation", resourceCulture); } }
        public static string AlnerelErrorUnreachable { get { return ResourceManager.GetString("AlnerelErrorUnreachable", resourceCulture); } }
        public static string AlnerelErrorUnexpected { get { return ResourceManager.GetString("AlnerelErrorUnexpected", resourceCulture); } }
        public static string AlnerelErrorOther { get { return ResourceManager.GetString("AlnerelErrorOther", resourceCulture); } }
        public static string AlnerelTicketExpired { get { return ResourceManager.GetString("AlnerelTicketExpired", resourceCulture); } }
        public static string AlnerelTicketUnknownKey { get { return ResourceManager.GetString("AlnerelTicketUnknownKey", resourceCulture); } }
        public static string AlnerelTicketInvalid { get { return ResourceManager.GetString("AlnerelTicketInvalid", resourceCulture); } }
        public static string AlnerelTicketMissingKey { get { return ResourceManager.GetString("AlnerelTicketMissingKey", resourceCulture); } }
        public static string AlnerelTicketExpiredKey { get { return ResourceManager.GetString("AlnerelTicketExpiredKey", resourceCulture); } }
        public static string AlnerelTicketKeyEnvironmentMismatch { get { return ResourceManager.GetString("AlnerelTicketKeyEnvironmentMismatch", resourceCulture); } }
        public static string AlnerelTicketMismatch { get { return ResourceManager.GetString("AlnerelTicketMismatch", resourceCulture); } }
        public static string AlnerelTicketOther { get { return ResourceManager.GetString("AlnerelTicketOther", resourceCulture); } }
        public static string AlnerelEnvironmentIntegration { get { return ResourceManager.GetString("AlnerelEnvironmentIntegration", resourceCulture); } }
        public static string AlnerelEnvironmentProduction { get { return ResourceManager.GetString("AlnerelEnvironmentProduction", resourceCulture); } }

        public static string AutoCategorizedNew => ResourceManager.GetString("AutoCategorizedNew", resourceCulture);
        public static string AutoCategorizedSameRecipient => ResourceManager.GetString("AutoCategorizedSameRecipient", resourceCulture);
        public static string AutoCategoryByRule => ResourceManager.GetString("AutoCategoryByRule", resourceCulture);
        public static string AutoCategoryByHistory => ResourceManager.GetString("AutoCategoryByHistory", resourceCulture);
        public static string TransferWith => ResourceManager.GetString("TransferWith", resourceCulture);
        public static string MakeTransfers => ResourceManager.GetString("MakeTransfers", resourceCulture);
        public static string NoTransferFound => ResourceManager.GetString("NoTransferFound", resourceCulture);
        public static string TransferRecognized => ResourceManager.GetString("TransferRecognized", resourceCulture);
        public static string AutoCategoryTransfer => ResourceManager.GetString("AutoCategoryTransfer", resourceCulture);
        public static string TransfersMade => ResourceManager.GetString("TransfersMade", resourceCulture);
        public static string AutoCategoryOther => ResourceManager.GetString("AutoCategoryOther", resourceCulture);
        public static string AutoCategorizedAccount => ResourceManager.GetString("AutoCategorizedAccount", resourceCulture);
        public static string AutoCategorizeOfferChange => ResourceManager.GetString("AutoCategorizeOfferChange", resourceCulture);
        public static string AutoCategorizeOfferAccept => ResourceManager.GetString("AutoCategorizeOfferAccept", resourceCulture);
        public static string AutoCategoryByRefund => ResourceManager.GetString("AutoCategoryByRefund", resourceCulture);
        public static string AutoCategorizedAmazon => ResourceManager.GetString("AutoCategorizedAmazon", resourceCulture);
        public static string AutoCategoryByAmazon => ResourceManager.GetString("AutoCategoryByAmazon", resourceCulture);
        public static string AutoCategoryByKeyword => ResourceManager.GetString("AutoCategoryByKeyword", resourceCulture);
        public static string AutoCategorizeOfferChangeOne => ResourceManager.GetString("AutoCategorizeOfferChangeOne", resourceCulture);
        public static string PayeeRecognized => ResourceManager.GetString("PayeeRecognized", resourceCulture);
        public static string PayeeOriginalText => ResourceManager.GetString("PayeeOriginalText", resourceCulture);
        public static string PayeeRecognizedName => ResourceManager.GetString("PayeeRecognizedName", resourceCulture);
        public static string PayeeOfferOthers => ResourceManager.GetString("PayeeOfferOthers", resourceCulture);
        public static string PayeeOfferOther => ResourceManager.GetString("PayeeOfferOther", resourceCulture);
        public static string AmazonLogLine => ResourceManager.GetString("AmazonLogLine", resourceCulture);
        public static string AmazonLogEntry => ResourceManager.GetString("AmazonLogEntry", resourceCulture);
        public static string AmazonLogCategorized => ResourceManager.GetString("AmazonLogCategorized", resourceCulture);
        public static string AmazonLogAlreadySynced => ResourceManager.GetString("AmazonLogAlreadySynced", resourceCulture);
        public static string AmazonLogNoDebit => ResourceManager.GetString("AmazonLogNoDebit", resourceCulture);
        public static string AmazonLogNotFromAmazon => ResourceManager.GetString("AmazonLogNotFromAmazon", resourceCulture);
        public static string AmazonLogSeveralDebits => ResourceManager.GetString("AmazonLogSeveralDebits", resourceCulture);
        public static string AmazonLogDebitTaken => ResourceManager.GetString("AmazonLogDebitTaken", resourceCulture);
        public static string AmazonLogNotPlain => ResourceManager.GetString("AmazonLogNotPlain", resourceCulture);
        public static string AmazonLogCategoryTaken => ResourceManager.GetString("AmazonLogCategoryTaken", resourceCulture);
        public static string AmazonLogNoCategory => ResourceManager.GetString("AmazonLogNoCategory", resourceCulture);
        public static string AmazonLogItem => ResourceManager.GetString("AmazonLogItem", resourceCulture);
        public static string AmazonLogItemWithoutPath => ResourceManager.GetString("AmazonLogItemWithoutPath", resourceCulture);
        public static string AmazonLogNotDivisible => ResourceManager.GetString("AmazonLogNotDivisible", resourceCulture);
        public static string AmazonSummaryCategorized => ResourceManager.GetString("AmazonSummaryCategorized", resourceCulture);
        public static string AmazonSummaryAlreadySynced => ResourceManager.GetString("AmazonSummaryAlreadySynced", resourceCulture);
        public static string AmazonSummaryNoDebit => ResourceManager.GetString("AmazonSummaryNoDebit", resourceCulture);
        public static string AmazonSummaryNotFromAmazon => ResourceManager.GetString("AmazonSummaryNotFromAmazon", resourceCulture);
        public static string AmazonSummarySeveralDebits => ResourceManager.GetString("AmazonSummarySeveralDebits", resourceCulture);
        public static string AmazonSummaryDebitTaken => ResourceManager.GetString("AmazonSummaryDebitTaken", resourceCulture);
        public static string AmazonSummaryNotPlain => ResourceManager.GetString("AmazonSummaryNotPlain", resourceCulture);
        public static string AmazonSummaryCategoryTaken => ResourceManager.GetString("AmazonSummaryCategoryTaken", resourceCulture);
        public static string AmazonSummaryNoCategory => ResourceManager.GetString("AmazonSummaryNoCategory", resourceCulture);
        public static string AmazonSummaryNotDivisible => ResourceManager.GetString("AmazonSummaryNotDivisible", resourceCulture);
        public static string ImportProblemInLine => ResourceManager.GetString("ImportProblemInLine", resourceCulture);
        public static string ImportProblemInField => ResourceManager.GetString("ImportProblemInField", resourceCulture);

    }
}
