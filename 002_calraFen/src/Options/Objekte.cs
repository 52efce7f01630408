/*
 * A settings page for "objects", each stored with a name, a unit, a usage unit and a numeric
 * divider. Initialize fills the list sorted by name and seeds both unit dropdowns with the
 * distinct values already in use. Selecting a list item loads that row into the editors. Each
 * editor writes its value back to the row when it loses focus (Leave), so edits reach the data set
 * right away. The rows live in the shared Global.dataStorage, so OptionsForm decides later whether
 * they are kept or rolled back. Deleting an object records the accounts of its entries, and
 * Close(true) marks them as modified.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using bralevoHelper;

namespace calraFen
{
	public class Objekte : System.Windows.Forms.UserControl
	{
		internal bool Changed = false;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.ComboBox cbEinheit;
		private System.Windows.Forms.TextBox tbTeiler;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cbVerbrauch;
		private System.Windows.Forms.Label lblTeiler;
		private System.Windows.Forms.ListBox cbObjekte;
		private bralevoLib.Line lineProperties;
		private System.Windows.Forms.Button btnNew;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Accounts whose entries pointed at a deleted object; only entries are checked here, not
		/// split entries.
		/// </summary>
		private List<Guid> modifiedAccounts = new List<Guid>();
		public Objekte()
		{
			InitializeComponent();
		}
		internal void Initialize()
		{
			SetCaptions();
			// An empty filter selects every row, sorted by the name column.
			foreach (Data.ObjectsRow row in Global.dataStorage.Objects.Select("", Global.dataStorage.Objects.NameColumn.ColumnName))
			{
				cbObjekte.Items.Add(new bralevoItem<Guid>(row.Name, row.ID));
				if (cbEinheit.Items.IndexOf(row.Unit) < 0)
					cbEinheit.Items.Add(row.Unit);
				if (cbVerbrauch.Items.IndexOf(row.UsageUnit) < 0)
					cbVerbrauch.Items.Add(row.UsageUnit);
			}
			if (cbObjekte.Items.Count > 0)
				cbObjekte.SelectedIndex = 0;
		}
		#region Captions

		private void SetCaptions()
		{
			Text = Properties.Resources.Autos;
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Label label5;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Objekte));
			this.label2 = new System.Windows.Forms.Label();
			this.cbEinheit = new System.Windows.Forms.ComboBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.lblTeiler = new System.Windows.Forms.Label();
			this.tbTeiler = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.cbVerbrauch = new System.Windows.Forms.ComboBox();
			this.cbObjekte = new System.Windows.Forms.ListBox();
			this.btnNew = new System.Windows.Forms.Button();
			this.lineProperties = new bralevoLib.Line();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbEinheit
			// 
			resources.ApplyResources(this.cbEinheit, "cbEinheit");
			this.cbEinheit.Name = "cbEinheit";
			this.cbEinheit.Leave += new System.EventHandler(this.ValueChanged);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// lblTeiler
			// 
			resources.ApplyResources(this.lblTeiler, "lblTeiler");
			this.lblTeiler.Name = "lblTeiler";
			// 
			// tbTeiler
			// 
			resources.ApplyResources(this.tbTeiler, "tbTeiler");
			this.tbTeiler.Name = "tbTeiler";
			this.tbTeiler.Leave += new System.EventHandler(this.ValueChanged);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbName
			// 
			resources.ApplyResources(this.tbName, "tbName");
			this.tbName.Name = "tbName";
			this.tbName.Leave += new System.EventHandler(this.ValueChanged);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// cbVerbrauch
			// 
			resources.ApplyResources(this.cbVerbrauch, "cbVerbrauch");
			this.cbVerbrauch.Name = "cbVerbrauch";
			this.cbVerbrauch.Leave += new System.EventHandler(this.ValueChanged);
			// 
			// cbObjekte
			// 
			this.cbObjekte.FormattingEnabled = true;
			resources.ApplyResources(this.cbObjekte, "cbObjekte");
			this.cbObjekte.Name = "cbObjekte";
			this.cbObjekte.SelectedIndexChanged += new System.EventHandler(this.cbObjekte_SelectedIndexChanged);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// lineProperties
			// 
			resources.ApplyResources(this.lineProperties, "lineProperties");
			this.lineProperties.Expandable = false;
			this.lineProperties.Name = "lineProperties";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// Objekte
			// 
			this.Controls.Add(label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.lineProperties);
			this.Controls.Add(this.cbObjekte);
			this.Controls.Add(this.cbVerbrauch);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.tbTeiler);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lblTeiler);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.cbEinheit);
			this.Controls.Add(this.label2);
			this.Name = "Objekte";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void cbObjekte_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The fields are reset first so that stale values don't stay visible when nothing is
			// selected.
			tbName.Text = "";
			tbTeiler.Text = "1";
			if (getSelectedObjekt() != Guid.Empty)
			{
				Data.ObjectsRow row = Global.dataStorage.Objects.FindByID(getSelectedObjekt());
				btnDelete.Enabled = true;
				lineProperties.Text = string.Format(Properties.Resources.PropertiesFor, row.Name);
				// The row's unit must be present in the dropdown before IndexOf can find it and
				// select it.
				AddValue(cbEinheit, row.Unit);
				AddValue(cbVerbrauch, row.UsageUnit);
				cbEinheit.SelectedIndex = cbEinheit.Items.IndexOf(row.Unit);
				cbVerbrauch.SelectedIndex = cbVerbrauch.Items.IndexOf(row.UsageUnit);
				tbName.Text = row.Name;
				// For example, a unit of "km" adds " (km)" to the divider label, and an empty unit
				// adds nothing.
				lblTeiler.Text = Properties.Resources.Divider + (row.Unit != "" ? " (" + row.Unit + ")" : "");
				tbTeiler.Text = row.IsFactorNull() ? "" : row.Factor.ToString();
			}
			else
			{
				lineProperties.Text = Properties.Resources.Properties;
				btnDelete.Enabled = false;
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (getSelectedObjekt() != Guid.Empty)
			{
				if (MessageBox.Show(Properties.Resources.ConfirmDeleteAuto, Properties.Resources.ConfirmDeleteAutoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					Data.ObjectsRow row = Global.dataStorage.Objects.FindByID(getSelectedObjekt());
					foreach (Data.EntriesRow entryRow in row.GetEntriesRows())
					{
						modifiedAccounts.Add(entryRow.AccountID);
					}
					row.Delete();
					// The list index and the data row are removed separately; after removal the
					// first remaining object, if any, is selected.
					cbObjekte.Items.RemoveAt(cbObjekte.SelectedIndex);
					if (cbObjekte.Items.Count > 0)
						cbObjekte.SelectedIndex = 0;
					Changed = true;
					Global.TrackEvent("Settings", "Object", "Deleted");
				}
			}
		}

		/// <summary>
		/// Shared Leave handler for all four editors; sender decides which column of the currently
		/// selected row is updated.
		/// </summary>
		private void ValueChanged(object sender, System.EventArgs e)
		{
			Data.ObjectsRow row = Global.dataStorage.Objects.FindByID(getSelectedObjekt());
			if (row == null)
				return;
			if (sender == tbName)
			{
				row.Name = tbName.Text;
				// The list item is replaced so the list shows the new name; its position is not
				// re-sorted.
				cbObjekte.Items[cbObjekte.SelectedIndex] = new bralevoItem<Guid>(tbName.Text, row.ID);
			}
			else if (sender == tbTeiler)
			{
				try
				{
					// Global.Evaluate turns the text into the factor; on failure an error is shown
					// and the previous Factor stays, though Changed is still set below.
					row.Factor = Global.Evaluate(tbTeiler.Text);
				}
				catch
				{
					Form1.DisplayError(Properties.Resources.InvalidNumbericDivider, Properties.Resources.InvalidInput);
				}
			}
			else if (sender == cbEinheit)
			{
				row.Unit = cbEinheit.Text;
				AddValue(cbEinheit, cbEinheit.Text);
			}
			else if (sender == cbVerbrauch)
			{
				row.UsageUnit = cbVerbrauch.Text;
				AddValue(cbVerbrauch, cbVerbrauch.Text);
			}
			Changed = true;
		}

		private void AddValue(ComboBox target, string value)
		{
			if (target.Items.IndexOf(value) < 0)
				target.Items.Add(value);
		}

		/// <summary>
		/// A new object gets resource-based defaults and a factor of 100, is appended at the end of
		/// the list unsorted, and is selected so its fields load at once.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			Data.ObjectsRow row = Global.dataStorage.Objects.NewObjectsRow();
			row.ID = Guid.NewGuid();
			row.Name = Properties.Resources.NewAuto;
			row.Unit = Properties.Resources.Kilometer;
			row.Factor = 100.0M;
			row.UsageUnit = Properties.Resources.Liter;
			Global.dataStorage.Objects.AddObjectsRow(row);
			int index = cbObjekte.Items.Add(new bralevoItem<Guid>(row.Name, row.ID));
			cbObjekte.SelectedIndex = index;
			Changed = true;
			Global.TrackEvent("Settings", "Object", "Created");
		}

		private Guid getSelectedObjekt()
		{
			// Guid.Empty stands for "no selection" throughout this class.
			if (cbObjekte.SelectedIndex < 0)
				return Guid.Empty;
			return ((bralevoItem<Guid>)cbObjekte.SelectedItem).ID;
		}

		internal bool Close(bool save)
		{
			if (save)
			{
				foreach (Guid ID in modifiedAccounts)
				{
					Global.MarkAsModified(ID);
				}
			}
			return true;
		}
	}
}
