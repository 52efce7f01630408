namespace valbeZa.Properties {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert.
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Gibt die vom System.Resources.ResourceManager verwendete, zwischengespeicherte Instanz dieser Klasse zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("valbeZa.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Gewindes für alle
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

        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        public static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        public static string Automation {
            get {
                return ResourceManager.GetString("Automation", resourceCulture);
            }
        }
        
        public static string Balance {
            get {
                return ResourceManager.GetString("Balance", resourceCulture);
            }
        }
        
        public static string BalanceValue {
            get {
                return ResourceManager.GetString("BalanceValue", resourceCulture);
            }
        }
        
        public static string EntriesCount {
            get {
                return ResourceManager.GetString("EntriesCount", resourceCulture);
            }
        }
        
        public static string BankDetails {
            get {
                return ResourceManager.GetString("BankDetails", resourceCulture);
            }
        }
        
        public static string Budget {
            get {
                return ResourceManager.GetString("Budget", resourceCulture);
            }
        }

        public static string Budgets {
            get {
                return ResourceManager.GetString("Budgets", resourceCulture);
            }
        }

        public static string BulkEdit {
            get {
                return ResourceManager.GetString("BulkEdit", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string Capital {
            get {
                return ResourceManager.GetString("Capital", resourceCulture);
            }
        }
        
        public static string Categories {
            get {
                return ResourceManager.GetString("Categories", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloseAccountDesc {
            get {
                return ResourceManager.GetString("CloseAccountDesc", resourceCulture);
            }
        }

        public static string CloseDesc {
            get {
                return ResourceManager.GetString("CloseDesc", resourceCulture);
            }
        }
        
        public static string CloseFilter {
            get {
                return ResourceManager.GetString("CloseFilter", resourceCulture);
            }
        }
        
        public static string Comparison {
            get {
                return ResourceManager.GetString("Comparison", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string ConvertTransfers {
            get {
                return ResourceManager.GetString("ConvertTransfers", resourceCulture);
            }
        }

        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CreateRule {
            get {
                return ResourceManager.GetString("CreateRule", resourceCulture);
            }
        }
        
        public static string CSVFile {
            get {
                return ResourceManager.GetString("CSVFile", resourceCulture);
            }
        }
        
        public static string CurrentAccountName {
            get {
                return ResourceManager.GetString("CurrentAccountName", resourceCulture);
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

        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Donate {
            get {
                return ResourceManager.GetString("Donate", resourceCulture);
            }
        }
        
        public static string DueStandingOrder {
            get {
                return ResourceManager.GetString("DueStandingOrder", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string EnterValidValue {
            get {
                return ResourceManager.GetString("EnterValidValue", resourceCulture);
            }
        }

        public static string Verify {
            get {
                return ResourceManager.GetString("Verify", resourceCulture);
            }
        }

        public static string ShowNonVerified {
            get {
                return ResourceManager.GetString("ShowNonVerified", resourceCulture);
            }
        }

        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditStandingOrders {
            get {
                return ResourceManager.GetString("EditStandingOrders", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        public static string Favourite {
            get {
                return ResourceManager.GetString("Favourite", resourceCulture);
            }
        }
        
        public static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }

        public static string FilterYear {
            get {
                return ResourceManager.GetString("FilterYear", resourceCulture);
            }
        }

        public static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }

        public static string FindFavorites {
            get {
                return ResourceManager.GetString("FindFavorites", resourceCulture);
            }
        }

        public static string ContraEntrySearchRange {
            get {
                return ResourceManager.GetString("ContraEntrySearchRange", resourceCulture);
            }
        }

        public static string ContraEntrySearchRangeDays {
            get {
                return ResourceManager.GetString("ContraEntrySearchRangeDays", resourceCulture);
            }
        }

        public static string FindTransferWindowTitle {
            get {
                return ResourceManager.GetString("FindTransferWindowTitle", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }

        public static string FullYear {
            get {
                return ResourceManager.GetString("FullYear", resourceCulture);
            }
        }

        public static string FulterDate {
            get {
                return ResourceManager.GetString("FulterDate", resourceCulture);
            }
        }
        
        public static string Grouping {
            get {
                return ResourceManager.GetString("Grouping", resourceCulture);
            }
        }

        public static string HalfYear {
            get {
                return ResourceManager.GetString("HalfYear", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportError {
            get {
                return ResourceManager.GetString("ImportError", resourceCulture);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }

        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string MissingSelection {
            get {
                return ResourceManager.GetString("MissingSelection", resourceCulture);
            }
        }
        
        public static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewAccount {
            get {
                return ResourceManager.GetString("NewAccount", resourceCulture);
            }
        }
        
        public static string NewBudget {
            get {
                return ResourceManager.GetString("NewBudget", resourceCulture);
            }
        }
        
        public static string NewFromFavorite {
            get {
                return ResourceManager.GetString("NewFromFavorite", resourceCulture);
            }
        }

        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OnlineStatement {
            get {
                return ResourceManager.GetString("OnlineStatement", resourceCulture);
            }
        }
        
        public static string OpenAccount {
            get {
                return ResourceManager.GetString("OpenAccount", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string PageSetup {
            get {
                return ResourceManager.GetString("PageSetup", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }

        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string PrintDesc {
            get {
                return ResourceManager.GetString("PrintDesc", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string PropertiesDesc {
            get {
                return ResourceManager.GetString("PropertiesDesc", resourceCulture);
            }
        }
        
        public static string Protect {
            get {
                return ResourceManager.GetString("Protect", resourceCulture);
            }
        }
        
        public static string Quarter {
            get {
                return ResourceManager.GetString("Quarter", resourceCulture);
            }
        }
        
        public static string QuarterNo {
            get {
                return ResourceManager.GetString("QuarterNo", resourceCulture);
            }
        }
        
        public static string Refine {
            get {
                return ResourceManager.GetString("Refine", resourceCulture);
            }
        }

        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        public static string Reporting {
            get {
                return ResourceManager.GetString("Reporting", resourceCulture);
            }
        }

        public static string Rules {
            get {
                return ResourceManager.GetString("Rules", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        public static string SaveChart {
            get {
                return ResourceManager.GetString("SaveChart", resourceCulture);
            }
        }
        
        public static string SaveDesc {
            get {
                return ResourceManager.GetString("SaveDesc", resourceCulture);
            }
        }
        
        public static string SearchAccount {
            get {
                return ResourceManager.GetString("SearchAccount", resourceCulture);
            }
        }
        
        public static string SelectedSum {
            get {
                return ResourceManager.GetString("SelectedSum", resourceCulture);
            }
        }

        public static string SelectOneEntry {
            get {
                return ResourceManager.GetString("SelectOneEntry", resourceCulture);
            }
        }
        
        public static string ShowArchive {
            get {
                return ResourceManager.GetString("ShowArchive", resourceCulture);
            }
        }
        
        public static string StandingOrders {
            get {
                return ResourceManager.GetString("StandingOrders", resourceCulture);
            }
        }
        
        public static string SplitEntryWindowTitle {
            get {
                return ResourceManager.GetString("SplitEntryWindowTitle", resourceCulture);
            }
        }

        public static string Purpose {
            get {
                return ResourceManager.GetString("Purpose", resourceCulture);
            }
        }

        public static string AddSplitPosition {
            get {
                return ResourceManager.GetString("AddSplitPosition", resourceCulture);
            }
        }

        public static string RemoveSplitPosition {
            get {
                return ResourceManager.GetString("RemoveSplitPosition", resourceCulture);
            }
        }

        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string TableOverview {
            get {
                return ResourceManager.GetString("TableOverview", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        
        public static string Trend {
            get {
                return ResourceManager.GetString("Trend", resourceCulture);
            }
        }
        
        public static string Vehicle {
            get {
                return ResourceManager.GetString("Vehicle", resourceCulture);
            }
        }
        
        public static string Vehicles {
            get {
                return ResourceManager.GetString("Vehicles", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string EmptyCategories {
            get {
                return ResourceManager.GetString("EmptyCategories", resourceCulture);
            }
        }
        
        public static string MonthOverview {
            get {
                return ResourceManager.GetString("MonthOverview", resourceCulture);
            }
        }

        public static string MonthOverviewWindowTitle {
            get {
                return ResourceManager.GetString("MonthOverviewWindowTitle", resourceCulture);
            }
        }
        
        public static string Income {
            get {
                return ResourceManager.GetString("Income", resourceCulture);
            }
        }
        
        public static string Expenses {
            get {
                return ResourceManager.GetString("Expenses", resourceCulture);
            }
        }
        
        public static string Transfers {
            get {
                return ResourceManager.GetString("Transfers", resourceCulture);
            }
        }

        public static string Entry {
            get {
                return ResourceManager.GetString("Entry", resourceCulture);
            }
        }

        public static string Entries {
            get {
                return ResourceManager.GetString("Entries", resourceCulture);
            }
        }
        
        public static string AccountsOverview {
            get {
                return ResourceManager.GetString("AccountsOverview", resourceCulture);
            }
        }
        
        public static string ContraAccount {
            get {
                return ResourceManager.GetString("ContraAccount", resourceCulture);
            }
        }
        
        public static string Recipient {
            get {
                return ResourceManager.GetString("Recipient", resourceCulture);
            }
        }

        public static string Orderer {
            get {
                return ResourceManager.GetString("Orderer", resourceCulture);
            }
        }

        public static string UnitStatus {
            get {
                return ResourceManager.GetString("UnitStatus", resourceCulture);
            }
        }

        public static string QuantityUnit {
            get {
                return ResourceManager.GetString("QuantityUnit", resourceCulture);
            }
        }
        
        public static string PricePerUnit {
            get {
                return ResourceManager.GetString("PricePerUnit", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        public static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        public static string InvalidAmout {
            get {
                return ResourceManager.GetString("InvalidAmout", resourceCulture);
            }
        }
        
        public static string ValidDecimalValue {
            get {
                return ResourceManager.GetString("ValidDecimalValue", resourceCulture);
            }
        }
        
        public static string WrongValue {
            get {
                return ResourceManager.GetString("WrongValue", resourceCulture);
            }
        }
        
        public static string WrongInput {
            get {
                return ResourceManager.GetString("WrongInput", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string InvalidInput {
            get {
                return ResourceManager.GetString("InvalidInput", resourceCulture);
            }
        }

        public static string InvalidTransferAccount {
            get {
                return ResourceManager.GetString("InvalidTransferAccount", resourceCulture);
            }
        }

        public static string InvalidNumericConversion {
            get {
                return ResourceManager.GetString("InvalidNumericConversion", resourceCulture);
            }
        }

        public static string CategoryNotFoundCreate {
            get {
                return ResourceManager.GetString("CategoryNotFoundCreate", resourceCulture);
            }
        }
        
        public static string CreateNewCategory {
            get {
                return ResourceManager.GetString("CreateNewCategory", resourceCulture);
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

        public static string ContraEntryDateInvalid {
            get {
                return ResourceManager.GetString("ContraEntryDateInvalid", resourceCulture);
            }
        }
        
        public static string ContraEntryBookedAt {
            get {
                return ResourceManager.GetString("ContraEntryBookedAt", resourceCulture);
            }
        }

        public static string InvalidNumbericAutoData {
            get {
                return ResourceManager.GetString("InvalidNumbericAutoData", resourceCulture);
            }
        }

        public static string NoContraAccountFound {
            get {
                return ResourceManager.GetString("NoContraAccountFound", resourceCulture);
            }
        }

        public static string ContraAccountNotOpened {
            get {
                return ResourceManager.GetString("ContraAccountNotOpened", resourceCulture);
            }
        }

        public static string CreateContraEntry {
            get {
                return ResourceManager.GetString("CreateContraEntry", resourceCulture);
            }
        }

        public static string ChooseToCreateNewOffsettingEntry {
            get {
                return ResourceManager.GetString("ChooseToCreateNewOffsettingEntry", resourceCulture);
            }
        }
        
        public static string NoMatchingOffsettingsEntryFound {
            get {
                return ResourceManager.GetString("NoMatchingOffsettingsEntryFound", resourceCulture);
            }
        }

        public static string Red {
            get {
                return ResourceManager.GetString("Red", resourceCulture);
            }
        }

        public static string Blue {
            get {
                return ResourceManager.GetString("Blue", resourceCulture);
            }
        }

        public static string Yellow {
            get {
                return ResourceManager.GetString("Yellow", resourceCulture);
            }
        }

        public static string Green {
            get {
                return ResourceManager.GetString("Green", resourceCulture);
            }
        }
        
        public static string Orange {
            get {
                return ResourceManager.GetString("Orange", resourceCulture);
            }
        }

        public static string Purple {
            get {
                return ResourceManager.GetString("Purple", resourceCulture);
            }
        }
        
        public static string Discard {
            get {
                return ResourceManager.GetString("Discard", resourceCulture);
            }
        }

        public static string SaveFilesWindowTitle {
            get {
                return ResourceManager.GetString("SaveFilesWindowTitle", resourceCulture);
            }
        }

        public static string SaveFilesLabel {
            get {
                return ResourceManager.GetString("SaveFilesLabel", resourceCulture);
            }
        }

        public static string SelectAccountWindowTitle {
            get {
                return ResourceManager.GetString("SelectAccountWindowTitle", resourceCulture);
            }
        }

        public static string SelectAccountDescription {
            get {
                return ResourceManager.GetString("SelectAccountDescription", resourceCulture);
            }
        }

        public static string SelectAccountTargetAccount {
            get {
                return ResourceManager.GetString("SelectAccountTargetAccount", resourceCulture);
            }
        }

        public static string PasswordWindowTitle {
            get {
                return ResourceManager.GetString("PasswordWindowTitle", resourceCulture);
            }
        }

        public static string PasswordDefaultInfo {
            get {
                return ResourceManager.GetString("PasswordDefaultInfo", resourceCulture);
            }
        }

        public static string PrintOptionsWindowTitle {
            get {
                return ResourceManager.GetString("PrintOptionsWindowTitle", resourceCulture);
            }
        }

        public static string PrintOptionsInfo {
            get {
                return ResourceManager.GetString("PrintOptionsInfo", resourceCulture);
            }
        }

        public static string PrintOptionsOpenFile {
            get {
                return ResourceManager.GetString("PrintOptionsOpenFile", resourceCulture);
            }
        }

        public static string PrintOptionsSelectionOnly {
            get {
                return ResourceManager.GetString("PrintOptionsSelectionOnly", resourceCulture);
            }
        }
        
        public static string PrintOptionsIncludeGrouping {
            get {
                return ResourceManager.GetString("PrintOptionsIncludeGrouping", resourceCulture);
            }
        }
        
        public static string PrintOptionsSaveDialogFilter {
            get {
                return ResourceManager.GetString("PrintOptionsSaveDialogFilter", resourceCulture);
            }
        }
        
        public static string PrintOptionsSaveDialogTitle {
            get {
                return ResourceManager.GetString("PrintOptionsSaveDialogTitle", resourceCulture);
            }
        }
        
        public static string OptionsWindowTitle {
            get {
                return ResourceManager.GetString("OptionsWindowTitle", resourceCulture);
            }
        }
        
        public static string TabGeneralOptions {
            get {
                return ResourceManager.GetString("TabGeneralOptions", resourceCulture);
            }
        }
        
        public static string TabVehicles {
            get {
                return ResourceManager.GetString("TabVehicles", resourceCulture);
            }
        }

        public static string TabRules {
            get {
                return ResourceManager.GetString("TabRules", resourceCulture);
            }
        }

        public static string ListSettingsHeader {
            get {
                return ResourceManager.GetString("ListSettingsHeader", resourceCulture);
            }
        }

        public static string GeneralHeader {
            get {
                return ResourceManager.GetString("GeneralHeader", resourceCulture);
            }
        }

        public static string ShowEntriesGrouped {
            get {
                return ResourceManager.GetString("ShowEntriesGrouped", resourceCulture);
            }
        }

        public static string AlternateRowColors {
            get {
                return ResourceManager.GetString("AlternateRowColors", resourceCulture);
            }
        }

        public static string ShowSplitInput {
            get {
                return ResourceManager.GetString("ShowSplitInput", resourceCulture);
            }
        }
        
        public static string DetermineByCategory {
            get {
                return ResourceManager.GetString("DetermineByCategory", resourceCulture);
            }
        }
        
        public static string NotifyUpdates {
            get {
                return ResourceManager.GetString("NotifyUpdates", resourceCulture);
            }
        }

        public static string ShareDiagnostics {
            get {
                return ResourceManager.GetString("ShareDiagnostics", resourceCulture);
            }
        }

        public static string DarkModeLabel {
            get {
                return ResourceManager.GetString("DarkModeLabel", resourceCulture);
            }
        }

        public static string DarkModeRestartHint {
            get {
                return ResourceManager.GetString("DarkModeRestartHint", resourceCulture);
            }
        }

        public static string LanguageLabel {
            get {
                return ResourceManager.GetString("LanguageLabel", resourceCulture);
            }
        }

        public static string VisibleColumnsLabel {
            get {
                return ResourceManager.GetString("VisibleColumnsLabel", resourceCulture);
            }
        }

        public static string AutoCategorizeLabel {
            get {
                return ResourceManager.GetString("AutoCategorizeLabel", resourceCulture);
            }
        }

        public static string AutoCategories {
            get {
                return ResourceManager.GetString("AutoCategories", resourceCulture);
            }
        }

        public static string CategoryOfferAccept {
            get {
                return ResourceManager.GetString("CategoryOfferAccept", resourceCulture);
            }
        }

        public static string CategoryOfferDismiss {
            get {
                return ResourceManager.GetString("CategoryOfferDismiss", resourceCulture);
            }
        }

        public static string CategoryOfferShow {
            get {
                return ResourceManager.GetString("CategoryOfferShow", resourceCulture);
            }
        }

        public static string CategoryConfirm {
            get {
                return ResourceManager.GetString("CategoryConfirm", resourceCulture);
            }
        }

        public static string CategoryNone {
            get {
                return ResourceManager.GetString("CategoryNone", resourceCulture);
            }
        }

        public static string CategoriesConfirmed {
            get {
                return ResourceManager.GetString("CategoriesConfirmed", resourceCulture);
            }
        }

        public static string CategoriesRemoved {
            get {
                return ResourceManager.GetString("CategoriesRemoved", resourceCulture);
            }
        }

        public static string SetCategoryMenu {
            get {
                return ResourceManager.GetString("SetCategoryMenu", resourceCulture);
            }
        }

        public static string CategorySearchHint {
            get {
                return ResourceManager.GetString("CategorySearchHint", resourceCulture);
            }
        }

        public static string MergeCategoriesTitle {
            get {
                return ResourceManager.GetString("MergeCategoriesTitle", resourceCulture);
            }
        }

        public static string NewNameLabel {
            get {
                return ResourceManager.GetString("NewNameLabel", resourceCulture);
            }
        }

        public static string IncomeType {
            get {
                return ResourceManager.GetString("IncomeType", resourceCulture);
            }
        }

        public static string ExpenseType {
            get {
                return ResourceManager.GetString("ExpenseType", resourceCulture);
            }
        }

        public static string SubcategoryOf {
            get {
                return ResourceManager.GetString("SubcategoryOf", resourceCulture);
            }
        }

        public static string MonthlyBudget {
            get {
                return ResourceManager.GetString("MonthlyBudget", resourceCulture);
            }
        }

        public static string KeywordsLabel {
            get {
                return ResourceManager.GetString("KeywordsLabel", resourceCulture);
            }
        }

        public static string NameLabel {
            get {
                return ResourceManager.GetString("NameLabel", resourceCulture);
            }
        }

        public static string and {
            get {
                return ResourceManager.GetString("and", resourceCulture);
            }
        }

        public static string or {
            get {
                return ResourceManager.GetString("or", resourceCulture);
            }
        }
        
        public static string ApplyRuleOnAccount {
            get {
                return ResourceManager.GetString("ApplyRuleOnAccount", resourceCulture);
            }
        }

        public static string ExecuteRuleQuestions {
            get {
                return ResourceManager.GetString("ExecuteRuleQuestions", resourceCulture);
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

        public static string RuleWizCheckConditions {
            get {
                return ResourceManager.GetString("RuleWizCheckConditions", resourceCulture);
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

        public static string RuleWizActions {
            get {
                return ResourceManager.GetString("RuleWizActions", resourceCulture);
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

        public static string RuleWizExceptions {
            get {
                return ResourceManager.GetString("RuleWizExceptions", resourceCulture);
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
        
        public static string RuleWizFinishRule {
            get {
                return ResourceManager.GetString("RuleWizFinishRule", resourceCulture);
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
        
        public static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }

        public static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }
        
        public static string UsageUnitLabel {
            get {
                return ResourceManager.GetString("UsageUnitLabel", resourceCulture);
            }
        }

        public static string MergeNameRequired {
            get {
                return ResourceManager.GetString("MergeNameRequired", resourceCulture);
            }
        }

        public static string RulesWizardTitle {
            get {
                return ResourceManager.GetString("RulesWizardTitle", resourceCulture);
            }
        }

        public static string ValueInputTitle {
            get {
                return ResourceManager.GetString("ValueInputTitle", resourceCulture);
            }
        }

        public static string TagInputTitle {
            get {
                return ResourceManager.GetString("TagInputTitle", resourceCulture);
            }
        }

        public static string ValueLabel {
            get {
                return ResourceManager.GetString("ValueLabel", resourceCulture);
            }
        }

        public static string TagLabel {
            get {
                return ResourceManager.GetString("TagLabel", resourceCulture);
            }
        }

        public static string MultiValueHint {
            get {
                return ResourceManager.GetString("MultiValueHint", resourceCulture);
            }
        }
        
        public static string WizardBack {
            get {
                return ResourceManager.GetString("WizardBack", resourceCulture);
            }
        }
        
        public static string WizardNext {
            get {
                return ResourceManager.GetString("WizardNext", resourceCulture);
            }
        }
        
        public static string WizardFinish {
            get {
                return ResourceManager.GetString("WizardFinish", resourceCulture);
            }
        }

        public static string EnableManual {
            get {
                return ResourceManager.GetString("EnableManual", resourceCulture);
            }
        }

        public static string EnableImport {
            get {
                return ResourceManager.GetString("EnableImport", resourceCulture);
            }
        }
        
        public static string EnableDownload {
            get {
                return ResourceManager.GetString("EnableDownload", resourceCulture);
            }
        }

        public static string ExecuteRuleNow {
            get {
                return ResourceManager.GetString("ExecuteRuleNow", resourceCulture);
            }
        }

        public static string RuleDescriptionStep {
            get {
                return ResourceManager.GetString("RuleDescriptionStep", resourceCulture);
            }
        }
        
        public static string OrderWindowTitle {
            get {
                return ResourceManager.GetString("OrderWindowTitle", resourceCulture);
            }
        }

        public static string OrderYearlyIncomplete {
            get {
                return ResourceManager.GetString("OrderYearlyIncomplete", resourceCulture);
            }
        }

        public static string OrderApplyWindowTitle {
            get {
                return ResourceManager.GetString("OrderApplyWindowTitle", resourceCulture);
            }
        }

        public static string OrderApplyQuestion {
            get {
                return ResourceManager.GetString("OrderApplyQuestion", resourceCulture);
            }
        }

        public static string OrderApplyAutoAdd {
            get {
                return ResourceManager.GetString("OrderApplyAutoAdd", resourceCulture);
            }
        }

        public static string OrderApplyAdd {
            get {
                return ResourceManager.GetString("OrderApplyAdd", resourceCulture);
            }
        }

        public static string OrderApplySkip {
            get {
                return ResourceManager.GetString("OrderApplySkip", resourceCulture);
            }
        }

        public static string NewOrder {
            get {
                return ResourceManager.GetString("NewOrder", resourceCulture);
            }
        }
        
        public static string PropertiesOf {
            get {
                return ResourceManager.GetString("PropertiesOf", resourceCulture);
            }
        }
        
        public static string DateReset {
            get {
                return ResourceManager.GetString("DateReset", resourceCulture);
            }
        }
        
        public static string AccountPropertiesWindowTitle {
            get {
                return ResourceManager.GetString("AccountPropertiesWindowTitle", resourceCulture);
            }
        }
        
        public static string AccountPropSectionExtended {
            get {
                return ResourceManager.GetString("AccountPropSectionExtended", resourceCulture);
            }
        }
        
        public static string AccountPropName {
            get {
                return ResourceManager.GetString("AccountPropName", resourceCulture);
            }
        }
        
        public static string AccountPropHolder {
            get {
                return ResourceManager.GetString("AccountPropHolder", resourceCulture);
            }
        }
        
        public static string AccountPropType {
            get {
                return ResourceManager.GetString("AccountPropType", resourceCulture);
            }
        }
        
        public static string AccountPropInitialValue {
            get {
                return ResourceManager.GetString("AccountPropInitialValue", resourceCulture);
            }
        }
        
        public static string AccountPropCurrency {
            get {
                return ResourceManager.GetString("AccountPropCurrency", resourceCulture);
            }
        }
        
        public static string AccountPropClosed {
            get {
                return ResourceManager.GetString("AccountPropClosed", resourceCulture);
            }
        }
        
        public static string AccountPropPosition {
            get {
                return ResourceManager.GetString("AccountPropPosition", resourceCulture);
            }
        }
        
        public static string AccountPropFile {
            get {
                return ResourceManager.GetString("AccountPropFile", resourceCulture);
            }
        }

        public static string AccountPropUsePWD {
            get {
                return ResourceManager.GetString("AccountPropUsePWD", resourceCulture);
            }
        }

        public static string AccountPropPassword {
            get {
                return ResourceManager.GetString("AccountPropPassword", resourceCulture);
            }
        }
        
        public static string AccountPropPasswordRepeat {
            get {
                return ResourceManager.GetString("AccountPropPasswordRepeat", resourceCulture);
            }
        }
        
        public static string AccountPropBank {
            get {
                return ResourceManager.GetString("AccountPropBank", resourceCulture);
            }
        }

        public static string AccountPropSearchBank {
            get {
                return ResourceManager.GetString("AccountPropSearchBank", resourceCulture);
            }
        }
        
        public static string AccountPropHbciSection {
            get {
                return ResourceManager.GetString("AccountPropHbciSection", resourceCulture);
            }
        }
        
        public static string AccountPropTanMethod {
            get {
                return ResourceManager.GetString("AccountPropTanMethod", resourceCulture);
            }
        }
        
        public static string AccountPropTanMedium {
            get {
                return ResourceManager.GetString("AccountPropTanMedium", resourceCulture);
            }
        }
        
        public static string AccountPropHbciFootnote {
            get {
                return ResourceManager.GetString("AccountPropHbciFootnote", resourceCulture);
            }
        }

        public static string DeterminedBySaving {
            get {
                return ResourceManager.GetString("DeterminedBySaving", resourceCulture);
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
        
        public static string SecurityWarning {
            get {
                return ResourceManager.GetString("SecurityWarning", resourceCulture);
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
        
        public static string InfoWindowTitle {
            get {
                return ResourceManager.GetString("InfoWindowTitle", resourceCulture);
            }
        }
        
        public static string InfoVisitLink {
            get {
                return ResourceManager.GetString("InfoVisitLink", resourceCulture);
            }
        }
        
        public static string InfoLicenseText {
            get {
                return ResourceManager.GetString("InfoLicenseText", resourceCulture);
            }
        }

        public static string UpdateCheckDescription {
            get {
                return ResourceManager.GetString("UpdateCheckDescription", resourceCulture);
            }
        }

        public static string UpdateCheckNow {
            get {
                return ResourceManager.GetString("UpdateCheckNow", resourceCulture);
            }
        }

        public static string SearchForUpdates {
            get {
                return ResourceManager.GetString("SearchForUpdates", resourceCulture);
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

        public static string CheckFailed {
            get {
                return ResourceManager.GetString("CheckFailed", resourceCulture);
            }
        }

        public static string DownloadNow {
            get {
                return ResourceManager.GetString("DownloadNow", resourceCulture);
            }
        }
        
        public static string VisitWebsite {
            get {
                return ResourceManager.GetString("VisitWebsite", resourceCulture);
            }
        }
        
        public static string IconsBy {
            get {
                return ResourceManager.GetString("IconsBy", resourceCulture);
            }
        }

        public static string FindOldVersionWindowTitle {
            get {
                return ResourceManager.GetString("FindOldVersionWindowTitle", resourceCulture);
            }
        }

        public static string FindOldVersionInstruction {
            get {
                return ResourceManager.GetString("FindOldVersionInstruction", resourceCulture);
            }
        }

        public static string FindOldVersionPathLabel {
            get {
                return ResourceManager.GetString("FindOldVersionPathLabel", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string Anual {
            get {
                return ResourceManager.GetString("Anual", resourceCulture);
            }
        }

        public static string UpdateNoticeText {
            get {
                return ResourceManager.GetString("UpdateNoticeText", resourceCulture);
            }
        }

        public static string UpdateNoticeTitle {
            get {
                return ResourceManager.GetString("UpdateNoticeTitle", resourceCulture);
            }
        }
        
        public static string Avg {
            get {
                return ResourceManager.GetString("Avg", resourceCulture);
            }
        }

        public static string Colors {
            get {
                return ResourceManager.GetString("Colors", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmTransferResolval {
            get {
                return ResourceManager.GetString("ConfirmTransferResolval", resourceCulture);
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
        
        public static string DeleteSelected {
            get {
                return ResourceManager.GetString("DeleteSelected", resourceCulture);
            }
        }

        public static string EnterCurrentPassword {
            get {
                return ResourceManager.GetString("EnterCurrentPassword", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string FreeNotification {
            get {
                return ResourceManager.GetString("FreeNotification", resourceCulture);
            }
        }
        
        public static string Halfyearly {
            get {
                return ResourceManager.GetString("Halfyearly", resourceCulture);
            }
        }

        public static string DuplicatesTitle {
            get {
                return ResourceManager.GetString("DuplicatesTitle", resourceCulture);
            }
        }

        public static string DuplicatesNone {
            get {
                return ResourceManager.GetString("DuplicatesNone", resourceCulture);
            }
        }

        public static string BalanceMatchesBank {
            get {
                return ResourceManager.GetString("BalanceMatchesBank", resourceCulture);
            }
        }

        public static string BalanceDiffersFromBank {
            get {
                return ResourceManager.GetString("BalanceDiffersFromBank", resourceCulture);
            }
        }

        public static string BalanceDetails {
            get {
                return ResourceManager.GetString("BalanceDetails", resourceCulture);
            }
        }

        public static string BalanceAfterImport {
            get {
                return ResourceManager.GetString("BalanceAfterImport", resourceCulture);
            }
        }

        public static string BalanceDifferenceHint {
            get {
                return ResourceManager.GetString("BalanceDifferenceHint", resourceCulture);
            }
        }
        
        public static string MigratedEntriesToTransfers {
            get {
                return ResourceManager.GetString("MigratedEntriesToTransfers", resourceCulture);
            }
        }
        
        public static string Montly {
            get {
                return ResourceManager.GetString("Montly", resourceCulture);
            }
        }
        
        public static string NoCategoryBudget {
            get {
                return ResourceManager.GetString("NoCategoryBudget", resourceCulture);
            }
        }
        
        public static string NoSelection {
            get {
                return ResourceManager.GetString("NoSelection", resourceCulture);
            }
        }
        
        public static string Quaterly {
            get {
                return ResourceManager.GetString("Quaterly", resourceCulture);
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
        
        public static string ReportTotal {
            get {
                return ResourceManager.GetString("ReportTotal", resourceCulture);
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
        
        public static string SupportcalraFen {
            get {
                return ResourceManager.GetString("SupportcalraFen", resourceCulture);
            }
        }

        public static string OsSupportTitle {
            get {
                return ResourceManager.GetString("OsSupportTitle", resourceCulture);
            }
        }

        public static string OsSupportMessageEol {
            get {
                return ResourceManager.GetString("OsSupportMessageEol", resourceCulture);
            }
        }

        public static string OsSupportMessageEsu {
            get {
                return ResourceManager.GetString("OsSupportMessageEsu", resourceCulture);
            }
        }
        
        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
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
        
        public static string Autos {
            get {
                return ResourceManager.GetString("Autos", resourceCulture);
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
        
        public static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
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

        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }

        public static string ContinueWithChanges {
            get {
                return ResourceManager.GetString("ContinueWithChanges", resourceCulture);
            }
        }

        public static string DeleteCategory {
            get {
                return ResourceManager.GetString("DeleteCategory", resourceCulture);
            }
        }
        
        public static string Divider {
            get {
                return ResourceManager.GetString("Divider", resourceCulture);
            }
        }
        
        public static string ErrorAccessingFile {
            get {
                return ResourceManager.GetString("ErrorAccessingFile", resourceCulture);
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
        
        public static string ExecuteTestFirst {
            get {
                return ResourceManager.GetString("ExecuteTestFirst", resourceCulture);
            }
        }

        public static string FileMissingOrNotAccessible {
            get {
                return ResourceManager.GetString("FileMissingOrNotAccessible", resourceCulture);
            }
        }
        
        public static string HBCIImportTo {
            get {
                return ResourceManager.GetString("HBCIImportTo", resourceCulture);
            }
        }
        
        public static string AlnerelImportTo {
            get {
                return ResourceManager.GetString("AlnerelImportTo", resourceCulture);
            }
        }

        public static string HBCIWarning {
            get {
                return ResourceManager.GetString("HBCIWarning", resourceCulture);
            }
        }
        
        public static string HalfYearWithYear {
            get {
                return ResourceManager.GetString("HalfYearWithYear", resourceCulture);
            }
        }
        
        public static string InvalidNumbericDivider {
            get {
                return ResourceManager.GetString("InvalidNumbericDivider", resourceCulture);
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
        
        public static string MapAtLeastOneLine {
            get {
                return ResourceManager.GetString("MapAtLeastOneLine", resourceCulture);
            }
        }
        
        public static string MissingFile {
            get {
                return ResourceManager.GetString("MissingFile", resourceCulture);
            }
        }
        
        public static string NewAuto {
            get {
                return ResourceManager.GetString("NewAuto", resourceCulture);
            }
        }

        public static string NewCategory {
            get {
                return ResourceManager.GetString("NewCategory", resourceCulture);
            }
        }

        public static string NoRowsToImport {
            get {
                return ResourceManager.GetString("NoRowsToImport", resourceCulture);
            }
        }

        public static string NoValuesAvailable {
            get {
                return ResourceManager.GetString("NoValuesAvailable", resourceCulture);
            }
        }

        public static string ProcessComplete {
            get {
                return ResourceManager.GetString("ProcessComplete", resourceCulture);
            }
        }
        
        public static string PropertiesFor {
            get {
                return ResourceManager.GetString("PropertiesFor", resourceCulture);
            }
        }

        public static string QuaterWithYear {
            get {
                return ResourceManager.GetString("QuaterWithYear", resourceCulture);
            }
        }

        public static string RequiredImportFieldsError {
            get {
                return ResourceManager.GetString("RequiredImportFieldsError", resourceCulture);
            }
        }
        
        public static string SelectBarChartToPrint {
            get {
                return ResourceManager.GetString("SelectBarChartToPrint", resourceCulture);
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

        public static string Unmap {
            get {
                return ResourceManager.GetString("Unmap", resourceCulture);
            }
        }

        public static string ValueNotNumeric {
            get {
                return ResourceManager.GetString("ValueNotNumeric", resourceCulture);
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

        public static string WrongSelection {
            get {
                return ResourceManager.GetString("WrongSelection", resourceCulture);
            }
        }

        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string ImportWizardOpenFile {
            get {
                return ResourceManager.GetString("ImportWizardOpenFile", resourceCulture);
            }
        }
        
        public static string ImportWizardAssign {
            get {
                return ResourceManager.GetString("ImportWizardAssign", resourceCulture);
            }
        }
        
        public static string ImportWizardRemove {
            get {
                return ResourceManager.GetString("ImportWizardRemove", resourceCulture);
            }
        }
        
        public static string ImportWizardApplyFormat {
            get {
                return ResourceManager.GetString("ImportWizardApplyFormat", resourceCulture);
            }
        }
        
        public static string ImportWizardSourceFile {
            get {
                return ResourceManager.GetString("ImportWizardSourceFile", resourceCulture);
            }
        }
        
        public static string ImportWizardIntro {
            get {
                return ResourceManager.GetString("ImportWizardIntro", resourceCulture);
            }
        }
       
        public static string ImportWizardSourceFileData {
            get {
                return ResourceManager.GetString("ImportWizardSourceFileData", resourceCulture);
            }
        }

        public static string ImportWizardFormatOptions {
            get {
                return ResourceManager.GetString("ImportWizardFormatOptions", resourceCulture);
            }
        }

        public static string ImportWizardFieldMapping {
            get {
                return ResourceManager.GetString("ImportWizardFieldMapping", resourceCulture);
            }
        }

        public static string ImportWizardProtocol {
            get {
                return ResourceManager.GetString("ImportWizardProtocol", resourceCulture);
            }
        }

        public static string ImportWizardResult {
            get {
                return ResourceManager.GetString("ImportWizardResult", resourceCulture);
            }
        }

        public static string ImportWizardColumnSeparator {
            get {
                return ResourceManager.GetString("ImportWizardColumnSeparator", resourceCulture);
            }
        }

        public static string ImportWizardDelimiterCharacter {
            get {
                return ResourceManager.GetString("ImportWizardDelimiterCharacter", resourceCulture);
            }
        }

        public static string ImportWizardRowsToSkip {
            get {
                return ResourceManager.GetString("ImportWizardRowsToSkip", resourceCulture);
            }
        }

        public static string ImportWizardFirstRowHeader {
            get {
                return ResourceManager.GetString("ImportWizardFirstRowHeader", resourceCulture);
            }
        }

        public static string ImportWizardNormalizeCase {
            get {
                return ResourceManager.GetString("ImportWizardNormalizeCase", resourceCulture);
            }
        }

        public static string ImportWizardCreateCategories {
            get {
                return ResourceManager.GetString("ImportWizardCreateCategories", resourceCulture);
            }
        }
        
        public static string ImportWizardCreateObjects {
            get {
                return ResourceManager.GetString("ImportWizardCreateObjects", resourceCulture);
            }
        }
        
        public static string ImportWizardImportDuplicates {
            get {
                return ResourceManager.GetString("ImportWizardImportDuplicates", resourceCulture);
            }
        }
        
        public static string ImportWizardSourceFields {
            get {
                return ResourceManager.GetString("ImportWizardSourceFields", resourceCulture);
            }
        }

        public static string ImportWizardTargetFields {
            get {
                return ResourceManager.GetString("ImportWizardTargetFields", resourceCulture);
            }
        }

        public static string ImportWizardCurrentAssignment {
            get {
                return ResourceManager.GetString("ImportWizardCurrentAssignment", resourceCulture);
            }
        }
        
        public static string ImportWizardTargetFieldColumn {
            get {
                return ResourceManager.GetString("ImportWizardTargetFieldColumn", resourceCulture);
            }
        }
        
        public static string ImportWizardSourceFieldColumn {
            get {
                return ResourceManager.GetString("ImportWizardSourceFieldColumn", resourceCulture);
            }
        }

        public static string ImportWizardPageSelect {
            get {
                return ResourceManager.GetString("ImportWizardPageSelect", resourceCulture);
            }
        }

        public static string ImportWizardPageFormat {
            get {
                return ResourceManager.GetString("ImportWizardPageFormat", resourceCulture);
            }
        }

        public static string ImportWizardPageAssign {
            get {
                return ResourceManager.GetString("ImportWizardPageAssign", resourceCulture);
            }
        }

        public static string ImportWizardPageFinish {
            get {
                return ResourceManager.GetString("ImportWizardPageFinish", resourceCulture);
            }
        }

        public static string ImportWizardAddFallback {
            get {
                return ResourceManager.GetString("ImportWizardAddFallback", resourceCulture);
            }
        }

        public static string ImportWizardAddConcat {
            get {
                return ResourceManager.GetString("ImportWizardAddConcat", resourceCulture);
            }
        }

        public static string ImportWizardRuleFallback {
            get {
                return ResourceManager.GetString("ImportWizardRuleFallback", resourceCulture);
            }
        }

        public static string ImportWizardRuleConcat {
            get {
                return ResourceManager.GetString("ImportWizardRuleConcat", resourceCulture);
            }
        }

        public static string ImportWizardRuleColumn {
            get {
                return ResourceManager.GetString("ImportWizardRuleColumn", resourceCulture);
            }
        }

        public static string ImportWizardSourcesColumn {
            get {
                return ResourceManager.GetString("ImportWizardSourcesColumn", resourceCulture);
            }
        }

        public static string ImportWizardSourcesForTarget {
            get {
                return ResourceManager.GetString("ImportWizardSourcesForTarget", resourceCulture);
            }
        }

        public static string ImportWizardModeFallback {
            get {
                return ResourceManager.GetString("ImportWizardModeFallback", resourceCulture);
            }
        }

        public static string ImportWizardModeConcat {
            get {
                return ResourceManager.GetString("ImportWizardModeConcat", resourceCulture);
            }
        }

        public static string ImportWizardSeparatorLabel {
            get {
                return ResourceManager.GetString("ImportWizardSeparatorLabel", resourceCulture);
            }
        }

        public static string ImportWizardRemoveSource {
            get {
                return ResourceManager.GetString("ImportWizardRemoveSource", resourceCulture);
            }
        }

        public static string ImportWizardMoveUp {
            get {
                return ResourceManager.GetString("ImportWizardMoveUp", resourceCulture);
            }
        }

        public static string ImportWizardMoveDown {
            get {
                return ResourceManager.GetString("ImportWizardMoveDown", resourceCulture);
            }
        }

        public static string ImportWizardDoNotImport {
            get {
                return ResourceManager.GetString("ImportWizardDoNotImport", resourceCulture);
            }
        }

        public static string ImportWizardMultiSourceHeader {
            get {
                return ResourceManager.GetString("ImportWizardMultiSourceHeader", resourceCulture);
            }
        }

        public static string ImportWizardNoMultiSourceHint {
            get {
                return ResourceManager.GetString("ImportWizardNoMultiSourceHint", resourceCulture);
            }
        }

        public static string WizardCancel {
            get {
                return ResourceManager.GetString("WizardCancel", resourceCulture);
            }
        }
        
        public static string Dashboard {
            get {
                return ResourceManager.GetString("Dashboard", resourceCulture);
            }
        }

        public static string DashboardTitle {
            get {
                return ResourceManager.GetString("DashboardTitle", resourceCulture);
            }
        }

        public static string DashboardExpensesQuarterly {
            get {
                return ResourceManager.GetString("DashboardExpensesQuarterly", resourceCulture);
            }
        }
        
        public static string DashboardExpensesHalf {
            get {
                return ResourceManager.GetString("DashboardExpensesHalf", resourceCulture);
            }
        }

        public static string DashboardExpensesYearly {
            get {
                return ResourceManager.GetString("DashboardExpensesYearly", resourceCulture);
            }
        }

        public static string DashboardIncomeQuarterly {
            get {
                return ResourceManager.GetString("DashboardIncomeQuarterly", resourceCulture);
            }
        }

        public static string DashboardIncomeHalf {
            get {
                return ResourceManager.GetString("DashboardIncomeHalf", resourceCulture);
            }
        }
        
        public static string DashboardIncomeYearly {
            get {
                return ResourceManager.GetString("DashboardIncomeYearly", resourceCulture);
            }
        }

        public static string DashboardLargest {
            get {
                return ResourceManager.GetString("DashboardLargest", resourceCulture);
            }
        }
        
        public static string DashboardSmallest {
            get {
                return ResourceManager.GetString("DashboardSmallest", resourceCulture);
            }
        }
        
        public static string DashboardMostVolatile {
            get {
                return ResourceManager.GetString("DashboardMostVolatile", resourceCulture);
            }
        }
        
        public static string DashboardMostStable {
            get {
                return ResourceManager.GetString("DashboardMostStable", resourceCulture);
            }
        }
        
        public static string DashboardDailyAvg {
            get {
                return ResourceManager.GetString("DashboardDailyAvg", resourceCulture);
            }
        }
        
        public static string DashboardSavingsRate {
            get {
                return ResourceManager.GetString("DashboardSavingsRate", resourceCulture);
            }
        }
        
        public static string DashboardCategoryBreakdown {
            get {
                return ResourceManager.GetString("DashboardCategoryBreakdown", resourceCulture);
            }
        }

        public static string DashboardTrend {
            get {
                return ResourceManager.GetString("DashboardTrend", resourceCulture);
            }
        }

        public static string DashboardTrendQuarterly {
            get {
                return ResourceManager.GetString("DashboardTrendQuarterly", resourceCulture);
            }
        }

        public static string DashboardTrendHalf {
            get {
                return ResourceManager.GetString("DashboardTrendHalf", resourceCulture);
            }
        }

        public static string DashboardTrendYearly {
            get {
                return ResourceManager.GetString("DashboardTrendYearly", resourceCulture);
            }
        }

        public static string DashboardHeatmap {
            get {
                return ResourceManager.GetString("DashboardHeatmap", resourceCulture);
            }
        }

        public static string DashboardHeatmapWeekly {
            get {
                return ResourceManager.GetString("DashboardHeatmapWeekly", resourceCulture);
            }
        }

        public static string DashboardInsight {
            get {
                return ResourceManager.GetString("DashboardInsight", resourceCulture);
            }
        }

        public static string DashboardIncome {
            get {
                return ResourceManager.GetString("DashboardIncome", resourceCulture);
            }
        }
        
        public static string DashboardNoData {
            get {
                return ResourceManager.GetString("DashboardNoData", resourceCulture);
            }
        }

        public static string AiCategorizingEntries {
            get {
                return ResourceManager.GetString("AiCategorizingEntries", resourceCulture);
            }
        }

        public static string AdvisorReportWindowTitle {
            get {
                return ResourceManager.GetString("AdvisorReportWindowTitle", resourceCulture);
            }
        }

        public static string AdvisorReport {
            get {
                return ResourceManager.GetString("AdvisorReport", resourceCulture);
            }
        }

        public static string DownloadSetupMethodFileImport {
            get {
                return ResourceManager.GetString("DownloadSetupMethodFileImport", resourceCulture);
            }
        }

        public static string DownloadSetupMethodFileImportInfo {
            get {
                return ResourceManager.GetString("DownloadSetupMethodFileImportInfo", resourceCulture);
            }
        }

        public static string DownloadSetupMethodHbci {
            get {
                return ResourceManager.GetString("DownloadSetupMethodHbci", resourceCulture);
            }
        }

        public static string DownloadSetupMethodHbciInfo {
            get {
                return ResourceManager.GetString("DownloadSetupMethodHbciInfo", resourceCulture);
            }
        }

        public static string DownloadSetupMethodAlnerel {
            get {
                return ResourceManager.GetString("DownloadSetupMethodAlnerel", resourceCulture);
            }
        }

        public static string DownloadSetupMethodAlnerelInfo {
            get {
                return ResourceManager.GetString("DownloadSetupMethodAlnerelInfo", resourceCulture);
            }
        }

        public static string DownloadSetupMethodPayPal {
            get {
                return ResourceManager.GetString("DownloadSetupMethodPayPal", resourceCulture);
            }
        }

        public static string DownloadSetupMethodPayPalInfo {
            get {
                return ResourceManager.GetString("DownloadSetupMethodPayPalInfo", resourceCulture);
            }
        }

        public static string DownloadSetupChooseMethodFirst {
            get {
                return ResourceManager.GetString("DownloadSetupChooseMethodFirst", resourceCulture);
            }
        }

        public static string DownloadSetupFileImportText {
            get {
                return ResourceManager.GetString("DownloadSetupFileImportText", resourceCulture);
            }
        }

        public static string PayPalSyncReportHint {
            get {
                return ResourceManager.GetString("PayPalSyncReportHint", resourceCulture);
            }
        }

        public static string DownloadSetupPayPalText {
            get {
                return ResourceManager.GetString("DownloadSetupPayPalText", resourceCulture);
            }
        }

        public static string DownloadSetupHbciText {
            get {
                return ResourceManager.GetString("DownloadSetupHbciText", resourceCulture);
            }
        }

        public static string DownloadSetupHbciMissing {
            get {
                return ResourceManager.GetString("DownloadSetupHbciMissing", resourceCulture);
            }
        }

        public static string DownloadSetupHbciComplete {
            get {
                return ResourceManager.GetString("DownloadSetupHbciComplete", resourceCulture);
            }
        }

        public static string DownloadSetupAccountFieldsHint {
            get {
                return ResourceManager.GetString("DownloadSetupAccountFieldsHint", resourceCulture);
            }
        }

        public static string DownloadSetupFieldAccountNumber {
            get {
                return ResourceManager.GetString("DownloadSetupFieldAccountNumber", resourceCulture);
            }
        }

        public static string DownloadSetupFieldBankCode {
            get {
                return ResourceManager.GetString("DownloadSetupFieldBankCode", resourceCulture);
            }
        }

        public static string DownloadSetupFieldBankCodeOrBic {
            get {
                return ResourceManager.GetString("DownloadSetupFieldBankCodeOrBic", resourceCulture);
            }
        }

        public static string DownloadSetupFieldBic {
            get {
                return ResourceManager.GetString("DownloadSetupFieldBic", resourceCulture);
            }
        }

        public static string DownloadSetupFieldIban {
            get {
                return ResourceManager.GetString("DownloadSetupFieldIban", resourceCulture);
            }
        }

        public static string DownloadSetupFieldHbciUrl {
            get {
                return ResourceManager.GetString("DownloadSetupFieldHbciUrl", resourceCulture);
            }
        }

        public static string DownloadSetupFieldHbciVersion {
            get {
                return ResourceManager.GetString("DownloadSetupFieldHbciVersion", resourceCulture);
            }
        }

        public static string DownloadSetupFieldHbciUserId {
            get {
                return ResourceManager.GetString("DownloadSetupFieldHbciUserId", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelIntro {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelIntro", resourceCulture);
            }
        }

        public static string DownloadSetupSearchBank {
            get {
                return ResourceManager.GetString("DownloadSetupSearchBank", resourceCulture);
            }
        }

        public static string DownloadSetupBankUnknown {
            get {
                return ResourceManager.GetString("DownloadSetupBankUnknown", resourceCulture);
            }
        }

        public static string DownloadSetupBankNotFound {
            get {
                return ResourceManager.GetString("DownloadSetupBankNotFound", resourceCulture);
            }
        }

        public static string AlnerelConnectionPickerTitle {
            get {
                return ResourceManager.GetString("AlnerelConnectionPickerTitle", resourceCulture);
            }
        }

        public static string AlnerelConnectionPickerHint {
            get {
                return ResourceManager.GetString("AlnerelConnectionPickerHint", resourceCulture);
            }
        }

        public static string AlnerelConnectionPickerByNameHint {
            get {
                return ResourceManager.GetString("AlnerelConnectionPickerByNameHint", resourceCulture);
            }
        }

        public static string AlnerelBankChoiceNeeded {
            get {
                return ResourceManager.GetString("AlnerelBankChoiceNeeded", resourceCulture);
            }
        }

        public static string DownloadSetupBankRequired {
            get {
                return ResourceManager.GetString("DownloadSetupBankRequired", resourceCulture);
            }
        }

        public static string DownloadSetupBankMissingSaveAnyway {
            get {
                return ResourceManager.GetString("DownloadSetupBankMissingSaveAnyway", resourceCulture);
            }
        }

        public static string DownloadSetupCheckAccounts {
            get {
                return ResourceManager.GetString("DownloadSetupCheckAccounts", resourceCulture);
            }
        }

        public static string DownloadSetupCheckAccountsHint {
            get {
                return ResourceManager.GetString("DownloadSetupCheckAccountsHint", resourceCulture);
            }
        }

        public static string DownloadSetupNoUsableAccounts {
            get {
                return ResourceManager.GetString("DownloadSetupNoUsableAccounts", resourceCulture);
            }
        }

        public static string DownloadSetupVerifiedAccount {
            get {
                return ResourceManager.GetString("DownloadSetupVerifiedAccount", resourceCulture);
            }
        }

        public static string AccountPropSectionPassword {
            get {
                return ResourceManager.GetString("AccountPropSectionPassword", resourceCulture);
            }
        }

        public static string AccountPropSetByDownloadSetup {
            get {
                return ResourceManager.GetString("AccountPropSetByDownloadSetup", resourceCulture);
            }
        }

        public static string AccountPropTabAccount {
            get {
                return ResourceManager.GetString("AccountPropTabAccount", resourceCulture);
            }
        }

        public static string AccountPropTabDownload {
            get {
                return ResourceManager.GetString("AccountPropTabDownload", resourceCulture);
            }
        }

        public static string DownloadSetupMethodLabel {
            get {
                return ResourceManager.GetString("DownloadSetupMethodLabel", resourceCulture);
            }
        }

        public static string DownloadSetupRedirectAsk {
            get {
                return ResourceManager.GetString("DownloadSetupRedirectAsk", resourceCulture);
            }
        }

        public static string DownloadSetupRedirectFailed {
            get {
                return ResourceManager.GetString("DownloadSetupRedirectFailed", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelNoKey {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelNoKey", resourceCulture);
            }
        }

        public static string AlnerelMissingKeyAndIban {
            get {
                return ResourceManager.GetString("AlnerelMissingKeyAndIban", resourceCulture);
            }
        }

        public static string AlnerelMissingKey {
            get {
                return ResourceManager.GetString("AlnerelMissingKey", resourceCulture);
            }
        }

        public static string AlnerelMissingIban {
            get {
                return ResourceManager.GetString("AlnerelMissingIban", resourceCulture);
            }
        }

        public static string AlnerelSetUpNow {
            get {
                return ResourceManager.GetString("AlnerelSetUpNow", resourceCulture);
            }
        }

        public static string AlnerelCredentialsNoPin {
            get {
                return ResourceManager.GetString("AlnerelCredentialsNoPin", resourceCulture);
            }
        }

        public static string AccountPropCloseHint {
            get {
                return ResourceManager.GetString("AccountPropCloseHint", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelKeyGuide {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelKeyGuide", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelKeyId {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelKeyId", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelKeyIncomplete {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelKeyIncomplete", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelKeySave {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelKeySave", resourceCulture);
            }
        }

        public static string DownloadSetupAlnerelKeySecret {
            get {
                return ResourceManager.GetString("DownloadSetupAlnerelKeySecret", resourceCulture);
            }
        }

        public static string DownloadSetupBankStored {
            get {
                return ResourceManager.GetString("DownloadSetupBankStored", resourceCulture);
            }
        }

        public static string AccountPropSectionProperties {
            get {
                return ResourceManager.GetString("AccountPropSectionProperties", resourceCulture);
            }
        }

        public static string AccountPropBic {
            get {
                return ResourceManager.GetString("AccountPropBic", resourceCulture);
            }
        }

        public static string AccountPropBankCode {
            get {
                return ResourceManager.GetString("AccountPropBankCode", resourceCulture);
            }
        }

        public static string AccountPropIban {
            get {
                return ResourceManager.GetString("AccountPropIban", resourceCulture);
            }
        }

        public static string AccountPropNumber {
            get {
                return ResourceManager.GetString("AccountPropNumber", resourceCulture);
            }
        }

        public static string AccountPropHbciVersion {
            get {
                return ResourceManager.GetString("AccountPropHbciVersion", resourceCulture);
            }
        }

        public static string AccountPropHbciUrl {
            get {
                return ResourceManager.GetString("AccountPropHbciUrl", resourceCulture);
            }
        }

        public static string AccountPropHbciUserId {
            get {
                return ResourceManager.GetString("AccountPropHbciUserId", resourceCulture);
            }
        }

        public static string DownloadSetupWindowTitle {
            get {
                return ResourceManager.GetString("DownloadSetupWindowTitle", resourceCulture);
            }
        }

        public static string DownloadSetupStep1Title {
            get {
                return ResourceManager.GetString("DownloadSetupStep1Title", resourceCulture);
            }
        }

        public static string DownloadSetupStep2Title {
            get {
                return ResourceManager.GetString("DownloadSetupStep2Title", resourceCulture);
            }
        }

        public static string DownloadSetupStep3Title {
            get {
                return ResourceManager.GetString("DownloadSetupStep3Title", resourceCulture);
            }
        }

        public static string DownloadSetupMethodNotConfigured {
            get {
                return ResourceManager.GetString("DownloadSetupMethodNotConfigured", resourceCulture);
            }
        }

        public static string DownloadSetupMethodInferred {
            get {
                return ResourceManager.GetString("DownloadSetupMethodInferred", resourceCulture);
            }
        }

        public static string DownloadSetupFieldAlnerelUserId {
            get {
                return ResourceManager.GetString("DownloadSetupFieldAlnerelUserId", resourceCulture);
            }
        }

        public static string DownloadSetupLoginNameLabel {
            get {
                return ResourceManager.GetString("DownloadSetupLoginNameLabel", resourceCulture);
            }
        }

        public static string DownloadSetupPinLabel {
            get {
                return ResourceManager.GetString("DownloadSetupPinLabel", resourceCulture);
            }
        }

        public static string DownloadSetupSummaryIntro {
            get {
                return ResourceManager.GetString("DownloadSetupSummaryIntro", resourceCulture);
            }
        }

        public static string DownloadSetupNoChanges {
            get {
                return ResourceManager.GetString("DownloadSetupNoChanges", resourceCulture);
            }
        }

        public static string DownloadSetupEmptyValue {
            get {
                return ResourceManager.GetString("DownloadSetupEmptyValue", resourceCulture);
            }
        }

        public static string DownloadSetupFieldMethod {
            get {
                return ResourceManager.GetString("DownloadSetupFieldMethod", resourceCulture);
            }
        }

        public static string DownloadSetupFieldCurrency {
            get {
                return ResourceManager.GetString("DownloadSetupFieldCurrency", resourceCulture);
            }
        }

        public static string DownloadSetupFieldConnection {
            get {
                return ResourceManager.GetString("DownloadSetupFieldConnection", resourceCulture);
            }
        }

        public static string DownloadSetupReset {
            get {
                return ResourceManager.GetString("DownloadSetupReset", resourceCulture);
            }
        }

        public static string DownloadSetupResetConfirmation {
            get {
                return ResourceManager.GetString("DownloadSetupResetConfirmation", resourceCulture);
            }
        }

        public static string StorageLocationTitle {
            get {
                return ResourceManager.GetString("StorageLocationTitle", resourceCulture);
            }
        }

        public static string StorageLocationLocal {
            get {
                return ResourceManager.GetString("StorageLocationLocal", resourceCulture);
            }
        }

        public static string StorageLocationLocalDescription {
            get {
                return ResourceManager.GetString("StorageLocationLocalDescription", resourceCulture);
            }
        }

        public static string StorageLocationOneDriveDescription {
            get {
                return ResourceManager.GetString("StorageLocationOneDriveDescription", resourceCulture);
            }
        }

        public static string StorageLocationGoogleDriveDescription {
            get {
                return ResourceManager.GetString("StorageLocationGoogleDriveDescription", resourceCulture);
            }
        }

        public static string StorageConflictQuestion {
            get {
                return ResourceManager.GetString("StorageConflictQuestion", resourceCulture);
            }
        }

        public static string StorageUploadFailedQuestion {
            get {
                return ResourceManager.GetString("StorageUploadFailedQuestion", resourceCulture);
            }
        }

        public static string StorageUploadFailedQuestionClosing {
            get {
                return ResourceManager.GetString("StorageUploadFailedQuestionClosing", resourceCulture);
            }
        }

        public static string NotAllStoredHint {
            get {
                return ResourceManager.GetString("NotAllStoredHint", resourceCulture);
            }
        }

        public static string NotAllStoredUploadNow {
            get {
                return ResourceManager.GetString("NotAllStoredUploadNow", resourceCulture);
            }
        }

        public static string NotAllStoredTitle {
            get {
                return ResourceManager.GetString("NotAllStoredTitle", resourceCulture);
            }
        }

        public static string StorageRescueBackupCreated {
            get {
                return ResourceManager.GetString("StorageRescueBackupCreated", resourceCulture);
            }
        }

        public static string StorageRescueBackupFailed {
            get {
                return ResourceManager.GetString("StorageRescueBackupFailed", resourceCulture);
            }
        }

        public static string StorageLocationLocalFolder {
            get {
                return ResourceManager.GetString("StorageLocationLocalFolder", resourceCulture);
            }
        }

        public static string StorageLocationCloudFolder {
            get {
                return ResourceManager.GetString("StorageLocationCloudFolder", resourceCulture);
            }
        }

        public static string StorageLocationChooseFolder {
            get {
                return ResourceManager.GetString("StorageLocationChooseFolder", resourceCulture);
            }
        }

        public static string StorageLocationSignIn {
            get {
                return ResourceManager.GetString("StorageLocationSignIn", resourceCulture);
            }
        }

        public static string StorageLocationSignInHint {
            get {
                return ResourceManager.GetString("StorageLocationSignInHint", resourceCulture);
            }
        }

        public static string StorageLocationCopyData {
            get {
                return ResourceManager.GetString("StorageLocationCopyData", resourceCulture);
            }
        }

        public static string StorageLocationUnsavedChanges {
            get {
                return ResourceManager.GetString("StorageLocationUnsavedChanges", resourceCulture);
            }
        }

        public static string StorageLocationCopying {
            get {
                return ResourceManager.GetString("StorageLocationCopying", resourceCulture);
            }
        }

        public static string StorageLocationUploading {
            get {
                return ResourceManager.GetString("StorageLocationUploading", resourceCulture);
            }
        }

        public static string StorageLocationCopyFailed {
            get {
                return ResourceManager.GetString("StorageLocationCopyFailed", resourceCulture);
            }
        }

        public static string StorageLocationSwitched {
            get {
                return ResourceManager.GetString("StorageLocationSwitched", resourceCulture);
            }
        }

        public static string CloudConnectFailed {
            get {
                return ResourceManager.GetString("CloudConnectFailed", resourceCulture);
            }
        }

        public static string CloudSignInFailed {
            get {
                return ResourceManager.GetString("CloudSignInFailed", resourceCulture);
            }
        }

        public static string CloudProviderNotAvailable {
            get {
                return ResourceManager.GetString("CloudProviderNotAvailable", resourceCulture);
            }
        }

        public static string StorageLocationIntro {
            get {
                return ResourceManager.GetString("StorageLocationIntro", resourceCulture);
            }
        }

        public static string StorageLocationCurrentLabel {
            get {
                return ResourceManager.GetString("StorageLocationCurrentLabel", resourceCulture);
            }
        }

        public static string StorageLocationApply {
            get {
                return ResourceManager.GetString("StorageLocationApply", resourceCulture);
            }
        }

        public static string StorageDeviceSettingsLabel {
            get {
                return ResourceManager.GetString("StorageDeviceSettingsLabel", resourceCulture);
            }
        }

        public static string StorageLocationConfigPathHint {
            get {
                return ResourceManager.GetString("StorageLocationConfigPathHint", resourceCulture);
            }
        }

        public static string StorageLocationMarkingOldFiles {
            get {
                return ResourceManager.GetString("StorageLocationMarkingOldFiles", resourceCulture);
            }
        }

        public static string StorageUnavailableTitle {
            get {
                return ResourceManager.GetString("StorageUnavailableTitle", resourceCulture);
            }
        }

        public static string StorageUnavailableRetry {
            get {
                return ResourceManager.GetString("StorageUnavailableRetry", resourceCulture);
            }
        }

        public static string StorageUnavailableExit {
            get {
                return ResourceManager.GetString("StorageUnavailableExit", resourceCulture);
            }
        }

        public static string StorageUnavailableHintsHeading {
            get {
                return ResourceManager.GetString("StorageUnavailableHintsHeading", resourceCulture);
            }
        }

        public static string StorageUnavailableFooter {
            get {
                return ResourceManager.GetString("StorageUnavailableFooter", resourceCulture);
            }
        }

        public static string StorageUnavailableHelp {
            get {
                return ResourceManager.GetString("StorageUnavailableHelp", resourceCulture);
            }
        }

        public static string StorageFolderUnreachableHeading {
            get {
                return ResourceManager.GetString("StorageFolderUnreachableHeading", resourceCulture);
            }
        }

        public static string StorageFolderUnreachableMessage {
            get {
                return ResourceManager.GetString("StorageFolderUnreachableMessage", resourceCulture);
            }
        }

        public static string StorageFilesUnreadableHeading {
            get {
                return ResourceManager.GetString("StorageFilesUnreadableHeading", resourceCulture);
            }
        }

        public static string StorageFilesUnreadableMessage {
            get {
                return ResourceManager.GetString("StorageFilesUnreadableMessage", resourceCulture);
            }
        }

        public static string StorageCloudUnreachableHeading {
            get {
                return ResourceManager.GetString("StorageCloudUnreachableHeading", resourceCulture);
            }
        }

        public static string StorageLockedBy {
            get {
                return ResourceManager.GetString("StorageLockedBy", resourceCulture);
            }
        }

        public static string StorageHintLocked {
            get {
                return ResourceManager.GetString("StorageHintLocked", resourceCulture);
            }
        }

        public static string StorageHintCloudFile {
            get {
                return ResourceManager.GetString("StorageHintCloudFile", resourceCulture);
            }
        }

        public static string StorageHintAccessDenied {
            get {
                return ResourceManager.GetString("StorageHintAccessDenied", resourceCulture);
            }
        }

        public static string StorageHintFolderMissing {
            get {
                return ResourceManager.GetString("StorageHintFolderMissing", resourceCulture);
            }
        }

        public static string StorageHintCloudConnection {
            get {
                return ResourceManager.GetString("StorageHintCloudConnection", resourceCulture);
            }
        }

        public static string StorageHintGeneric {
            get {
                return ResourceManager.GetString("StorageHintGeneric", resourceCulture);
            }
        }

        public static string StorageChooseOther {
            get {
                return ResourceManager.GetString("StorageChooseOther", resourceCulture);
            }
        }

        public static string StorageChooseOtherWarning {
            get {
                return ResourceManager.GetString("StorageChooseOtherWarning", resourceCulture);
            }
        }

        public static string StorageLocationChooseOtherHeading {
            get {
                return ResourceManager.GetString("StorageLocationChooseOtherHeading", resourceCulture);
            }
        }

        public static string StorageLocationChooseOtherIntro {
            get {
                return ResourceManager.GetString("StorageLocationChooseOtherIntro", resourceCulture);
            }
        }

        public static string StorageHintBaseSettings {
            get {
                return ResourceManager.GetString("StorageHintBaseSettings", resourceCulture);
            }
        }

        public static string StorageLocationPortable {
            get {
                return ResourceManager.GetString("StorageLocationPortable", resourceCulture);
            }
        }

        public static string StorageSetAside {
            get {
                return ResourceManager.GetString("StorageSetAside", resourceCulture);
            }
        }

        public static string StorageSetAsideWarning {
            get {
                return ResourceManager.GetString("StorageSetAsideWarning", resourceCulture);
            }
        }
        
        public static string StorageHintDamaged {
            get {
                return ResourceManager.GetString("StorageHintDamaged", resourceCulture);
            }
        }        

        public static string MigrationTitle {
            get {
                return ResourceManager.GetString("MigrationTitle", resourceCulture);
            }
        }

        public static string MigrationHeading {
            get {
                return ResourceManager.GetString("MigrationHeading", resourceCulture);
            }
        }

        public static string MigrationStart {
            get {
                return ResourceManager.GetString("MigrationStart", resourceCulture);
            }
        }

        public static string MigrationCancel {
            get {
                return ResourceManager.GetString("MigrationCancel", resourceCulture);
            }
        }

        public static string MigrationContinue {
            get {
                return ResourceManager.GetString("MigrationContinue", resourceCulture);
            }
        }

        public static string MigrationStepBackup {
            get {
                return ResourceManager.GetString("MigrationStepBackup", resourceCulture);
            }
        }

        public static string MigrationStepLoad {
            get {
                return ResourceManager.GetString("MigrationStepLoad", resourceCulture);
            }
        }

        public static string MigrationStepAccounts {
            get {
                return ResourceManager.GetString("MigrationStepAccounts", resourceCulture);
            }
        }
        
        public static string MigrationStepSettings {
            get {
                return ResourceManager.GetString("MigrationStepSettings", resourceCulture);
            }
        }
        
        public static string MigrationStepCleanUp {
            get {
                return ResourceManager.GetString("MigrationStepCleanUp", resourceCulture);
            }
        }
        
        public static string MigrationDone {
            get {
                return ResourceManager.GetString("MigrationDone", resourceCulture);
            }
        }
        
        public static string MigrationDoneWithWarnings {
            get {
                return ResourceManager.GetString("MigrationDoneWithWarnings", resourceCulture);
            }
        }

        public static string MigrationFailed {
            get {
                return ResourceManager.GetString("MigrationFailed", resourceCulture);
            }
        }

        public static string MigrationAccountNotOpened {
            get {
                return ResourceManager.GetString("MigrationAccountNotOpened", resourceCulture);
            }
        }

        public static string StorageLocationOneDriveRecommended {
            get {
                return ResourceManager.GetString("StorageLocationOneDriveRecommended", resourceCulture);
            }
        }

        public static string ElevatedTitle {
            get {
                return ResourceManager.GetString("ElevatedTitle", resourceCulture);
            }
        }

        public static string ElevatedPageText {
            get {
                return ResourceManager.GetString("ElevatedPageText", resourceCulture);
            }
        }

        public static string ElevatedRestart {
            get {
                return ResourceManager.GetString("ElevatedRestart", resourceCulture);
            }
        }

        public static string ElevatedQuestion {
            get {
                return ResourceManager.GetString("ElevatedQuestion", resourceCulture);
            }
        }

        public static string ElevatedRestartFailed {
            get {
                return ResourceManager.GetString("ElevatedRestartFailed", resourceCulture);
            }
        }

        public static string ElevatedLocationChange {
            get {
                return ResourceManager.GetString("ElevatedLocationChange", resourceCulture);
            }
        }

        public static string LocationCheckSuitable {
            get {
                return ResourceManager.GetString("LocationCheckSuitable", resourceCulture);
            }
        }

        public static string LocationCheckRedirection {
            get {
                return ResourceManager.GetString("LocationCheckRedirection", resourceCulture);
            }
        }

        public static string LocationCheckDrive {
            get {
                return ResourceManager.GetString("LocationCheckDrive", resourceCulture);
            }
        }

        public static string LocationCheckData {
            get {
                return ResourceManager.GetString("LocationCheckData", resourceCulture);
            }
        }

        public static string LocationRedirected {
            get {
                return ResourceManager.GetString("LocationRedirected", resourceCulture);
            }
        }

        public static string LocationSystemFolder {
            get {
                return ResourceManager.GetString("LocationSystemFolder", resourceCulture);
            }
        }

        public static string LocationTemporary {
            get {
                return ResourceManager.GetString("LocationTemporary", resourceCulture);
            }
        }

        public static string LocationProtected {
            get {
                return ResourceManager.GetString("LocationProtected", resourceCulture);
            }
        }

        public static string LocationOneDriveSuggestion {
            get {
                return ResourceManager.GetString("LocationOneDriveSuggestion", resourceCulture);
            }
        }

        public static string LocationUseOneDriveQuestion {
            get {
                return ResourceManager.GetString("LocationUseOneDriveQuestion", resourceCulture);
            }
        }

        public static string LocationKeepFolderConfirm {
            get {
                return ResourceManager.GetString("LocationKeepFolderConfirm", resourceCulture);
            }
        }

        public static string LocationOneDriveKept {
            get {
                return ResourceManager.GetString("LocationOneDriveKept", resourceCulture);
            }
        }

        public static string LocationNotWritable {
            get {
                return ResourceManager.GetString("LocationNotWritable", resourceCulture);
            }
        }

        public static string LocationRedirectedTo {
            get {
                return ResourceManager.GetString("LocationRedirectedTo", resourceCulture);
            }
        }

        public static string LocationRemovable {
            get {
                return ResourceManager.GetString("LocationRemovable", resourceCulture);
            }
        }

        public static string LocationNetwork {
            get {
                return ResourceManager.GetString("LocationNetwork", resourceCulture);
            }
        }

        public static string LocationDataUnreadable {
            get {
                return ResourceManager.GetString("LocationDataUnreadable", resourceCulture);
            }
        }

        public static string LocationDataCurrent {
            get {
                return ResourceManager.GetString("LocationDataCurrent", resourceCulture);
            }
        }

        public static string LocationDataEarlier {
            get {
                return ResourceManager.GetString("LocationDataEarlier", resourceCulture);
            }
        }

        public static string UpgradeIntroRun {
            get {
                return ResourceManager.GetString("UpgradeIntroRun", resourceCulture);
            }
        }
        
        public static string UpgradeChooseHeading {
            get {
                return ResourceManager.GetString("UpgradeChooseHeading", resourceCulture);
            }
        }

        public static string UpgradeChooseText {
            get {
                return ResourceManager.GetString("UpgradeChooseText", resourceCulture);
            }
        }

        public static string UpgradeStepMerge {
            get {
                return ResourceManager.GetString("UpgradeStepMerge", resourceCulture);
            }
        }

        public static string StorageLocationSignInWaiting {
            get {
                return ResourceManager.GetString("StorageLocationSignInWaiting", resourceCulture);
            }
        }

        public static string UpgradeTryAgain {
            get {
                return ResourceManager.GetString("UpgradeTryAgain", resourceCulture);
            }
        }

        public static string UpgradeSearchAgain {
            get {
                return ResourceManager.GetString("UpgradeSearchAgain", resourceCulture);
            }
        }

        public static string UpgradeKeepBothHint {
            get {
                return ResourceManager.GetString("UpgradeKeepBothHint", resourceCulture);
            }
        }

        public static string UpgradeKeepBothHeading {
            get {
                return ResourceManager.GetString("UpgradeKeepBothHeading", resourceCulture);
            }
        }

        public static string UpgradeKeepBoth {
            get {
                return ResourceManager.GetString("UpgradeKeepBoth", resourceCulture);
            }
        }

        public static string StorageHintCloudSignIn {
            get {
                return ResourceManager.GetString("StorageHintCloudSignIn", resourceCulture);
            }
        }

        public static string StorageCloudSignInMessage {
            get {
                return ResourceManager.GetString("StorageCloudSignInMessage", resourceCulture);
            }
        }

        public static string StorageCloudSignInHeading {
            get {
                return ResourceManager.GetString("StorageCloudSignInHeading", resourceCulture);
            }
        }

        public static string CloudOffline {
            get {
                return ResourceManager.GetString("CloudOffline", resourceCulture);
            }
        }

        public static string OneDriveMergeThisComputer {
            get {
                return ResourceManager.GetString("OneDriveMergeThisComputer", resourceCulture);
            }
        }

        public static string OneDriveMergeText {
            get {
                return ResourceManager.GetString("OneDriveMergeText", resourceCulture);
            }
        }

        public static string OneDriveMergeLoading {
            get {
                return ResourceManager.GetString("OneDriveMergeLoading", resourceCulture);
            }
        }

        public static string OneDriveMergeHeading {
            get {
                return ResourceManager.GetString("OneDriveMergeHeading", resourceCulture);
            }
        }

        public static string OneDriveMergeConfirm {
            get {
                return ResourceManager.GetString("OneDriveMergeConfirm", resourceCulture);
            }
        }

        public static string UpgradeIntroDecide {
            get {
                return ResourceManager.GetString("UpgradeIntroDecide", resourceCulture);
            }
        }

        public static string UpgradeExit {
            get {
                return ResourceManager.GetString("UpgradeExit", resourceCulture);
            }
        }

        public static string UpgradeBlockedIntro {
            get {
                return ResourceManager.GetString("UpgradeBlockedIntro", resourceCulture);
            }
        }

        public static string UpgradeBlockedHint {
            get {
                return ResourceManager.GetString("UpgradeBlockedHint", resourceCulture);
            }
        }

        public static string UpgradeBlockedDataFolder {
            get {
                return ResourceManager.GetString("UpgradeBlockedDataFolder", resourceCulture);
            }
        }

        public static string UpgradeBlockedBackup {
            get {
                return ResourceManager.GetString("UpgradeBlockedBackup", resourceCulture);
            }
        }

        public static string LocationProtectedKept {
            get {
                return ResourceManager.GetString("LocationProtectedKept", resourceCulture);
            }
        }

        public static string LocationProtectedConfirm {
            get {
                return ResourceManager.GetString("LocationProtectedConfirm", resourceCulture);
            }
        }

        public static string LocationProtectedAsk {
            get {
                return ResourceManager.GetString("LocationProtectedAsk", resourceCulture);
            }
        }

        public static string ElevatedContinue {
            get {
                return ResourceManager.GetString("ElevatedContinue", resourceCulture);
            }
        }

        public static string ElevatedContinueConfirm {
            get {
                return ResourceManager.GetString("ElevatedContinueConfirm", resourceCulture);
            }
        }

        public static string UpgradeSummaryBackupHeading {
            get {
                return ResourceManager.GetString("UpgradeSummaryBackupHeading", resourceCulture);
            }
        }

        public static string UpgradeSummaryBackup {
            get {
                return ResourceManager.GetString("UpgradeSummaryBackup", resourceCulture);
            }
        }

        public static string SignInPageSuccess {
            get {
                return ResourceManager.GetString("SignInPageSuccess", resourceCulture);
            }
        }

        public static string SignInPageSuccessText {
            get {
                return ResourceManager.GetString("SignInPageSuccessText", resourceCulture);
            }
        }

        public static string SignInPageFailed {
            get {
                return ResourceManager.GetString("SignInPageFailed", resourceCulture);
            }
        }

        public static string SignInPageFailedText {
            get {
                return ResourceManager.GetString("SignInPageFailedText", resourceCulture);
            }
        }

        public static string StorageDetailsHeading {
            get {
                return ResourceManager.GetString("StorageDetailsHeading", resourceCulture);
            }
        }

        public static string StorageDetailsCopy {
            get {
                return ResourceManager.GetString("StorageDetailsCopy", resourceCulture);
            }
        }

        public static string StorageDetailsCopied {
            get {
                return ResourceManager.GetString("StorageDetailsCopied", resourceCulture);
            }
        }

        public static string StorageFolderSummary {
            get {
                return ResourceManager.GetString("StorageFolderSummary", resourceCulture);
            }
        }

        public static string StorageFolderSummaryEmpty {
            get {
                return ResourceManager.GetString("StorageFolderSummaryEmpty", resourceCulture);
            }
        }

        public static string StorageOpenInExplorer {
            get {
                return ResourceManager.GetString("StorageOpenInExplorer", resourceCulture);
            }
        }

        public static string StorageRedirectedWarning {
            get {
                return ResourceManager.GetString("StorageRedirectedWarning", resourceCulture);
            }
        }

        public static string StorageFolderNotWritableHeading {
            get {
                return ResourceManager.GetString("StorageFolderNotWritableHeading", resourceCulture);
            }
        }

        public static string StorageFolderNotWritableMessage {
            get {
                return ResourceManager.GetString("StorageFolderNotWritableMessage", resourceCulture);
            }
        }

        public static string StorageDeviceSettingsNotWritableHeading {
            get {
                return ResourceManager.GetString("StorageDeviceSettingsNotWritableHeading", resourceCulture);
            }
        }

        public static string StorageDeviceSettingsNotWritableMessage {
            get {
                return ResourceManager.GetString("StorageDeviceSettingsNotWritableMessage", resourceCulture);
            }
        }

        public static string CheckTitle {
            get {
                return ResourceManager.GetString("CheckTitle", resourceCulture);
            }
        }

        public static string CheckHeading {
            get {
                return ResourceManager.GetString("CheckHeading", resourceCulture);
            }
        }

        public static string CheckFolderExists {
            get {
                return ResourceManager.GetString("CheckFolderExists", resourceCulture);
            }
        }

        public static string CheckFolderReadable {
            get {
                return ResourceManager.GetString("CheckFolderReadable", resourceCulture);
            }
        }

        public static string CheckFolderWritable {
            get {
                return ResourceManager.GetString("CheckFolderWritable", resourceCulture);
            }
        }

        public static string CheckFilesReadable {
            get {
                return ResourceManager.GetString("CheckFilesReadable", resourceCulture);
            }
        }

        public static string CheckRecheck {
            get {
                return ResourceManager.GetString("CheckRecheck", resourceCulture);
            }
        }

        public static string MigrationAccountsMissing {
            get {
                return ResourceManager.GetString("MigrationAccountsMissing", resourceCulture);
            }
        }

        public static string MigrationAccountsMissingText {
            get {
                return ResourceManager.GetString("MigrationAccountsMissingText", resourceCulture);
            }
        }

        public static string CheckHelp {
            get {
                return ResourceManager.GetString("CheckHelp", resourceCulture);
            }
        }

        public static string CheckCompareSameEntries {
            get {
                return ResourceManager.GetString("CheckCompareSameEntries", resourceCulture);
            }
        }

        public static string CheckPrivateCopyLabel {
            get {
                return ResourceManager.GetString("CheckPrivateCopyLabel", resourceCulture);
            }
        }

        public static string CheckWriteFailed {
            get {
                return ResourceManager.GetString("CheckWriteFailed", resourceCulture);
            }
        }

        public static string CheckFileUnreadable {
            get {
                return ResourceManager.GetString("CheckFileUnreadable", resourceCulture);
            }
        }

        public static string CheckCompareIdentical {
            get {
                return ResourceManager.GetString("CheckCompareIdentical", resourceCulture);
            }
        }

        public static string CheckConfirmCopy {
            get {
                return ResourceManager.GetString("CheckConfirmCopy", resourceCulture);
            }
        }

        public static string CheckWriteLocked {
            get {
                return ResourceManager.GetString("CheckWriteLocked", resourceCulture);
            }
        }

        public static string CheckFileDamaged {
            get {
                return ResourceManager.GetString("CheckFileDamaged", resourceCulture);
            }
        }

        public static string CheckFileLocked {
            get {
                return ResourceManager.GetString("CheckFileLocked", resourceCulture);
            }
        }

        public static string CheckCompareAccount {
            get {
                return ResourceManager.GetString("CheckCompareAccount", resourceCulture);
            }
        }

        public static string CheckCompareMissing {
            get {
                return ResourceManager.GetString("CheckCompareMissing", resourceCulture);
            }
        }

        public static string CheckCompareEncrypted {
            get {
                return ResourceManager.GetString("CheckCompareEncrypted", resourceCulture);
            }
        }

        public static string CheckCompareUnreadable {
            get {
                return ResourceManager.GetString("CheckCompareUnreadable", resourceCulture);
            }
        }

        public static string CheckCompareNoEntries {
            get {
                return ResourceManager.GetString("CheckCompareNoEntries", resourceCulture);
            }
        }

        public static string CheckCompareEntries {
            get {
                return ResourceManager.GetString("CheckCompareEntries", resourceCulture);
            }
        }

        public static string CheckChooseLocation {
            get {
                return ResourceManager.GetString("CheckChooseLocation", resourceCulture);
            }
        }

        public static string CheckCopyAndUse {
            get {
                return ResourceManager.GetString("CheckCopyAndUse", resourceCulture);
            }
        }

        public static string MigrationBackupKept {
            get {
                return ResourceManager.GetString("MigrationBackupKept", resourceCulture);
            }
        }

        public static string DataTooNew {
            get {
                return ResourceManager.GetString("DataTooNew", resourceCulture);
            }
        }

        public static string OpenAccountTitle {
            get {
                return ResourceManager.GetString("OpenAccountTitle", resourceCulture);
            }
        }

        public static string OpenAccountIntro {
            get {
                return ResourceManager.GetString("OpenAccountIntro", resourceCulture);
            }
        }

        public static string OpenAccountNone {
            get {
                return ResourceManager.GetString("OpenAccountNone", resourceCulture);
            }
        }

        public static string OpenAccountShow {
            get {
                return ResourceManager.GetString("OpenAccountShow", resourceCulture);
            }
        }

        public static string OpenAccountFromFile {
            get {
                return ResourceManager.GetString("OpenAccountFromFile", resourceCulture);
            }
        }

        public static string OpenAccountFromFileHint {
            get {
                return ResourceManager.GetString("OpenAccountFromFileHint", resourceCulture);
            }
        }

        public static string OpenAccountNotOpened {
            get {
                return ResourceManager.GetString("OpenAccountNotOpened", resourceCulture);
            }
        }

        public static string BackupRestoreTitle {
            get {
                return ResourceManager.GetString("BackupRestoreTitle", resourceCulture);
            }
        }

        public static string BackupRestoreIntro {
            get {
                return ResourceManager.GetString("BackupRestoreIntro", resourceCulture);
            }
        }

        public static string BackupCreate {
            get {
                return ResourceManager.GetString("BackupCreate", resourceCulture);
            }
        }

        public static string BackupCreateHint {
            get {
                return ResourceManager.GetString("BackupCreateHint", resourceCulture);
            }
        }

        public static string BackupRestore {
            get {
                return ResourceManager.GetString("BackupRestore", resourceCulture);
            }
        }

        public static string BackupRestoreHint {
            get {
                return ResourceManager.GetString("BackupRestoreHint", resourceCulture);
            }
        }

        public static string BackupFileFilter {
            get {
                return ResourceManager.GetString("BackupFileFilter", resourceCulture);
            }
        }

        public static string BackupFileFilterRestore {
            get {
                return ResourceManager.GetString("BackupFileFilterRestore", resourceCulture);
            }
        }

        public static string BackupCreated {
            get {
                return ResourceManager.GetString("BackupCreated", resourceCulture);
            }
        }

        public static string BackupCreatedTitle {
            get {
                return ResourceManager.GetString("BackupCreatedTitle", resourceCulture);
            }
        }

        public static string BackupFailedTitle {
            get {
                return ResourceManager.GetString("BackupFailedTitle", resourceCulture);
            }
        }

        public static string RestoreConfirm {
            get {
                return ResourceManager.GetString("RestoreConfirm", resourceCulture);
            }
        }

        public static string RestoreConfirmTitle {
            get {
                return ResourceManager.GetString("RestoreConfirmTitle", resourceCulture);
            }
        }

        public static string RestoreDone {
            get {
                return ResourceManager.GetString("RestoreDone", resourceCulture);
            }
        }

        public static string RestoreDoneTitle {
            get {
                return ResourceManager.GetString("RestoreDoneTitle", resourceCulture);
            }
        }

        public static string RestoreFailedTitle {
            get {
                return ResourceManager.GetString("RestoreFailedTitle", resourceCulture);
            }
        }

        public static string WebView2MissingTitle {
            get {
                return ResourceManager.GetString("WebView2MissingTitle", resourceCulture);
            }
        }

        public static string WebView2Missing {
            get {
                return ResourceManager.GetString("WebView2Missing", resourceCulture);
            }
        }

        public static string WebView2Failed {
            get {
                return ResourceManager.GetString("WebView2Failed", resourceCulture);
            }
        }
        public static string PayPalDownloadInterrupted {
            get {
                return ResourceManager.GetString("PayPalDownloadInterrupted", resourceCulture);
            }
        }

        public static string BrowserAppRibbon {
            get {
                return ResourceManager.GetString("BrowserAppRibbon", resourceCulture);
            }
        }

        public static string BrowserAppTitle {
            get {
                return ResourceManager.GetString("BrowserAppTitle", resourceCulture);
            }
        }

        public static string BrowserAppIntro {
            get {
                return ResourceManager.GetString("BrowserAppIntro", resourceCulture);
            }
        }

        public static string BrowserAppScan {
            get {
                return ResourceManager.GetString("BrowserAppScan", resourceCulture);
            }
        }

        public static string BrowserAppQrCodeName {
            get {
                return ResourceManager.GetString("BrowserAppQrCodeName", resourceCulture);
            }
        }

        public static string BrowserAppOnOneDrive {
            get {
                return ResourceManager.GetString("BrowserAppOnOneDrive", resourceCulture);
            }
        }

        public static string BrowserAppNotOnOneDrive {
            get {
                return ResourceManager.GetString("BrowserAppNotOnOneDrive", resourceCulture);
            }
        }

        public static string BrowserAppConnectOneDrive {
            get {
                return ResourceManager.GetString("BrowserAppConnectOneDrive", resourceCulture);
            }
        }

        public static string BrowserAppOpen {
            get {
                return ResourceManager.GetString("BrowserAppOpen", resourceCulture);
            }
        }

        public static string MobileImport {
            get {
                return ResourceManager.GetString("MobileImport", resourceCulture);
            }
        }

        public static string FirstStartTitle {
            get {
                return ResourceManager.GetString("FirstStartTitle", resourceCulture);
            }
        }

        public static string FirstStartIntro {
            get {
                return ResourceManager.GetString("FirstStartIntro", resourceCulture);
            }
        }

        public static string FirstStartMainAccount {
            get {
                return ResourceManager.GetString("FirstStartMainAccount", resourceCulture);
            }
        }

        public static string FirstStartMainAccountName {
            get {
                return ResourceManager.GetString("FirstStartMainAccountName", resourceCulture);
            }
        }

        public static string FirstStartCash {
            get {
                return ResourceManager.GetString("FirstStartCash", resourceCulture);
            }
        }

        public static string FirstStartCashBalance {
            get {
                return ResourceManager.GetString("FirstStartCashBalance", resourceCulture);
            }
        }

        public static string FirstStartSavings {
            get {
                return ResourceManager.GetString("FirstStartSavings", resourceCulture);
            }
        }

        public static string FirstStartCreditCard {
            get {
                return ResourceManager.GetString("FirstStartCreditCard", resourceCulture);
            }
        }

        public static string FirstStartExample {
            get {
                return ResourceManager.GetString("FirstStartExample", resourceCulture);
            }
        }

        public static string FirstStartExampleName {
            get {
                return ResourceManager.GetString("FirstStartExampleName", resourceCulture);
            }
        }

        public static string FirstStartOneDrive {
            get {
                return ResourceManager.GetString("FirstStartOneDrive", resourceCulture);
            }
        }

        public static string FirstStartLater {
            get {
                return ResourceManager.GetString("FirstStartLater", resourceCulture);
            }
        }

        public static string FirstStartCreate {
            get {
                return ResourceManager.GetString("FirstStartCreate", resourceCulture);
            }
        }

        public static string FirstStartNameMissing {
            get {
                return ResourceManager.GetString("FirstStartNameMissing", resourceCulture);
            }
        }

        public static string FirstStartBalanceInvalid {
            get {
                return ResourceManager.GetString("FirstStartBalanceInvalid", resourceCulture);
            }
        }

        public static string FirstStartNextTitle {
            get {
                return ResourceManager.GetString("FirstStartNextTitle", resourceCulture);
            }
        }

        public static string FirstStartNextIntro {
            get {
                return ResourceManager.GetString("FirstStartNextIntro", resourceCulture);
            }
        }

        public static string FirstStartFromBank {
            get {
                return ResourceManager.GetString("FirstStartFromBank", resourceCulture);
            }
        }

        public static string FirstStartFromBankHint {
            get {
                return ResourceManager.GetString("FirstStartFromBankHint", resourceCulture);
            }
        }

        public static string FirstStartFromFile {
            get {
                return ResourceManager.GetString("FirstStartFromFile", resourceCulture);
            }
        }

        public static string FirstStartFromFileHint {
            get {
                return ResourceManager.GetString("FirstStartFromFileHint", resourceCulture);
            }
        }

        public static string FirstStartByHand {
            get {
                return ResourceManager.GetString("FirstStartByHand", resourceCulture);
            }
        }

        public static string FirstStartByHandHint {
            get {
                return ResourceManager.GetString("FirstStartByHandHint", resourceCulture);
            }
        }

        public static string FirstStartAddAccount {
            get {
                return ResourceManager.GetString("FirstStartAddAccount", resourceCulture);
            }
        }

        public static string FirstStartExtraName {
            get {
                return ResourceManager.GetString("FirstStartExtraName", resourceCulture);
            }
        }

        public static string FirstStartRemove {
            get {
                return ResourceManager.GetString("FirstStartRemove", resourceCulture);
            }
        }

        public static string FirstStartMoreAccounts {
            get {
                return ResourceManager.GetString("FirstStartMoreAccounts", resourceCulture);
            }
        }

        public static string FirstStartMoreAccountsHint {
            get {
                return ResourceManager.GetString("FirstStartMoreAccountsHint", resourceCulture);
            }
        }

        public static string FirstStartTryOut {
            get {
                return ResourceManager.GetString("FirstStartTryOut", resourceCulture);
            }
        }

        public static string FirstStartContinue {
            get {
                return ResourceManager.GetString("FirstStartContinue", resourceCulture);
            }
        }

        public static string FirstStartTile {
            get {
                return ResourceManager.GetString("FirstStartTile", resourceCulture);
            }
        }

        public static string FirstStartTileDesc {
            get {
                return ResourceManager.GetString("FirstStartTileDesc", resourceCulture);
            }
        }

        public static string AmazonSyncTitle {
            get {
                return ResourceManager.GetString("AmazonSyncTitle", resourceCulture);
            }
        }

        public static string AmazonSyncHint {
            get {
                return ResourceManager.GetString("AmazonSyncHint", resourceCulture);
            }
        }

        public static string AmazonSyncSignIn {
            get {
                return ResourceManager.GetString("AmazonSyncSignIn", resourceCulture);
            }
        }

        public static string AmazonSyncProgress {
            get {
                return ResourceManager.GetString("AmazonSyncProgress", resourceCulture);
            }
        }

        public static string AmazonSyncNoOrders {
            get {
                return ResourceManager.GetString("AmazonSyncNoOrders", resourceCulture);
            }
        }

        public static string AmazonSyncRefresh {
            get {
                return ResourceManager.GetString("AmazonSyncRefresh", resourceCulture);
            }
        }

        public static string AmazonOfferOne {
            get {
                return ResourceManager.GetString("AmazonOfferOne", resourceCulture);
            }
        }

        public static string AmazonOfferMany {
            get {
                return ResourceManager.GetString("AmazonOfferMany", resourceCulture);
            }
        }

        public static string AmazonOfferOpen {
            get {
                return ResourceManager.GetString("AmazonOfferOpen", resourceCulture);
            }
        }

        public static string AmazonOfferLater {
            get {
                return ResourceManager.GetString("AmazonOfferLater", resourceCulture);
            }
        }

        public static string AmazonSyncLoading {
            get {
                return ResourceManager.GetString("AmazonSyncLoading", resourceCulture);
            }
        }

        public static string AmazonSyncLoadFailed {
            get {
                return ResourceManager.GetString("AmazonSyncLoadFailed", resourceCulture);
            }
        }

        public static string AmazonSyncReadingPrices {
            get {
                return ResourceManager.GetString("AmazonSyncReadingPrices", resourceCulture);
            }
        }

        public static string AmazonSyncReadingPaths {
            get {
                return ResourceManager.GetString("AmazonSyncReadingPaths", resourceCulture);
            }
        }

        public static string AmazonSyncDone {
            get {
                return ResourceManager.GetString("AmazonSyncDone", resourceCulture);
            }
        }

        public static string OfferAmazonSyncLabel {
            get {
                return ResourceManager.GetString("OfferAmazonSyncLabel", resourceCulture);
            }
        }

        public static string AmazonSyncSpan {
            get {
                return ResourceManager.GetString("AmazonSyncSpan", resourceCulture);
            }
        }

        public static string AmazonSyncLastMonths {
            get {
                return ResourceManager.GetString("AmazonSyncLastMonths", resourceCulture);
            }
        }

        public static string AmazonSyncLog {
            get {
                return ResourceManager.GetString("AmazonSyncLog", resourceCulture);
            }
        }

        public static string AmazonSyncSpanProgress {
            get {
                return ResourceManager.GetString("AmazonSyncSpanProgress", resourceCulture);
            }
        }

        public static string AmazonSyncSpanDone {
            get {
                return ResourceManager.GetString("AmazonSyncSpanDone", resourceCulture);
            }
        }

        public static string NetWorth {
            get {
                return ResourceManager.GetString("NetWorth", resourceCulture);
            }
        }

        public static string NetWorthToday {
            get {
                return ResourceManager.GetString("NetWorthToday", resourceCulture);
            }
        }

        public static string MonthlyBalance {
            get {
                return ResourceManager.GetString("MonthlyBalance", resourceCulture);
            }
        }

        public static string Obligations {
            get {
                return ResourceManager.GetString("Obligations", resourceCulture);
            }
        }

        public static string SavingsQuotaLabel {
            get {
                return ResourceManager.GetString("SavingsQuotaLabel", resourceCulture);
            }
        }

        public static string IncreaseDecreaseMonthlyBalance {
            get {
                return ResourceManager.GetString("IncreaseDecreaseMonthlyBalance", resourceCulture);
            }
        }

        public static string IncomeVsExpenses {
            get {
                return ResourceManager.GetString("IncomeVsExpenses", resourceCulture);
            }
        }

        public static string AddNewRecords {
            get {
                return ResourceManager.GetString("AddNewRecords", resourceCulture);
            }
        }

        public static string BestPeformingAccounts {
            get {
                return ResourceManager.GetString("BestPeformingAccounts", resourceCulture);
            }
        }
    }
}
