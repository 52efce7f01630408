/*
 * A modal dialog that hosts four settings pages (general settings, categories, objects and rules)
 * as tabs and commits or discards all of their edits together. The constructor calls
 * Global.AcceptChanges before any page is initialized, which sets the baseline that Cancel returns
 * to. On close with OK, each page's Close(true) runs in turn, and the first one that returns false
 * keeps the dialog open. Otherwise Global.RejectChanges rolls the data back and every page is
 * closed without saving. Afterwards callers can read the pages' Changed flags through the three
 * read-only properties.
 */
using System;
using System.Windows.Forms;
using bralevoLib;
using calraFen.Options;

namespace calraFen
{
	/// <summary>
	///    Dialog to manage general settings, categories, objects and rules
	/// </summary>
	public class OptionsForm : bralevoForm
	{
		public enum Tab
		{
			General,
			Categories,
			Rules,
			Objects,
		}

		private System.ComponentModel.IContainer components;
		private bralevoLib.bralevoTabControl bralevoTabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private Objekte objekte1;
		private Kategorien kategorien1;
		private SettingsForm settingsForm1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.TabPage tabPage4;
		private RulesForm rulesForm1;

		public OptionsForm()
		{
			InitializeComponent();
			bralevoTabControl1.Init();
			panel1.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
			this.Icon = Properties.StaticResource.calraFen;

			bralevoTabControl1.Resize();
			Invalidate();
			// Must run before the pages load and edit data, so that a later RejectChanges only
			// undoes changes made in this dialog.
			Global.AcceptChanges();

			settingsForm1.Initialize();
			objekte1.Initialize();
			kategorien1.Initialize();
			rulesForm1.Initialize();
		}

		/// <summary>
		/// The tab indices follow the order in which the designer adds the pages (settings,
		/// categories, objects, rules), not the enum's order, so each value is mapped explicitly.
		/// </summary>
		public void SelectTab(OptionsForm.Tab tab)
		{
			if (tab == OptionsForm.Tab.General)
			{
				bralevoTabControl1.SelectedIndex = 0;
			}
			else if (tab == OptionsForm.Tab.Categories)
			{
				bralevoTabControl1.SelectedIndex = 1;
			}
			else if (tab == OptionsForm.Tab.Objects)
			{
				bralevoTabControl1.SelectedIndex = 2;
			}
			else if (tab == OptionsForm.Tab.Rules)
			{
				bralevoTabControl1.SelectedIndex = 3;
			}
		}

		private void Options_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				if (!settingsForm1.Close(true))
				{
					e.Cancel = true;
					return;
				}
				// Settings are closed first, then the data set is committed, and then the
				// remaining pages mark their modified accounts.
				Global.AcceptChanges();
				if (!kategorien1.Close(true))
				{
					e.Cancel = true;
					return;
				}
				if (!objekte1.Close(true))
				{
					e.Cancel = true;
					return;
				}
				if (!rulesForm1.Close(true))
				{
					e.Cancel = true;
					return;
				}
			}
			else
			{
				// The return values are ignored here because closing without saving never blocks.
				Global.RejectChanges();
				settingsForm1.Close(false);
				kategorien1.Close(false);
				objekte1.Close(false);
				rulesForm1.Close(false);
			}
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Read by the caller after the dialog closes to decide what to refresh; these flags are
		/// set by edits even if the dialog was cancelled.
		/// </summary>
		internal bool ObjectsChanged
		{
			get { return objekte1.Changed; }
		}

		internal bool CategoriesChanged
		{
			get { return kategorien1.Changed; }
		}

		internal bool RulesChanged
		{
			get { return rulesForm1.Changed; }
		}

		private void Options_Resize(object sender, EventArgs e)
		{
			bralevoTabControl1.Resize();
			Invalidate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bralevoTabControl1 = new bralevoLib.bralevoTabControl();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.settingsForm1 = new SettingsForm();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.kategorien1 = new Kategorien();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.objekte1 = new Objekte();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.rulesForm1 = new RulesForm();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.bralevoTabControl1.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.btnCancel);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.btnOK);
			this.toolStripContainer1.ContentPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
			resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.TopToolStripPanelVisible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.bralevoTabControl1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// bralevoTabControl1
			// 
			this.bralevoTabControl1.Controls.Add(this.tabPage3);
			this.bralevoTabControl1.Controls.Add(this.tabPage1);
			this.bralevoTabControl1.Controls.Add(this.tabPage2);
			this.bralevoTabControl1.Controls.Add(this.tabPage4);
			resources.ApplyResources(this.bralevoTabControl1, "bralevoTabControl1");
			this.bralevoTabControl1.Multiline = true;
			this.bralevoTabControl1.Name = "bralevoTabControl1";
			this.bralevoTabControl1.SelectedIndex = 0;
			this.bralevoTabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			// 
			// tabPage3
			// 
			this.tabPage3.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
			this.tabPage3.Controls.Add(this.settingsForm1);
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			// 
			// settingsForm1
			// 
			resources.ApplyResources(this.settingsForm1, "settingsForm1");
			this.settingsForm1.Name = "settingsForm1";
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
			this.tabPage1.Controls.Add(this.kategorien1);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			// 
			// kategorien1
			// 
			resources.ApplyResources(this.kategorien1, "kategorien1");
			this.kategorien1.Name = "kategorien1";
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
			this.tabPage2.Controls.Add(this.objekte1);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			// 
			// objekte1
			// 
			resources.ApplyResources(this.objekte1, "objekte1");
			this.objekte1.Name = "objekte1";
			// 
			// tabPage4
			// 
			this.tabPage4.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
			this.tabPage4.Controls.Add(this.rulesForm1);
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Name = "tabPage4";
			// 
			// rulesForm1
			// 
			resources.ApplyResources(this.rulesForm1, "rulesForm1");
			this.rulesForm1.Name = "rulesForm1";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// OptionsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Options_FormClosing);
			this.Resize += new System.EventHandler(this.Options_Resize);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.bralevoTabControl1.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
