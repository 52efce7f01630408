/*
 * A settings page that lists categories, lets the user create, edit or delete them, and toggles
 * the Global.Settings.UseML flag. Creating and editing go through the EditCategory dialog. After
 * that dialog the list is rebuilt and the returned category is selected again. Deleting removes
 * the data row at once but only remembers the affected account IDs. Close(true) later marks those
 * accounts as modified and saves UseML if it changed. Close(false) drops both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using calraFen.Options;
using bralevoHelper;

namespace calraFen
{
	public class Kategorien : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set whenever a category is created, edited or deleted; OptionsForm exposes it as
		/// CategoriesChanged.
		/// </summary>
		internal bool Changed = false;
		private System.Windows.Forms.ListBox lbKategorien;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnDelete;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.CheckBox cbUseML;
		/// <summary>
		/// Accounts whose entries or split entries used a deleted category; may hold the same ID
		/// several times.
		/// </summary>
		private List<Guid> modifiedAccounts = new List<Guid>();
		public Kategorien()
		{
			InitializeComponent();

			// The list is owner-drawn with a fixed item height, so the height is scaled to match
			// the screen scaling.
			lbKategorien.ItemHeight = Global.ScaleY(lbKategorien.ItemHeight);
		}
		internal void Initialize()
		{
			// A freshly generated ID is passed so that no category starts out selected, which
			// leaves Edit and Delete disabled.
			ShowList(Guid.NewGuid());
			cbUseML.Checked = Global.Settings.UseML;
		}
		/// <summary>
		/// Rebuilds the list from scratch and selects the item whose ID equals selectedID, if there
		/// is one.
		/// </summary>
		private void ShowList(Guid selectedID)
		{
			lbKategorien.Items.Clear();
			bralevoComboBox.FillComboBox(lbKategorien.Items);
			foreach (bralevoComboBoxItem item in lbKategorien.Items)
			{
				if (item.ID == selectedID)
				{
					lbKategorien.SelectedItem = item;
					break;
				}
			}
			// Called explicitly so the buttons match the final selection even when no item matched
			// and no selection event fired.
			checkButtons();
		}

		private void checkButtons()
		{
			if (lbKategorien.SelectedIndex > -1)
			{
				btnDelete.Enabled = true;
				btnEdit.Enabled = true;
			}
			else
			{
				btnDelete.Enabled = false;
				btnEdit.Enabled = false;
			}
		}

		/// <summary>
		/// With save, flushes the collected account IDs to Global.MarkAsModified and persists UseML
		/// only when it differs from the stored value; always returns true, so it never blocks
		/// closing.
		/// </summary>
		public bool Close(bool save)
		{
			if (save)
			{
				foreach (Guid ID in modifiedAccounts)
				{
					Global.MarkAsModified(ID);
				}
				if (Global.Settings.UseML != cbUseML.Checked)
				{
					Global.Settings.UseML = cbUseML.Checked;
					Global.SaveSettings();
				}
			}
			return true;
		}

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
			System.Windows.Forms.Label label1;
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(Kategorien));
			btnNew = new System.Windows.Forms.Button();
			btnDelete = new System.Windows.Forms.Button();
			lbKategorien = new System.Windows.Forms.ListBox();
			btnEdit = new System.Windows.Forms.Button();
			cbUseML = new System.Windows.Forms.CheckBox();
			label1 = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// btnNew
			// 
			resources.ApplyResources(btnNew, "btnNew");
			btnNew.Name = "btnNew";
			btnNew.Click += btnNew_Click;
			// 
			// btnDelete
			// 
			resources.ApplyResources(btnDelete, "btnDelete");
			btnDelete.Name = "btnDelete";
			btnDelete.Click += btnDelete_Click;
			// 
			// lbKategorien
			// 
			lbKategorien.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			resources.ApplyResources(lbKategorien, "lbKategorien");
			lbKategorien.Name = "lbKategorien";
			lbKategorien.DrawItem += lbKategorien_DrawItem;
			lbKategorien.SelectedIndexChanged += lbKategorien_SelectedIndexChanged;
			// 
			// btnEdit
			// 
			resources.ApplyResources(btnEdit, "btnEdit");
			btnEdit.Name = "btnEdit";
			btnEdit.Click += btnEdit_Click;
			// 
			// cbUseML
			// 
			resources.ApplyResources(cbUseML, "cbUseML");
			cbUseML.Name = "cbUseML";
			cbUseML.UseVisualStyleBackColor = true;
			// 
			// Kategorien
			// 
			Controls.Add(cbUseML);
			Controls.Add(btnEdit);
			Controls.Add(label1);
			Controls.Add(lbKategorien);
			Controls.Add(btnDelete);
			Controls.Add(btnNew);
			Name = "Kategorien";
			resources.ApplyResources(this, "$this");
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (lbKategorien.SelectedIndex > -1)
			{
				if (MessageBox.Show(Properties.Resources.ConfirmDeleteCategory, Properties.Resources.DeleteCategory, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					// Account IDs are gathered before the row is deleted and are only marked as
					// modified when the dialog is confirmed; split entries are reached through
					// their parent entry's account.
					Data.CategoriesRow row = Global.dataStorage.Categories.FindByID(((bralevoComboBoxItem)lbKategorien.SelectedItem).ID);
					foreach (Data.EntriesRow entryRow in row.GetEntriesRows())
					{
						modifiedAccounts.Add(entryRow.AccountID);
					}
					foreach (Data.SplitEntriesRow entryRow in row.GetSplitEntriesRows())
					{
						modifiedAccounts.Add(entryRow.EntriesRow.AccountID);
					}
					row.Delete();
					Changed = true;
					lbKategorien.Items.Remove(lbKategorien.SelectedItem);
					Global.TrackEvent("Settings", "Category", "Deleted");
				}
			}
			checkButtons();
		}

		private void lbKategorien_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			checkButtons();
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			EditCategory formCategory = new EditCategory(this, null);
			if (formCategory.ShowDialog() == DialogResult.OK)
			{
				// The list is reloaded rather than patched, so a new or renamed category appears
				// with its current text and stays selected.
				ShowList(formCategory.CategoryID);
				Changed = true;
				Global.TrackEvent("Settings", "Category", "Created");
			}
		}

		private void lbKategorien_DrawItem(System.Object sender, DrawItemEventArgs e)
		{
			bralevoComboBox.CustomDrawItem(lbKategorien, e);
		}

		private Data.CategoriesRow SelectedObject()
		{
			if (lbKategorien.SelectedIndex > -1)
				return Global.dataStorage.Categories.FindByID(((bralevoComboBoxItem)lbKategorien.SelectedItem).ID);
			else
				return null;
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			Data.CategoriesRow row = SelectedObject();
			if (row != null)
			{
				EditCategory formCategory = new EditCategory(this, row);
				if (formCategory.ShowDialog() == DialogResult.OK)
				{
					ShowList(formCategory.CategoryID);
					Changed = true;
					Global.TrackEvent("Settings", "Category", "Edited");
				}
			}
		}
	}
}
