namespace calraFen
{
    partial class OrderForm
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

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbWorkdayOnly = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.dtpBegin = new System.Windows.Forms.DateTimePicker();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tbEmpfaenger = new System.Windows.Forms.TextBox();
            this.tbZweck = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tbBetrag = new System.Windows.Forms.TextBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.rbDaily = new System.Windows.Forms.RadioButton();
            this.rbWeekly = new System.Windows.Forms.RadioButton();
            this.rbMonthly = new System.Windows.Forms.RadioButton();
            this.rbYearly = new System.Windows.Forms.RadioButton();
            this.pControly = new System.Windows.Forms.Panel();
            this.cbOrders = new System.Windows.Forms.ComboBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cbAuto = new System.Windows.Forms.CheckBox();
            this.cbAccount = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cbColors = new System.Windows.Forms.ComboBox();
            this.lblEnd = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.lblLastEntry = new bralevoLib.bralevoLinkLabel();
            this.line3 = new bralevoLib.Line();
            this.lineProperties = new bralevoLib.Line();
            this.line1 = new bralevoLib.Line();
            this.bralevoTabControl1 = new bralevoLib.bralevoTabControl();
            this.tpDaily = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.day_DayIntervall = new System.Windows.Forms.NumericUpDown();
            this.tpMonthly = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.month_dayOfMonth = new System.Windows.Forms.NumericUpDown();
            this.month_monthIntervall = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tpYearly = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.year_month = new System.Windows.Forms.ComboBox();
            this.year_dayOfMonth = new System.Windows.Forms.NumericUpDown();
            this.tpWeekly = new System.Windows.Forms.TabPage();
            this.cbWeekDay3_Wed = new System.Windows.Forms.CheckBox();
            this.cbWeekDay6_Sat = new System.Windows.Forms.CheckBox();
            this.cbWeekDay2_Tue = new System.Windows.Forms.CheckBox();
            this.cbWeekDay5_Fri = new System.Windows.Forms.CheckBox();
            this.cbWeekDay4_Thu = new System.Windows.Forms.CheckBox();
            this.cbWeekDay1_Mon = new System.Windows.Forms.CheckBox();
            this.cbWeekDay0_Sun = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.week_weekIntervall = new System.Windows.Forms.NumericUpDown();
            this.bralevoComboBox1 = new bralevoComboBox();
            this.bralevoTabControl1.SuspendLayout();
            this.tpDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.day_DayIntervall)).BeginInit();
            this.tpMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.month_dayOfMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.month_monthIntervall)).BeginInit();
            this.tpYearly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.year_dayOfMonth)).BeginInit();
            this.tpWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.week_weekIntervall)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbWorkdayOnly
            // 
            resources.ApplyResources(this.cbWorkdayOnly, "cbWorkdayOnly");
            this.cbWorkdayOnly.Name = "cbWorkdayOnly";
            this.cbWorkdayOnly.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // dtpBegin
            // 
            this.dtpBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpBegin, "dtpBegin");
            this.dtpBegin.Name = "dtpBegin";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbEmpfaenger
            // 
            this.tbEmpfaenger.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbEmpfaenger.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.tbEmpfaenger, "tbEmpfaenger");
            this.tbEmpfaenger.Name = "tbEmpfaenger";
            // 
            // tbZweck
            // 
            this.tbZweck.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbZweck.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            resources.ApplyResources(this.tbZweck, "tbZweck");
            this.tbZweck.Name = "tbZweck";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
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
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.lblValue.Name = "lblValue";
            // 
            // rbDaily
            // 
            resources.ApplyResources(this.rbDaily, "rbDaily");
            this.rbDaily.Checked = true;
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.TabStop = true;
            this.rbDaily.UseVisualStyleBackColor = true;
            this.rbDaily.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // rbWeekly
            // 
            resources.ApplyResources(this.rbWeekly, "rbWeekly");
            this.rbWeekly.Name = "rbWeekly";
            this.rbWeekly.UseVisualStyleBackColor = true;
            this.rbWeekly.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // rbMonthly
            // 
            resources.ApplyResources(this.rbMonthly, "rbMonthly");
            this.rbMonthly.Name = "rbMonthly";
            this.rbMonthly.UseVisualStyleBackColor = true;
            this.rbMonthly.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // rbYearly
            // 
            resources.ApplyResources(this.rbYearly, "rbYearly");
            this.rbYearly.Name = "rbYearly";
            this.rbYearly.UseVisualStyleBackColor = true;
            this.rbYearly.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // pControly
            // 
            resources.ApplyResources(this.pControly, "pControly");
            this.pControly.Name = "pControly";
            // 
            // cbOrders
            // 
            this.cbOrders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOrders.FormattingEnabled = true;
            resources.ApplyResources(this.cbOrders, "cbOrders");
            this.cbOrders.Name = "cbOrders";
            this.cbOrders.SelectedIndexChanged += new System.EventHandler(this.cbOrders_SelectedIndexChanged);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cbAuto
            // 
            resources.ApplyResources(this.cbAuto, "cbAuto");
            this.cbAuto.Name = "cbAuto";
            this.cbAuto.UseVisualStyleBackColor = true;
            // 
            // cbAccount
            // 
            this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAccount.FormattingEnabled = true;
            resources.ApplyResources(this.cbAccount, "cbAccount");
            this.cbAccount.Name = "cbAccount";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cbColors
            // 
            this.cbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColors.FormattingEnabled = true;
            resources.ApplyResources(this.cbColors, "cbColors");
            this.cbColors.Name = "cbColors";
            this.cbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColors_DrawItem);
            // 
            // lblEnd
            // 
            resources.ApplyResources(this.lblEnd, "lblEnd");
            this.lblEnd.Name = "lblEnd";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpEnd, "dtpEnd");
            this.dtpEnd.Name = "dtpEnd";
            // 
            // lblLastEntry
            // 
            this.lblLastEntry.ActiveLinks = true;
            resources.ApplyResources(this.lblLastEntry, "lblLastEntry");
            this.lblLastEntry.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblLastEntry.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(146)))));
            this.lblLastEntry.Name = "lblLastEntry";
            this.lblLastEntry.Values = "reset";
            this.lblLastEntry.Words = "";
            this.lblLastEntry.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLastEntry_LinkClicked);
            // 
            // line3
            // 
            resources.ApplyResources(this.line3, "line3");
            this.line3.Expandable = false;
            this.line3.Name = "line3";
            // 
            // lineProperties
            // 
            resources.ApplyResources(this.lineProperties, "lineProperties");
            this.lineProperties.Expandable = false;
            this.lineProperties.Name = "lineProperties";
            // 
            // line1
            // 
            resources.ApplyResources(this.line1, "line1");
            this.line1.Expandable = false;
            this.line1.Name = "line1";
            // 
            // bralevoTabControl1
            // 
            this.bralevoTabControl1.Controls.Add(this.tpDaily);
            this.bralevoTabControl1.Controls.Add(this.tpMonthly);
            this.bralevoTabControl1.Controls.Add(this.tpYearly);
            this.bralevoTabControl1.Controls.Add(this.tpWeekly);
            resources.ApplyResources(this.bralevoTabControl1, "bralevoTabControl1");
            this.bralevoTabControl1.Name = "bralevoTabControl1";
            this.bralevoTabControl1.SelectedIndex = 0;
            this.bralevoTabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            // 
            // tpDaily
            // 
            this.tpDaily.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tpDaily.Controls.Add(this.label4);
            this.tpDaily.Controls.Add(this.label1);
            this.tpDaily.Controls.Add(this.day_DayIntervall);
            this.tpDaily.Controls.Add(this.cbWorkdayOnly);
            resources.ApplyResources(this.tpDaily, "tpDaily");
            this.tpDaily.Name = "tpDaily";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // day_DayIntervall
            // 
            resources.ApplyResources(this.day_DayIntervall, "day_DayIntervall");
            this.day_DayIntervall.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.day_DayIntervall.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.day_DayIntervall.Name = "day_DayIntervall";
            this.day_DayIntervall.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tpMonthly
            // 
            this.tpMonthly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tpMonthly.Controls.Add(this.label12);
            this.tpMonthly.Controls.Add(this.label3);
            this.tpMonthly.Controls.Add(this.month_dayOfMonth);
            this.tpMonthly.Controls.Add(this.month_monthIntervall);
            this.tpMonthly.Controls.Add(this.label2);
            resources.ApplyResources(this.tpMonthly, "tpMonthly");
            this.tpMonthly.Name = "tpMonthly";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // month_dayOfMonth
            // 
            resources.ApplyResources(this.month_dayOfMonth, "month_dayOfMonth");
            this.month_dayOfMonth.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.month_dayOfMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.month_dayOfMonth.Name = "month_dayOfMonth";
            this.month_dayOfMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // month_monthIntervall
            // 
            resources.ApplyResources(this.month_monthIntervall, "month_monthIntervall");
            this.month_monthIntervall.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.month_monthIntervall.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.month_monthIntervall.Name = "month_monthIntervall";
            this.month_monthIntervall.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tpYearly
            // 
            this.tpYearly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tpYearly.Controls.Add(this.label13);
            this.tpYearly.Controls.Add(this.label7);
            this.tpYearly.Controls.Add(this.year_month);
            this.tpYearly.Controls.Add(this.year_dayOfMonth);
            resources.ApplyResources(this.tpYearly, "tpYearly");
            this.tpYearly.Name = "tpYearly";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // year_month
            // 
            this.year_month.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.year_month.FormattingEnabled = true;
            this.year_month.Items.AddRange(new object[] {
            resources.GetString("year_month.Items"),
            resources.GetString("year_month.Items1"),
            resources.GetString("year_month.Items2"),
            resources.GetString("year_month.Items3"),
            resources.GetString("year_month.Items4"),
            resources.GetString("year_month.Items5"),
            resources.GetString("year_month.Items6"),
            resources.GetString("year_month.Items7"),
            resources.GetString("year_month.Items8"),
            resources.GetString("year_month.Items9"),
            resources.GetString("year_month.Items10"),
            resources.GetString("year_month.Items11")});
            resources.ApplyResources(this.year_month, "year_month");
            this.year_month.Name = "year_month";
            // 
            // year_dayOfMonth
            // 
            resources.ApplyResources(this.year_dayOfMonth, "year_dayOfMonth");
            this.year_dayOfMonth.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.year_dayOfMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.year_dayOfMonth.Name = "year_dayOfMonth";
            this.year_dayOfMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tpWeekly
            // 
            this.tpWeekly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tpWeekly.Controls.Add(this.cbWeekDay3_Wed);
            this.tpWeekly.Controls.Add(this.cbWeekDay6_Sat);
            this.tpWeekly.Controls.Add(this.cbWeekDay2_Tue);
            this.tpWeekly.Controls.Add(this.cbWeekDay5_Fri);
            this.tpWeekly.Controls.Add(this.cbWeekDay4_Thu);
            this.tpWeekly.Controls.Add(this.cbWeekDay1_Mon);
            this.tpWeekly.Controls.Add(this.cbWeekDay0_Sun);
            this.tpWeekly.Controls.Add(this.label5);
            this.tpWeekly.Controls.Add(this.label6);
            this.tpWeekly.Controls.Add(this.week_weekIntervall);
            resources.ApplyResources(this.tpWeekly, "tpWeekly");
            this.tpWeekly.Name = "tpWeekly";
            // 
            // cbWeekDay3_Wed
            // 
            resources.ApplyResources(this.cbWeekDay3_Wed, "cbWeekDay3_Wed");
            this.cbWeekDay3_Wed.Name = "cbWeekDay3_Wed";
            this.cbWeekDay3_Wed.UseVisualStyleBackColor = true;
            // 
            // cbWeekDay6_Sat
            // 
            resources.ApplyResources(this.cbWeekDay6_Sat, "cbWeekDay6_Sat");
            this.cbWeekDay6_Sat.Name = "cbWeekDay6_Sat";
            this.cbWeekDay6_Sat.UseVisualStyleBackColor = true;
            // 
            // cbWeekDay2_Tue
            // 
            resources.ApplyResources(this.cbWeekDay2_Tue, "cbWeekDay2_Tue");
            this.cbWeekDay2_Tue.Name = "cbWeekDay2_Tue";
            this.cbWeekDay2_Tue.UseVisualStyleBackColor = true;
            // 
            // cbWeekDay5_Fri
            // 
            resources.ApplyResources(this.cbWeekDay5_Fri, "cbWeekDay5_Fri");
            this.cbWeekDay5_Fri.Name = "cbWeekDay5_Fri";
            this.cbWeekDay5_Fri.UseVisualStyleBackColor = true;
            // 
            // cbWeekDay4_Thu
            // 
            resources.ApplyResources(this.cbWeekDay4_Thu, "cbWeekDay4_Thu");
            this.cbWeekDay4_Thu.Name = "cbWeekDay4_Thu";
            this.cbWeekDay4_Thu.UseVisualStyleBackColor = true;
            // 
            // cbWeekDay1_Mon
            // 
            resources.ApplyResources(this.cbWeekDay1_Mon, "cbWeekDay1_Mon");
            this.cbWeekDay1_Mon.Name = "cbWeekDay1_Mon";
            this.cbWeekDay1_Mon.UseVisualStyleBackColor = true;
            // 
            // cbWeekDay0_Sun
            // 
            resources.ApplyResources(this.cbWeekDay0_Sun, "cbWeekDay0_Sun");
            this.cbWeekDay0_Sun.Name = "cbWeekDay0_Sun";
            this.cbWeekDay0_Sun.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // week_weekIntervall
            // 
            resources.ApplyResources(this.week_weekIntervall, "week_weekIntervall");
            this.week_weekIntervall.Maximum = new decimal(new int[] {
            53,
            0,
            0,
            0});
            this.week_weekIntervall.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.week_weekIntervall.Name = "week_weekIntervall";
            this.week_weekIntervall.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // bralevoComboBox1
            // 
            this.bralevoComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            resources.ApplyResources(this.bralevoComboBox1, "bralevoComboBox1");
            this.bralevoComboBox1.Name = "bralevoComboBox1";
            // 
            // OrderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblLastEntry);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.cbColors);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.cbAccount);
            this.Controls.Add(this.cbAuto);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.line3);
            this.Controls.Add(this.cbOrders);
            this.Controls.Add(this.pControly);
            this.Controls.Add(this.rbYearly);
            this.Controls.Add(this.rbMonthly);
            this.Controls.Add(this.rbWeekly);
            this.Controls.Add(this.rbDaily);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.tbEmpfaenger);
            this.Controls.Add(this.tbZweck);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.tbBetrag);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.bralevoComboBox1);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.dtpBegin);
            this.Controls.Add(this.lineProperties);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.bralevoTabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OrderForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OrderForm_FormClosing);
            this.bralevoTabControl1.ResumeLayout(false);
            this.tpDaily.ResumeLayout(false);
            this.tpDaily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.day_DayIntervall)).EndInit();
            this.tpMonthly.ResumeLayout(false);
            this.tpMonthly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.month_dayOfMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.month_monthIntervall)).EndInit();
            this.tpYearly.ResumeLayout(false);
            this.tpYearly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.year_dayOfMonth)).EndInit();
            this.tpWeekly.ResumeLayout(false);
            this.tpWeekly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.week_weekIntervall)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private bralevoLib.Line line1;
        private System.Windows.Forms.CheckBox cbWorkdayOnly;
        private System.Windows.Forms.NumericUpDown month_dayOfMonth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown month_monthIntervall;
        private System.Windows.Forms.Label label3;
        private bralevoLib.bralevoTabControl bralevoTabControl1;
        private System.Windows.Forms.TabPage tpDaily;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown day_DayIntervall;
        private System.Windows.Forms.TabPage tpWeekly;
        private System.Windows.Forms.CheckBox cbWeekDay3_Wed;
        private System.Windows.Forms.CheckBox cbWeekDay6_Sat;
        private System.Windows.Forms.CheckBox cbWeekDay2_Tue;
        private System.Windows.Forms.CheckBox cbWeekDay5_Fri;
        private System.Windows.Forms.CheckBox cbWeekDay4_Thu;
        private System.Windows.Forms.CheckBox cbWeekDay1_Mon;
        private System.Windows.Forms.CheckBox cbWeekDay0_Sun;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown week_weekIntervall;
        private System.Windows.Forms.TabPage tpMonthly;
        private System.Windows.Forms.TabPage tpYearly;
        private System.Windows.Forms.NumericUpDown year_dayOfMonth;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox year_month;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbName;
        private bralevoLib.Line lineProperties;
        private System.Windows.Forms.DateTimePicker dtpBegin;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbEmpfaenger;
        protected System.Windows.Forms.TextBox tbZweck;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label21;
        protected System.Windows.Forms.TextBox tbBetrag;
        private System.Windows.Forms.Label lblValue;
        protected bralevoComboBox bralevoComboBox1;
        private System.Windows.Forms.RadioButton rbDaily;
        private System.Windows.Forms.RadioButton rbWeekly;
        private System.Windows.Forms.RadioButton rbMonthly;
        private System.Windows.Forms.RadioButton rbYearly;
        private System.Windows.Forms.Panel pControly;
        private System.Windows.Forms.ComboBox cbOrders;
        private bralevoLib.Line line3;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.CheckBox cbAuto;
        private System.Windows.Forms.ComboBox cbAccount;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cbColors;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private bralevoLib.bralevoLinkLabel lblLastEntry;
    }
}
