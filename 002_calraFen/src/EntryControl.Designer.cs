namespace calraFen
{
    partial class EntryControl
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryControl));
            this.pMain = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.tbRecord = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbEntry = new System.Windows.Forms.RadioButton();
            this.rbTransfer = new System.Windows.Forms.RadioButton();
            this.rbSplit = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.tbTags = new PopupTest.bralevoCompleteTextBox();
            this.btnSplit = new System.Windows.Forms.LinkLabel();
            this.label8 = new System.Windows.Forms.Label();
            this.tbDatum = new System.Windows.Forms.DateTimePicker();
            this.rbAus = new System.Windows.Forms.RadioButton();
            this.rbEin = new System.Windows.Forms.RadioButton();
            this.lblRecipient = new System.Windows.Forms.Label();
            this.tbEmpfaenger = new System.Windows.Forms.TextBox();
            this.tbZweck = new System.Windows.Forms.TextBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tbBetrag = new System.Windows.Forms.TextBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.korComboBox1 = new bralevoComboBox();
            this.cbAccounts = new System.Windows.Forms.ComboBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tbPreis = new System.Windows.Forms.TextBox();
            this.lblObjekt = new System.Windows.Forms.Label();
            this.tbStand = new System.Windows.Forms.TextBox();
            this.tbMenge = new System.Windows.Forms.TextBox();
            this.lblPreis = new System.Windows.Forms.Label();
            this.lblMenge = new System.Windows.Forms.Label();
            this.cbObjekte = new System.Windows.Forms.ComboBox();
            this.lblStand = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tbFormula = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblCreatedAt = new System.Windows.Forms.Label();
            this.tbNotes = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbFavorit = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpValueDate = new System.Windows.Forms.DateTimePicker();
            this.cbColors = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pAuto = new System.Windows.Forms.Panel();
            this.pMisc = new System.Windows.Forms.Panel();
            this.saveCancelControl3 = new SaveCancelControl();
            this.btnMisc = new korLib.korTabButton();
            this.btnAuto = new korLib.korTabButton();
            this.btnEntry = new korLib.korTabButton();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.pMain.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pAuto.SuspendLayout();
            this.pMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // pMain
            // 
            this.pMain.Controls.Add(this.label7);
            this.pMain.Controls.Add(this.tbRecord);
            this.pMain.Controls.Add(this.panel4);
            this.pMain.Controls.Add(this.panel3);
            this.pMain.Controls.Add(this.panel2);
            this.pMain.Controls.Add(this.label9);
            this.pMain.Controls.Add(this.tbTags);
            this.pMain.Controls.Add(this.btnSplit);
            this.pMain.Controls.Add(this.label8);
            this.pMain.Controls.Add(this.tbDatum);
            this.pMain.Controls.Add(this.rbAus);
            this.pMain.Controls.Add(this.rbEin);
            this.pMain.Controls.Add(this.lblRecipient);
            this.pMain.Controls.Add(this.tbEmpfaenger);
            this.pMain.Controls.Add(this.tbZweck);
            this.pMain.Controls.Add(this.lblCategory);
            this.pMain.Controls.Add(this.label21);
            this.pMain.Controls.Add(this.tbBetrag);
            this.pMain.Controls.Add(this.lblValue);
            this.pMain.Controls.Add(this.korComboBox1);
            this.pMain.Controls.Add(this.cbAccounts);
            resources.ApplyResources(this.pMain, "pMain");
            this.pMain.Name = "pMain";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbRecord
            // 
            resources.ApplyResources(this.tbRecord, "tbRecord");
            this.tbRecord.Name = "tbRecord";
            this.tbRecord.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbEntry);
            this.panel4.Controls.Add(this.rbTransfer);
            this.panel4.Controls.Add(this.rbSplit);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // rbEntry
            // 
            resources.ApplyResources(this.rbEntry, "rbEntry");
            this.rbEntry.Checked = true;
            this.rbEntry.Name = "rbEntry";
            this.rbEntry.TabStop = true;
            this.rbEntry.UseVisualStyleBackColor = true;
            this.rbEntry.CheckedChanged += new System.EventHandler(this.TypeChanged);
            // 
            // rbTransfer
            // 
            resources.ApplyResources(this.rbTransfer, "rbTransfer");
            this.rbTransfer.Name = "rbTransfer";
            this.rbTransfer.UseVisualStyleBackColor = true;
            this.rbTransfer.CheckedChanged += new System.EventHandler(this.TypeChanged);
            // 
            // rbSplit
            // 
            resources.ApplyResources(this.rbSplit, "rbSplit");
            this.rbSplit.Name = "rbSplit";
            this.rbSplit.UseVisualStyleBackColor = true;
            this.rbSplit.CheckedChanged += new System.EventHandler(this.TypeChanged);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbTags
            // 
            resources.ApplyResources(this.tbTags, "tbTags");
            this.tbTags.Name = "tbTags";
            this.tbTags.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // btnSplit
            // 
            resources.ApplyResources(this.btnSplit, "btnSplit");
            this.btnSplit.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.btnSplit.LinkColor = System.Drawing.Color.FromArgb(21, 66, 146);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.TabStop = true;
            this.btnSplit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnSplit_LinkClicked);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbDatum
            // 
            this.tbDatum.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.tbDatum, "tbDatum");
            this.tbDatum.Name = "tbDatum";
            this.tbDatum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // rbAus
            // 
            this.rbAus.Checked = true;
            resources.ApplyResources(this.rbAus, "rbAus");
            this.rbAus.Name = "rbAus";
            this.rbAus.TabStop = true;
            this.rbAus.CheckedChanged += new System.EventHandler(this.DirectionChanged);
            this.rbAus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // rbEin
            // 
            resources.ApplyResources(this.rbEin, "rbEin");
            this.rbEin.Name = "rbEin";
            this.rbEin.CheckedChanged += new System.EventHandler(this.DirectionChanged);
            this.rbEin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // lblRecipient
            // 
            resources.ApplyResources(this.lblRecipient, "lblRecipient");
            this.lblRecipient.Name = "lblRecipient";
            // 
            // tbEmpfaenger
            // 
            this.tbEmpfaenger.AcceptsReturn = true;
            this.tbEmpfaenger.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbEmpfaenger.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.tbEmpfaenger, "tbEmpfaenger");
            this.tbEmpfaenger.Name = "tbEmpfaenger";
            this.tbEmpfaenger.TextChanged += new System.EventHandler(this.field_TextChanged);
            this.tbEmpfaenger.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Submit_PreviewKeyDown);
            this.tbEmpfaenger.Validated += new System.EventHandler(this.field_Validated);
            // 
            // tbZweck
            // 
            this.tbZweck.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbZweck.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.tbZweck, "tbZweck");
            this.tbZweck.Name = "tbZweck";
            this.tbZweck.TextChanged += new System.EventHandler(this.field_TextChanged);
            this.tbZweck.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Submit_PreviewKeyDown);
            this.tbZweck.Validated += new System.EventHandler(this.field_Validated);
            // 
            // lblCategory
            // 
            resources.ApplyResources(this.lblCategory, "lblCategory");
            this.lblCategory.Name = "lblCategory";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbBetrag
            // 
            resources.ApplyResources(this.tbBetrag, "tbBetrag");
            this.tbBetrag.Name = "tbBetrag";
            this.tbBetrag.TextChanged += new System.EventHandler(this.DirectionChanged);
            this.tbBetrag.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.lblValue.Name = "lblValue";
            // 
            // korComboBox1
            // 
            this.korComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            resources.ApplyResources(this.korComboBox1, "korComboBox1");
            this.korComboBox1.Name = "korComboBox1";
            this.korComboBox1.SelectedIndexChanged += new System.EventHandler(this.cbKategorie_SelectedIndexChanged);
            // 
            // cbAccounts
            // 
            this.cbAccounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAccounts.FormattingEnabled = true;
            resources.ApplyResources(this.cbAccounts, "cbAccounts");
            this.cbAccounts.Name = "cbAccounts";
            this.cbAccounts.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // tbPreis
            // 
            resources.ApplyResources(this.tbPreis, "tbPreis");
            this.tbPreis.Name = "tbPreis";
            this.tbPreis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // lblObjekt
            // 
            resources.ApplyResources(this.lblObjekt, "lblObjekt");
            this.lblObjekt.Name = "lblObjekt";
            // 
            // tbStand
            // 
            resources.ApplyResources(this.tbStand, "tbStand");
            this.tbStand.Name = "tbStand";
            this.tbStand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // tbMenge
            // 
            resources.ApplyResources(this.tbMenge, "tbMenge");
            this.tbMenge.Name = "tbMenge";
            this.tbMenge.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // lblPreis
            // 
            resources.ApplyResources(this.lblPreis, "lblPreis");
            this.lblPreis.Name = "lblPreis";
            // 
            // lblMenge
            // 
            resources.ApplyResources(this.lblMenge, "lblMenge");
            this.lblMenge.Name = "lblMenge";
            // 
            // cbObjekte
            // 
            this.cbObjekte.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbObjekte, "cbObjekte");
            this.cbObjekte.Name = "cbObjekte";
            this.cbObjekte.SelectedIndexChanged += new System.EventHandler(this.cbObjekte_SelectedIndexChanged);
            // 
            // lblStand
            // 
            resources.ApplyResources(this.lblStand, "lblStand");
            this.lblStand.Name = "lblStand";
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // tbFormula
            // 
            this.tbFormula.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbFormula, "tbFormula");
            this.tbFormula.Name = "tbFormula";
            this.tbFormula.ReadOnly = true;
            this.tbFormula.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblCreatedAt
            // 
            resources.ApplyResources(this.lblCreatedAt, "lblCreatedAt");
            this.lblCreatedAt.Name = "lblCreatedAt";
            // 
            // tbNotes
            // 
            resources.ApplyResources(this.tbNotes, "tbNotes");
            this.tbNotes.Name = "tbNotes";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbFavorit
            // 
            resources.ApplyResources(this.cbFavorit, "cbFavorit");
            this.cbFavorit.Name = "cbFavorit";
            this.cbFavorit.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dtpValueDate
            // 
            this.dtpValueDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpValueDate, "dtpValueDate");
            this.dtpValueDate.Name = "dtpValueDate";
            this.dtpValueDate.ShowCheckBox = true;
            this.dtpValueDate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // cbColors
            // 
            this.cbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColors.FormattingEnabled = true;
            resources.ApplyResources(this.cbColors, "cbColors");
            this.cbColors.Name = "cbColors";
            this.cbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
            this.cbColors.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Submit_KeyPress);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pAuto
            // 
            this.pAuto.Controls.Add(this.panel5);
            this.pAuto.Controls.Add(this.lblObjekt);
            this.pAuto.Controls.Add(this.tbPreis);
            this.pAuto.Controls.Add(this.label1);
            this.pAuto.Controls.Add(this.tbStand);
            this.pAuto.Controls.Add(this.lblStand);
            this.pAuto.Controls.Add(this.tbMenge);
            this.pAuto.Controls.Add(this.cbObjekte);
            this.pAuto.Controls.Add(this.lblPreis);
            this.pAuto.Controls.Add(this.lblMenge);
            resources.ApplyResources(this.pAuto, "pAuto");
            this.pAuto.Name = "pAuto";
            // 
            // pMisc
            // 
            this.pMisc.Controls.Add(this.panel7);
            this.pMisc.Controls.Add(this.label2);
            this.pMisc.Controls.Add(this.panel6);
            this.pMisc.Controls.Add(this.tbFormula);
            this.pMisc.Controls.Add(this.label3);
            this.pMisc.Controls.Add(this.label6);
            this.pMisc.Controls.Add(this.cbColors);
            this.pMisc.Controls.Add(this.label5);
            this.pMisc.Controls.Add(this.dtpValueDate);
            this.pMisc.Controls.Add(this.lblCreatedAt);
            this.pMisc.Controls.Add(this.cbFavorit);
            this.pMisc.Controls.Add(this.tbNotes);
            this.pMisc.Controls.Add(this.label4);
            resources.ApplyResources(this.pMisc, "pMisc");
            this.pMisc.Name = "pMisc";
            // 
            // saveCancelControl3
            // 
            resources.ApplyResources(this.saveCancelControl3, "saveCancelControl3");
            this.saveCancelControl3.Name = "saveCancelControl3";
            this.saveCancelControl3.Save += new System.EventHandler(this.saveCancelControl1_Save);
            this.saveCancelControl3.Cancel += new System.EventHandler(this.saveCancelControl1_Cancel);
            // 
            // btnMisc
            // 
            resources.ApplyResources(this.btnMisc, "btnMisc");
            this.btnMisc.Name = "btnMisc";
            this.btnMisc.Selected = false;
            this.btnMisc.UseVisualStyleBackColor = true;
            this.btnMisc.Click += new System.EventHandler(this.TabChanged);
            // 
            // btnAuto
            // 
            resources.ApplyResources(this.btnAuto, "btnAuto");
            this.btnAuto.Name = "btnAuto";
            this.btnAuto.Selected = false;
            this.btnAuto.UseVisualStyleBackColor = true;
            this.btnAuto.Click += new System.EventHandler(this.TabChanged);
            // 
            // btnEntry
            // 
            resources.ApplyResources(this.btnEntry, "btnEntry");
            this.btnEntry.Name = "btnEntry";
            this.btnEntry.Selected = false;
            this.btnEntry.UseVisualStyleBackColor = true;
            this.btnEntry.Click += new System.EventHandler(this.TabChanged);
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.dataGridViewComboBoxColumn1.DisplayStyleForCurrentCellOnly = true;
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.Items.AddRange(new object[] {
            "test",
            "test2",
            "test3",
            "test4"});
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            // 
            // EntryControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(228, 228, 228);
            this.Controls.Add(this.pMain);
            this.Controls.Add(this.pMisc);
            this.Controls.Add(this.saveCancelControl3);
            this.Controls.Add(this.pAuto);
            this.Controls.Add(this.btnMisc);
            this.Controls.Add(this.btnAuto);
            this.Controls.Add(this.btnEntry);
            this.Name = "EntryControl";
            this.Resize += new System.EventHandler(this.EntryControl_Resize);
            this.pMain.ResumeLayout(false);
            this.pMain.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.pAuto.ResumeLayout(false);
            this.pAuto.PerformLayout();
            this.pMisc.ResumeLayout(false);
            this.pMisc.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
