namespace calraFen
{
    partial class ImportWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportWizard));
            this.tpSelect = new System.Windows.Forms.TabPage();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPfad = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.tpAssign = new System.Windows.Forms.TabPage();
            this.line3 = new bralevoLib.Line();
            this.btnRemove = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lbTarget = new System.Windows.Forms.ListBox();
            this.lbSource = new System.Windows.Forms.ListBox();
            this.btnAssign = new System.Windows.Forms.Button();
            this.listFields = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.cbCreateObjekte = new System.Windows.Forms.CheckBox();
            this.cbCreateCategories = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tpFormat = new System.Windows.Forms.TabPage();
            this.tbRowNumber = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.cbUpperLower = new System.Windows.Forms.CheckBox();
            this.lblSourceCaption = new bralevoLib.Line();
            this.line2 = new bralevoLib.Line();
            this.btnReadFormattedFile = new System.Windows.Forms.Button();
            this.dgvSource = new System.Windows.Forms.DataGridView();
            this.tbQuote = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbDelimiter = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbHeadline = new System.Windows.Forms.CheckBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tpFinish = new System.Windows.Forms.TabPage();
            this.cbImportDuplicates = new System.Windows.Forms.CheckBox();
            this.line5 = new bralevoLib.Line();
            this.line4 = new bralevoLib.Line();
            this.lbProtokoll = new System.Windows.Forms.TextBox();
            this.dgvTarget = new System.Windows.Forms.DataGridView();
            this._oMainTabControl.SuspendLayout();
            this.tpSelect.SuspendLayout();
            this.tpAssign.SuspendLayout();
            this.tpFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRowNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSource)).BeginInit();
            this.tpFinish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTarget)).BeginInit();
            this.SuspendLayout();
            // 
            // _oFinishBtn
            // 
            resources.ApplyResources(this._oFinishBtn, "_oFinishBtn");
            // 
            // _oNextBtn
            // 
            resources.ApplyResources(this._oNextBtn, "_oNextBtn");
            // 
            // _oPreviousBtn
            // 
            resources.ApplyResources(this._oPreviousBtn, "_oPreviousBtn");
            // 
            // _oCancelBtn
            // 
            resources.ApplyResources(this._oCancelBtn, "_oCancelBtn");
            // 
            // _oMainTabControl
            // 
            this._oMainTabControl.Controls.Add(this.tpSelect);
            this._oMainTabControl.Controls.Add(this.tpFormat);
            this._oMainTabControl.Controls.Add(this.tpAssign);
            this._oMainTabControl.Controls.Add(this.tpFinish);
            resources.ApplyResources(this._oMainTabControl, "_oMainTabControl");
            // 
            // line1
            // 
            resources.ApplyResources(this.line1, "line1");
            // 
            // tpSelect
            // 
            this.tpSelect.Controls.Add(this.label9);
            this.tpSelect.Controls.Add(this.label2);
            this.tpSelect.Controls.Add(this.tbPfad);
            this.tpSelect.Controls.Add(this.btnOpen);
            resources.ApplyResources(this.tpSelect, "tpSelect");
            this.tpSelect.Name = "tpSelect";
            this.tpSelect.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbPfad
            // 
            this.tbPfad.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbPfad.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.tbPfad, "tbPfad");
            this.tbPfad.Name = "tbPfad";
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // tpAssign
            // 
            this.tpAssign.Controls.Add(this.line3);
            this.tpAssign.Controls.Add(this.btnRemove);
            this.tpAssign.Controls.Add(this.label5);
            this.tpAssign.Controls.Add(this.lbTarget);
            this.tpAssign.Controls.Add(this.lbSource);
            this.tpAssign.Controls.Add(this.btnAssign);
            this.tpAssign.Controls.Add(this.listFields);
            this.tpAssign.Controls.Add(this.cbCreateObjekte);
            this.tpAssign.Controls.Add(this.cbCreateCategories);
            this.tpAssign.Controls.Add(this.label3);
            this.tpAssign.Controls.Add(this.label1);
            resources.ApplyResources(this.tpAssign, "tpAssign");
            this.tpAssign.Name = "tpAssign";
            this.tpAssign.UseVisualStyleBackColor = true;
            // 
            // line3
            // 
            this.line3.Expandable = false;
            resources.ApplyResources(this.line3, "line3");
            this.line3.Name = "line3";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lbTarget
            // 
            this.lbTarget.FormattingEnabled = true;
            resources.ApplyResources(this.lbTarget, "lbTarget");
            this.lbTarget.Name = "lbTarget";
            this.lbTarget.SelectedIndexChanged += new System.EventHandler(this.listFields_SelectedIndexChanged);
            // 
            // lbSource
            // 
            this.lbSource.FormattingEnabled = true;
            resources.ApplyResources(this.lbSource, "lbSource");
            this.lbSource.Name = "lbSource";
            this.lbSource.SelectedIndexChanged += new System.EventHandler(this.listFields_SelectedIndexChanged);
            // 
            // btnAssign
            // 
            resources.ApplyResources(this.btnAssign, "btnAssign");
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // listFields
            // 
            this.listFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listFields.FullRowSelect = true;
            this.listFields.GridLines = true;
            this.listFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listFields.HideSelection = false;
            resources.ApplyResources(this.listFields, "listFields");
            this.listFields.MultiSelect = false;
            this.listFields.Name = "listFields";
            this.listFields.UseCompatibleStateImageBehavior = false;
            this.listFields.View = System.Windows.Forms.View.Details;
            this.listFields.SelectedIndexChanged += new System.EventHandler(this.listFields_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // cbCreateObjekte
            // 
            resources.ApplyResources(this.cbCreateObjekte, "cbCreateObjekte");
            this.cbCreateObjekte.Name = "cbCreateObjekte";
            // 
            // cbCreateCategories
            // 
            resources.ApplyResources(this.cbCreateCategories, "cbCreateCategories");
            this.cbCreateCategories.Name = "cbCreateCategories";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tpFormat
            // 
            this.tpFormat.Controls.Add(this.tbRowNumber);
            this.tpFormat.Controls.Add(this.label7);
            this.tpFormat.Controls.Add(this.cbUpperLower);
            this.tpFormat.Controls.Add(this.lblSourceCaption);
            this.tpFormat.Controls.Add(this.line2);
            this.tpFormat.Controls.Add(this.btnReadFormattedFile);
            this.tpFormat.Controls.Add(this.dgvSource);
            this.tpFormat.Controls.Add(this.tbQuote);
            this.tpFormat.Controls.Add(this.label4);
            this.tpFormat.Controls.Add(this.tbDelimiter);
            this.tpFormat.Controls.Add(this.label6);
            this.tpFormat.Controls.Add(this.cbHeadline);
            resources.ApplyResources(this.tpFormat, "tpFormat");
            this.tpFormat.Name = "tpFormat";
            this.tpFormat.UseVisualStyleBackColor = true;
            // 
            // tbRowNumber
            // 
            resources.ApplyResources(this.tbRowNumber, "tbRowNumber");
            this.tbRowNumber.Name = "tbRowNumber";
            this.tbRowNumber.ValueChanged += new System.EventHandler(this.tbRowNumber_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cbUpperLower
            // 
            resources.ApplyResources(this.cbUpperLower, "cbUpperLower");
            this.cbUpperLower.Name = "cbUpperLower";
            this.cbUpperLower.UseVisualStyleBackColor = true;
            this.cbUpperLower.CheckedChanged += new System.EventHandler(this.cbUpperLower_CheckedChanged);
            // 
            // lblSourceCaption
            // 
            this.lblSourceCaption.Expandable = false;
            resources.ApplyResources(this.lblSourceCaption, "lblSourceCaption");
            this.lblSourceCaption.Name = "lblSourceCaption";
            // 
            // line2
            // 
            this.line2.Expandable = false;
            resources.ApplyResources(this.line2, "line2");
            this.line2.Name = "line2";
            // 
            // btnReadFormattedFile
            // 
            resources.ApplyResources(this.btnReadFormattedFile, "btnReadFormattedFile");
            this.btnReadFormattedFile.Name = "btnReadFormattedFile";
            this.btnReadFormattedFile.UseVisualStyleBackColor = true;
            this.btnReadFormattedFile.Click += new System.EventHandler(this.btnReadFormattedFile_Click);
            // 
            // dgvSource
            // 
            this.dgvSource.AllowUserToAddRows = false;
            this.dgvSource.AllowUserToDeleteRows = false;
            this.dgvSource.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvSource, "dgvSource");
            this.dgvSource.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSource.Name = "dgvSource";
            this.dgvSource.ReadOnly = true;
            this.dgvSource.RowHeadersVisible = false;
            this.dgvSource.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // tbQuote
            // 
            resources.ApplyResources(this.tbQuote, "tbQuote");
            this.tbQuote.Name = "tbQuote";
            this.tbQuote.TextChanged += new System.EventHandler(this.tbDelimiter_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbDelimiter
            // 
            resources.ApplyResources(this.tbDelimiter, "tbDelimiter");
            this.tbDelimiter.Name = "tbDelimiter";
            this.tbDelimiter.TextChanged += new System.EventHandler(this.tbSeperator_TextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbHeadline
            // 
            resources.ApplyResources(this.cbHeadline, "cbHeadline");
            this.cbHeadline.Checked = true;
            this.cbHeadline.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbHeadline.Name = "cbHeadline";
            this.cbHeadline.CheckedChanged += new System.EventHandler(this.cbHeadline_CheckedChanged);
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // tpFinish
            // 
            this.tpFinish.Controls.Add(this.cbImportDuplicates);
            this.tpFinish.Controls.Add(this.line5);
            this.tpFinish.Controls.Add(this.line4);
            this.tpFinish.Controls.Add(this.lbProtokoll);
            this.tpFinish.Controls.Add(this.dgvTarget);
            resources.ApplyResources(this.tpFinish, "tpFinish");
            this.tpFinish.Name = "tpFinish";
            this.tpFinish.UseVisualStyleBackColor = true;
            // 
            // cbImportDuplicates
            // 
            resources.ApplyResources(this.cbImportDuplicates, "cbImportDuplicates");
            this.cbImportDuplicates.Name = "cbImportDuplicates";
            this.cbImportDuplicates.UseVisualStyleBackColor = true;
            // 
            // line5
            // 
            this.line5.Expandable = false;
            resources.ApplyResources(this.line5, "line5");
            this.line5.Name = "line5";
            // 
            // line4
            // 
            this.line4.Expandable = false;
            resources.ApplyResources(this.line4, "line4");
            this.line4.Name = "line4";
            // 
            // lbProtokoll
            // 
            resources.ApplyResources(this.lbProtokoll, "lbProtokoll");
            this.lbProtokoll.Name = "lbProtokoll";
            this.lbProtokoll.ReadOnly = true;
            // 
            // dgvTarget
            // 
            this.dgvTarget.AllowUserToAddRows = false;
            this.dgvTarget.AllowUserToDeleteRows = false;
            this.dgvTarget.AllowUserToResizeRows = false;
            this.dgvTarget.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvTarget, "dgvTarget");
            this.dgvTarget.Name = "dgvTarget";
            this.dgvTarget.ReadOnly = true;
            this.dgvTarget.RowHeadersVisible = false;
            this.dgvTarget.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ImportWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportWizard";
            this.ShowInTaskbar = false;
            this._oMainTabControl.ResumeLayout(false);
            this.tpSelect.ResumeLayout(false);
            this.tpSelect.PerformLayout();
            this.tpAssign.ResumeLayout(false);
            this.tpAssign.PerformLayout();
            this.tpFormat.ResumeLayout(false);
            this.tpFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRowNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSource)).EndInit();
            this.tpFinish.ResumeLayout(false);
            this.tpFinish.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTarget)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tpSelect;
        private System.Windows.Forms.TextBox tbPfad;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tpAssign;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListBox lbTarget;
        private System.Windows.Forms.ListBox lbSource;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.ListView listFields;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.CheckBox cbCreateObjekte;
        private System.Windows.Forms.CheckBox cbCreateCategories;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tpFormat;
        private System.Windows.Forms.Button btnReadFormattedFile;
        private System.Windows.Forms.DataGridView dgvSource;
        private System.Windows.Forms.TextBox tbQuote;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbDelimiter;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cbHeadline;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TabPage tpFinish;
        private System.Windows.Forms.DataGridView dgvTarget;
        private System.Windows.Forms.TextBox lbProtokoll;
        private bralevoLib.Line line2;
        private bralevoLib.Line line3;
        private bralevoLib.Line line4;
        private bralevoLib.Line lblSourceCaption;
        private bralevoLib.Line line5;
        private System.Windows.Forms.CheckBox cbUpperLower;
        private System.Windows.Forms.NumericUpDown tbRowNumber;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbImportDuplicates;
    }
}
