namespace calraFen
{
    using System;
    partial class Form1
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        internal System.Windows.Forms.ImageList ImageListSmall;
        internal System.Windows.Forms.ImageList ImageList2;

        private calraFen.EntryControl entryControl1;
        private System.Windows.Forms.OpenFileDialog openFile;
        private System.Windows.Forms.SaveFileDialog saveFile;
        private System.Windows.Forms.Panel mainPanel;
        private BinaryComponents.SuperList.ListControl bralevoList1;






        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            BinaryComponents.SuperList.Sections.SectionFactory sectionFactory1 = new BinaryComponents.SuperList.Sections.SectionFactory();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.bralevoList1 = new BinaryComponents.SuperList.ListControl();
            this.entryControl1 = new calraFen.EntryControl();
            this.ImageList2 = new System.Windows.Forms.ImageList(this.components);
            this.ImageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.saveFile = new System.Windows.Forms.SaveFileDialog();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.Transparent;
            this.mainPanel.Controls.Add(this.bralevoList1);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // bralevoList1
            // 
            this.bralevoList1.AllowDrop = true;
            this.bralevoList1.AllowRowDragDrop = false;
            this.bralevoList1.AllowSorting = true;
            this.bralevoList1.AlternatingRowColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.bralevoList1, "bralevoList1");
            this.bralevoList1.FocusedItem = null;
            this.bralevoList1.GroupSectionFont = null;
            this.bralevoList1.GroupSectionForeColor = System.Drawing.SystemColors.WindowText;
            this.bralevoList1.GroupSectionTextPlural = "Items";
            this.bralevoList1.GroupSectionTextSingular = "Item";
            this.bralevoList1.GroupSectionVerticalAlignment = BinaryComponents.WinFormsUtility.Drawing.GdiPlusEx.VAlignment.Top;
            this.bralevoList1.IndentColor = System.Drawing.Color.LightGoldenrodYellow;
            this.bralevoList1.MultiSelect = true;
            this.bralevoList1.Name = "bralevoList1";
            this.bralevoList1.SectionFactory = sectionFactory1;
            this.bralevoList1.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.bralevoList1.ShowCustomizeSection = false;
            this.bralevoList1.ShowHeaderSection = true;
            // 
            // entryControl1
            // 
            this.entryControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.entryControl1.CategoryID = new System.Guid("00000000-0000-0000-0000-000000000000");
            resources.ApplyResources(this.entryControl1, "entryControl1");
            this.entryControl1.Name = "entryControl1";
            this.entryControl1.Purpose = "";
            this.entryControl1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // ImageList2
            // 
            this.ImageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ImageList2, "ImageList2");
            this.ImageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ImageListSmall
            // 
            this.ImageListSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ImageListSmall, "ImageListSmall");
            this.ImageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // openFile
            // 
            resources.ApplyResources(this.openFile, "openFile");
            // 
            // saveFile
            // 
            resources.ApplyResources(this.saveFile, "saveFile");
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.entryControl1);
            this.Name = "Form1";
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
