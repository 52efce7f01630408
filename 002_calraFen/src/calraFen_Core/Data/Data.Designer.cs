using System;
using System.Data;

namespace calraFen {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Data : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class EntriesDataTable : global::System.Data.TypedTableBase<EntriesRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public EntriesRow AddEntriesRow(System.Guid ID, AccountsRow parentAccountsRowByAccount, System.DateTime Date, string Recipient, string Purpose, CategoriesRow parentCategoriesRowByCategories_Entries, decimal Value, System.DateTime BookedAt, System.DateTime CreatedAt, ObjectsRow parentObjectsRowByObjects_Entries, decimal ObjectValue, decimal ObjectAmount, decimal ObjectCost, bool Favorit, string Type, AccountsRow parentAccountsRowByTransferAccount, decimal Sum, long Sorter, string Color, string Notes, string Formula, System.Guid OrderID, string ImportChecksum, System.Guid ContraEntryID, string Record, string PayeePayerAcctNo, string PayeePayerBankCode, string EndToEndId, string OwnerRef, System.DateTime VerifiedDate, string SecurityName, string SecurityISIN, string SecurityWKN, string SecurityTransactionType, decimal SecurityQuantity, decimal SecurityPricePerUnit, string SecurityTransactionID, decimal SecurityTotalAmount, bool NonRecurring, string SwiftTransactionText, string SwiftTransactionTypeCode, string SwiftTransactionBankCode, string SwiftTransactionAccountCode, string SwiftTransactionEREF, string SpecialComment, string AmazonOrderNumber, string ModifiedAt, System.Guid ModifiedBy) {
                EntriesRow rowEntriesRow = ((EntriesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ID,
                        null,
                        Date,
                        Recipient,
                        Purpose,
                        null,
                        Value,
                        BookedAt,
                        CreatedAt,
                        null,
                        ObjectValue,
                        ObjectAmount,
                        ObjectCost,
                        Favorit,
                        Type,
                        null,
                        null,
                        Sum,
                        Sorter,
                        null,
                        null,
                        null,
                        null,
                        Color,
                        Notes,
                        Formula,
						OrderID,
						ImportChecksum,
						ContraEntryID,
						Record,
						PayeePayerAcctNo,
						PayeePayerBankCode,
						EndToEndId,
						OwnerRef,
						null,
						VerifiedDate,
						SecurityName,
						SecurityISIN,
						SecurityWKN,
						SecurityTransactionType,
						SecurityQuantity,
						SecurityPricePerUnit,
						SecurityTransactionID,
						SecurityTotalAmount,
						NonRecurring,
						SwiftTransactionText,
						SwiftTransactionTypeCode,
						SwiftTransactionBankCode,
						SwiftTransactionAccountCode,
						SwiftTransactionEREF,
						SpecialComment,
						AmazonOrderNumber,
						ModifiedAt,
						ModifiedBy};
                if ((parentAccountsRowByAccount != null)) {
                    columnValuesArray[1] = parentAccountsRowByAccount[0];
                }
                if ((parentCategoriesRowByCategories_Entries != null)) {
                    columnValuesArray[5] = parentCategoriesRowByCategories_Entries[0];
                }
                if ((parentObjectsRowByObjects_Entries != null)) {
                    columnValuesArray[9] = parentObjectsRowByObjects_Entries[0];
                }
                if ((parentAccountsRowByTransferAccount != null)) {
                    columnValuesArray[15] = parentAccountsRowByTransferAccount[0];
                }
                rowEntriesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEntriesRow);
                return rowEntriesRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public EntriesRow FindByID(System.Guid ID) {
                return ((EntriesRow)(this.Rows.Find(new object[] {
                            ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                EntriesDataTable cln = ((EntriesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new EntriesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnAccountID = base.Columns["AccountID"];
                this.columnDate = base.Columns["Date"];
                this.columnRecipient = base.Columns["Recipient"];
                this.columnPurpose = base.Columns["Purpose"];
                this.columnCategoryID = base.Columns["CategoryID"];
                this.columnValue = base.Columns["Value"];
                this.columnBookedAt = base.Columns["BookedAt"];
                this.columnCreatedAt = base.Columns["CreatedAt"];
                this.columnObjectID = base.Columns["ObjectID"];
                this.columnObjectValue = base.Columns["ObjectValue"];
                this.columnObjectAmount = base.Columns["ObjectAmount"];
                this.columnObjectCost = base.Columns["ObjectCost"];
                this.columnFavorit = base.Columns["Favorit"];
                this.columnType = base.Columns["Type"];
                this.columnTransferAccountID = base.Columns["TransferAccountID"];
                this.columnTransferAccountName = base.Columns["TransferAccountName"];
                this.columnSum = base.Columns["Sum"];
                this.columnSorter = base.Columns["Sorter"];
                this.columnCategoryName = base.Columns["CategoryName"];
                this.columnObjectName = base.Columns["ObjectName"];
                this.columnDebit = base.Columns["Debit"];
                this.columnCredit = base.Columns["Credit"];
                this.columnColor = base.Columns["Color"];
                this.columnNotes = base.Columns["Notes"];
                this.columnFormula = base.Columns["Formula"];
                this.columnOrderID = base.Columns["OrderID"];
                this.columnImportChecksum = base.Columns["ImportChecksum"];
                this.columnContraEntryID = base.Columns["ContraEntryID"];
                this.columnRecord = base.Columns["Record"];
                this.columnPayeePayerAcctNo = base.Columns["PayeePayerAcctNo"];
                this.columnPayeePayerBankCode = base.Columns["PayeePayerBankCode"];
                this.columnEndToEndId = base.Columns["EndToEndId"];
                this.columnOwnerRef = base.Columns["OwnerRef"];
                this.columnCategoryFullName = base.Columns["CategoryFullName"];
				this.columnVerifiedDate = base.Columns["VerifiedDate"];
                this.columnSecurityName = base.Columns["SecurityName"];
                this.columnSecurityISIN = base.Columns["SecurityISIN"];
                this.columnSecurityWKN = base.Columns["SecurityWKN"];
                this.columnSecurityTransactionType = base.Columns["SecurityTransactionType"];
                this.columnSecurityQuantity = base.Columns["SecurityQuantity"];
                this.columnSecurityPricePerUnit = base.Columns["SecurityPricePerUnit"];
                this.columnSecurityTransactionID = base.Columns["SecurityTransactionID"];
                this.columnSecurityTotalAmount = base.Columns["SecurityTotalAmount"];
                this.columnNonRecurring = base.Columns["NonRecurring"];
                this.columnSwiftTransactionText = base.Columns["SwiftTransactionText"];
                this.columnSwiftTransactionTypeCode = base.Columns["SwiftTransactionTypeCode"];
                this.columnSwiftTransactionBankCode = base.Columns["SwiftTransactionBankCode"];
                this.columnSwiftTransactionAccountCode = base.Columns["SwiftTransactionAccountCode"];
                this.columnSwiftTransactionEREF = base.Columns["SwiftTransactionEREF"];
                this.columnSpecialComment = base.Columns["SpecialComment"];
                this.columnAmazonOrderNumber = base.Columns["AmazonOrderNumber"];
                this.columnModifiedAt = base.Columns["ModifiedAt"];
                this.columnModifiedBy = base.Columns["ModifiedBy"];
                this.columnCategoryOrigin = base.Columns["CategoryOrigin"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnAccountID = new global::System.Data.DataColumn("AccountID", typeof(System.Guid), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnAccountID);
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnRecipient = new global::System.Data.DataColumn("Recipient", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecipient);
                this.columnPurpose = new global::System.Data.DataColumn("Purpose", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPurpose);
                this.columnCategoryID = new global::System.Data.DataColumn("CategoryID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryID);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnBookedAt = new global::System.Data.DataColumn("BookedAt", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBookedAt);
                this.columnCreatedAt = new global::System.Data.DataColumn("CreatedAt", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedAt);
                this.columnObjectID = new global::System.Data.DataColumn("ObjectID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectID);
                this.columnObjectValue = new global::System.Data.DataColumn("ObjectValue", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectValue);
                this.columnObjectAmount = new global::System.Data.DataColumn("ObjectAmount", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectAmount);
                this.columnObjectCost = new global::System.Data.DataColumn("ObjectCost", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectCost);
                this.columnFavorit = new global::System.Data.DataColumn("Favorit", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFavorit);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnType);
                this.columnTransferAccountID = new global::System.Data.DataColumn("TransferAccountID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransferAccountID);
                this.columnTransferAccountName = new global::System.Data.DataColumn("TransferAccountName", typeof(string), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnTransferAccountName);
                this.columnSum = new global::System.Data.DataColumn("Sum", typeof(decimal), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnSum);
                this.columnSorter = new global::System.Data.DataColumn("Sorter", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSorter);
                this.columnCategoryName = new global::System.Data.DataColumn("CategoryName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryName);
                this.columnObjectName = new global::System.Data.DataColumn("ObjectName", typeof(string), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnObjectName);
                this.columnDebit = new global::System.Data.DataColumn("Debit", typeof(decimal), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnDebit);
                this.columnCredit = new global::System.Data.DataColumn("Credit", typeof(decimal), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCredit);
                this.columnColor = new global::System.Data.DataColumn("Color", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColor);
                this.columnNotes = new global::System.Data.DataColumn("Notes", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotes);
                this.columnFormula = new global::System.Data.DataColumn("Formula", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormula);
                this.columnOrderID = new global::System.Data.DataColumn("OrderID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrderID);
                this.columnImportChecksum = new global::System.Data.DataColumn("ImportChecksum", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImportChecksum);
                this.columnContraEntryID = new global::System.Data.DataColumn("ContraEntryID", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContraEntryID);
                this.columnRecord = new global::System.Data.DataColumn("Record", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecord);
                this.columnPayeePayerAcctNo = new global::System.Data.DataColumn("PayeePayerAcctNo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPayeePayerAcctNo);
                this.columnPayeePayerBankCode = new global::System.Data.DataColumn("PayeePayerBankCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPayeePayerBankCode);
                this.columnEndToEndId = new global::System.Data.DataColumn("EndToEndId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndToEndId);
                this.columnOwnerRef = new global::System.Data.DataColumn("OwnerRef", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerRef);
                this.columnCategoryFullName = new global::System.Data.DataColumn("CategoryFullName", typeof(string), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCategoryFullName);
				this.columnVerifiedDate = new global::System.Data.DataColumn("VerifiedDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVerifiedDate);
                this.columnSecurityName = new global::System.Data.DataColumn("SecurityName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityName);
                this.columnSecurityISIN = new global::System.Data.DataColumn("SecurityISIN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityISIN);
                this.columnSecurityWKN = new global::System.Data.DataColumn("SecurityWKN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityWKN);
                this.columnSecurityTransactionType = new global::System.Data.DataColumn("SecurityTransactionType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityTransactionType);
                this.columnSecurityQuantity = new global::System.Data.DataColumn("SecurityQuantity", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityQuantity);
                this.columnSecurityPricePerUnit = new global::System.Data.DataColumn("SecurityPricePerUnit", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityPricePerUnit);
                this.columnSecurityTransactionID = new global::System.Data.DataColumn("SecurityTransactionID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityTransactionID);
                this.columnSecurityTotalAmount = new global::System.Data.DataColumn("SecurityTotalAmount", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityTotalAmount);
                this.columnNonRecurring = new global::System.Data.DataColumn("NonRecurring", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNonRecurring);
                this.columnSwiftTransactionText = new global::System.Data.DataColumn("SwiftTransactionText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSwiftTransactionText);
                this.columnSwiftTransactionTypeCode = new global::System.Data.DataColumn("SwiftTransactionTypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSwiftTransactionTypeCode);
                this.columnSwiftTransactionBankCode = new global::System.Data.DataColumn("SwiftTransactionBankCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSwiftTransactionBankCode);
                this.columnSwiftTransactionAccountCode = new global::System.Data.DataColumn("SwiftTransactionAccountCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSwiftTransactionAccountCode);
                this.columnSwiftTransactionEREF = new global::System.Data.DataColumn("SwiftTransactionEREF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSwiftTransactionEREF);
                this.columnSpecialComment = new global::System.Data.DataColumn("SpecialComment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpecialComment);
                this.columnAmazonOrderNumber = new global::System.Data.DataColumn("AmazonOrderNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAmazonOrderNumber);
                this.columnModifiedAt = new global::System.Data.DataColumn("ModifiedAt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedAt);
                this.columnModifiedBy = new global::System.Data.DataColumn("ModifiedBy", typeof(System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedBy);
                this.columnCategoryOrigin = new global::System.Data.DataColumn("CategoryOrigin", typeof(string), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCategoryOrigin);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("BuchungenKey1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnAccountID.Caption = "Konto ID";
                this.columnDate.Caption = "Datum";
                this.columnRecipient.Caption = "Empfänger / Auftraggeber";
                this.columnPurpose.Caption = "Zweck";
                this.columnCategoryID.Caption = "Kategorie ID";
                this.columnValue.Caption = "Betrag";
                this.columnValue.DefaultValue = ((decimal)(0m));
                this.columnBookedAt.Caption = "Gebucht am";
                this.columnCreatedAt.Caption = "Erstellt am";
                this.columnObjectID.Caption = "Objekt ID";
                this.columnObjectValue.Caption = "Objekt Stand";
                this.columnObjectValue.DefaultValue = ((decimal)(0m));
                this.columnObjectAmount.Caption = "Objekt Menge";
                this.columnObjectAmount.DefaultValue = ((decimal)(0m));
                this.columnObjectCost.Caption = "Objekt Preis";
                this.columnObjectCost.DefaultValue = ((decimal)(0m));
                this.columnFavorit.DefaultValue = false;
                this.columnType.Caption = "Typ";
                this.columnType.DefaultValue = "";
                this.columnTransferAccountName.ReadOnly = true;
                this.columnSum.Caption = "Kontostand";
                this.columnCategoryName.ReadOnly = true;
                this.columnCategoryName.Caption = "Kategorie";
                this.columnObjectName.ReadOnly = true;
                this.columnObjectName.Caption = "Objekt";
                this.columnDebit.ReadOnly = true;
                this.columnDebit.Caption = "Ausgabe";
                this.columnCredit.ReadOnly = true;
                this.columnCredit.Caption = "Einnahme";
                this.columnColor.Caption = "Farbe";
                this.columnNotes.DefaultValue = "";
                this.columnFormula.Caption = "Formel";
                this.columnFormula.DefaultValue = "";
                this.columnPayeePayerAcctNo.Caption = "IBAN / Kontonummer";
                this.columnPayeePayerBankCode.Caption = "BIC / BLZ";
                this.columnEndToEndId.Caption = "Ende-zu-Ende-Referenz";
                this.columnCategoryFullName.ReadOnly = true;
                this.columnCategoryFullName.DefaultValue = "";
                this.columnSecurityName.Caption = "Wertpapiername";
                this.columnSecurityISIN.Caption = "ISIN";
                this.columnSecurityWKN.Caption = "WKN";
                this.columnSecurityTransactionType.Caption = "Wertpapier-Transaktionstyp";
                this.columnSecurityQuantity.Caption = "Wertpapier Anzahl";
                this.columnSecurityPricePerUnit.Caption = "Wertpapier Preis pro Einheit";
                this.columnSecurityTransactionID.Caption = "Wertpapier Ordernummer";
                this.columnSecurityTotalAmount.Caption = "Wertpapier Summe";
                this.columnNonRecurring.DefaultValue = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public EntriesRow NewEntriesRow() {
                return ((EntriesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EntriesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(EntriesRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitExpressions() {
                this.TransferAccountNameColumn.Expression = "IIF(Type=\'u\', IIF(Parent(TransferAccount).Accountname IS NULL,\'Umbuchung: Gegenkonto" +
                    " fehlt\', \'Umbuchung: \'+Parent(TransferAccount).Accountname), IIF(Type=\'s\', \'Spl" +
                    "itbuchung\', \'\'))";
                this.CategoryNameColumn.Expression = "IIF(Type<>\'\',TransferAccountName,IIF(CategoryID is NULL, \'\',Parent(Categories_Entri" +
                    "es).Name))";
                this.ObjectNameColumn.Expression = "Parent(Objects_Entries).Name";
                this.DebitColumn.Expression = "IIF(value<0,value*-1,NULL)";
                this.CreditColumn.Expression = "IIF(value>0,value,NULL)";
				this.CategoryFullNameColumn.Expression = "IIF(Type<>\'\',TransferAccountName,IIF(CategoryID is NULL, \'\',Parent(Categories_Entries" +
                    ").FullName))";
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EntriesRowChanged != null)) {
                    this.EntriesRowChanged(this, new EntriesRowChangeEvent(((EntriesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EntriesRowChanging != null)) {
                    this.EntriesRowChanging(this, new EntriesRowChangeEvent(((EntriesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EntriesRowDeleted != null)) {
                    this.EntriesRowDeleted(this, new EntriesRowChangeEvent(((EntriesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EntriesRowDeleting != null)) {
                    this.EntriesRowDeleting(this, new EntriesRowChangeEvent(((EntriesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveEntriesRow(EntriesRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                Data ds = new Data();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "EntriesDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
		
            protected override void OnColumnChanging(System.Data.DataColumnChangeEventArgs e)
            {
                calraFen.Categorizing.CategoryOrigin.OnColumnChanging(e);
                base.OnColumnChanging(e);
            }
		
            internal bool DeferTagsDisplay { get; set; } = false;
		
            public void InitTagsDisplayColumn()
            {
                if (_tagsDisplayColumn != null)
                    return;
                _tagsDisplayColumn = new DataColumn("TagsDisplay", typeof(string))
                {
                    DefaultValue    = "",
                    ColumnMapping   = MappingType.Hidden
                };
                Columns.Add(_tagsDisplayColumn);
                if (DataSet is Data dataSet)
                {
                    // Tags.RowChanged fires for INSERT/UPDATE/SetParentRow — use e.Row directly
                    dataSet.Tags.RowChanged += (s, e) => RefreshTagsDisplay(e.Row as TagsRow);
                    // RowDeleted for Tags: original EntryID must be read from the row
                    dataSet.Tags.RowDeleted += (s, e) =>
                    {
                        try
                        {
                            Guid? entryID = (Guid?)e.Row["EntryID", System.Data.DataRowVersion.Original];
                            var entry = FindByID((Guid)entryID);
                            entry?.RefreshTagsDisplay();
                        }
                        catch { }
                    };
                }
            }
		
            private void RefreshTagsDisplay(TagsRow tagRow)
            {
                if (tagRow == null || DeferTagsDisplay) return;
                try
                {
                    var entry = FindByID(tagRow.EntryID);
                    entry?.RefreshTagsDisplay();
                }
                catch { }
            }
		
			#region Findet ein Duplikat dieser Buchung in den geladenen Datensätzen

			/// <summary>
			/// Findet ein Duplikat dieser Buchung in den geladenen Datensätzen, also einen anderen
			/// Datensatz des aktuellen Kontos mit gleichem Betrag. Stimmt das Datum eines Eintrags
			/// mit dem Valutadatum überein, wird dieser Eintrag sofort zurückgegeben. Stimmt es nur
			/// mit dem Buchungsdatum überein, wird der erste solche Eintrag gemerkt und zurückgegeben,
			/// falls kein Eintrag mit passendem Valutadatum gefunden wird.
			/// </summary>
			/// <param name="bookingDate">Buchungsdatum</param>
			/// <param name="valueDate">Valutadatum</param>
			/// <param name="amount">Betrag</param>
			/// <returns>Datenzeile der passenden Buchung. KEIN EIGENES REFERENZOBJEKT!</returns>
			public Data.EntriesRow GetDuplicate(DateTime bookingDate, DateTime valueDate, Decimal amount)
			{
				Guid accountID = Global.CurrentAccount.ID;
                Data.EntriesRow closestMatch = null;

				// Duplikate gibt es nur, wenn die Buchungen, sichtbare sind, also nur auf dem gerade
				// gewählten Konto.
				foreach (Data.EntriesRow myEntriesRow in Rows)
					if (!((myEntriesRow.RowState == DataRowState.Detached)
						|| (myEntriesRow.RowState == DataRowState.Deleted)
						|| (myEntriesRow.IsAccountIDNull())
						|| (myEntriesRow.AccountID != accountID)
						|| (myEntriesRow.IsValueNull())     		// Jede Buchung braucht einen Betrag.
						|| (myEntriesRow.Value != amount)           // Das Vorzeichen muss auch stimmen.
						|| (myEntriesRow.IsDateNull())))     		// Muss immer einen Wert haben.
						   											// BookedAt darf null sein.
					{
						// Datum stimmt mit dem Valutadatum überein.
						// → perfekter Treffer, sofort zurückgeben
						if (myEntriesRow.Date.Date == valueDate.Date)
							return myEntriesRow;

						// Datum stimmt nur mit dem Buchungsdatum überein – ersten solchen Treffer
						// merken, ein Treffer auf das Valutadatum hat Vorrang.
						if (myEntriesRow.Date.Date == bookingDate.Date && closestMatch == null)
							closestMatch = myEntriesRow;
					}

				return closestMatch;
			}
			#endregion
        }
    }
}
