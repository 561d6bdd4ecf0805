/*
 * Edits a list of up to ten IMEI-to-file pairs plus an auto-sync switch, loaded from and saved
 * back through ApplicationSettings. Load copies the stored flag and two parallel arrays into the
 * list view, and the OK button's handler rebuilds both arrays from the rows and saves them with
 * the toggle. The add button also serves as the edit button: selection changes swap its caption,
 * and addButton_Click branches on that caption. Each add or edit asks for an IMEI in ImeiEditForm,
 * rejects duplicates and a full list, then asks for a file.
 */
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MelleLor
{
    public partial class SettingsForm : MetroForm
    {
        /// <summary>
        /// Caller-supplied IMEI, used by addThisButton_Click.
        /// </summary>
        private string current_imei = "";
        /// <summary>
        /// Caps the rows: Load stops copying at this count, and adding refuses another row once it
        /// is reached; editing is exempt.
        /// </summary>
        private const int MAX_PATHS = 10;
        ApplicationSettings aps;
        /// <summary>
        /// Parallel to file_paths: entry i of one pairs with entry i of the other.
        /// </summary>
        private string[] imeis;
        private string[] file_paths;
        public SettingsForm(string imei)
        {
            InitializeComponent();
            current_imei = imei;
            // The quick-add button is enabled only for a non-null string of exactly 15 characters;
            // a 14-character string leaves it disabled.
            if(imei != null)
            {
                if(imei.Length==15)
                {
                    addThisButton.Enabled = true;
                }
                else
                {
                    addThisButton.Enabled = false;
                }
            }
            else
            {
                addThisButton.Enabled = false;
            }
        }

        private void AddItem(string imei, string path)
        {
            ListViewItem lvi = new ListViewItem(imei);
            lvi.SubItems.Add(path);
            nyListView1.Items.Add(lvi);
        }

        /// <summary>
        /// Needs a selected row; SubItems[0] is the row's own text, so this rewrites the IMEI
        /// column and SubItems[1] the file column.
        /// </summary>
        private void ChangeItem(string imei, string path)
        {
            nyListView1.SelectedItems[0].SubItems[0].Text = imei;
            nyListView1.SelectedItems[0].SubItems[1].Text = path;
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            aps = new ApplicationSettings();
            syncToggle.Checked = aps.GetAutoSync();
            imeis = aps.GetAutoSyncIMEIs();
            file_paths = aps.GetAutoSyncPaths();
            // If either array is missing or their lengths differ, for example 3 IMEIs and 2 paths,
            // nothing is shown, and pressing OK then saves two empty arrays.
            if(imeis!=null && file_paths!=null && imeis.Length==file_paths.Length)
            {
                for (int i = 0; i < imeis.Length; i++)
                {
                    if(i>=MAX_PATHS)
                    {
                        break;
                    }
                    AddItem(imeis[i], file_paths[i]);
                }
            }
        }

        private void syncToggle_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            aps.SaveAutoSync(syncToggle.Checked);
            // Both arrays are rebuilt from the rows in display order, so each index in both comes
            // from the same row.
            file_paths = new string[nyListView1.Items.Count];
            imeis = new string[nyListView1.Items.Count];
            for (int i = 0; i < nyListView1.Items.Count; i++)
            {
                file_paths[i] = nyListView1.Items[i].SubItems[1].Text;
                imeis[i] = nyListView1.Items[i].SubItems[0].Text;
            }
            aps.SaveAutoSyncFileIMEIs(imeis);
            aps.SaveAutoSyncFilePaths(file_paths);
        }

        private void addButton_Click(object sender, EventArgs e)
        {
                ImeiEditForm form = new ImeiEditForm();
                // nyListView1_SelectedIndexChanged sets this caption whenever a row is selected,
                // so it acts as the edit-mode flag; the selected IMEI is prefilled.
                if(addButton.Text == "Изменить")
                {
                    form.metroTextBox1.Text = nyListView1.SelectedItems[0].Text;
                }
                DialogResult dr;
                dr = form.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    for (int i = 0; i < nyListView1.Items.Count; i++)
                    {
                        // In edit mode the selected row itself is left out of the duplicate check.
                        if (nyListView1.Items[i].Text == form.metroTextBox1.Text && (addButton.Text != "Изменить" || !nyListView1.Items[i].Selected))
                        {
                            MessageBox.Show("IMEI " + form.metroTextBox1.Text + " уже существует!");
                            return;
                        }
                    }

                    // Only adding is limited, so an edit still works when all ten rows exist.
                    if(nyListView1.Items.Count >= MAX_PATHS && addButton.Text != "Изменить")
                    {
                        MessageBox.Show("Максимальное количество - " + MAX_PATHS.ToString() + " записей");
                        return;
                    }

                    // Clears the previous choice; cancelling this dialog drops the IMEI just
                    // entered.
                    openFileDialog1.FileName = "";
                    DialogResult drr = openFileDialog1.ShowDialog();
                    if (drr == System.Windows.Forms.DialogResult.OK)
                    {
                        if(addButton.Text == "Изменить")
                        {
                            ChangeItem(form.metroTextBox1.Text, openFileDialog1.FileName);
                        }
                        else
                        {
                            AddItem(form.metroTextBox1.Text, openFileDialog1.FileName);
                        }
                        
                    }
                }
        }

        private void SettingsForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview lets the form see Escape first; closing as Cancel skips saveButton_Click,
            // so nothing is saved.
            if ((e.KeyChar == Convert.ToChar(Keys.Escape)))
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void metroLabel1_Click(object sender, EventArgs e)
        {

        }

          


        private void removeButton_Click(object sender, EventArgs e)
        {
            if (nyListView1.SelectedIndices.Count != 0)
            {
                // MultiSelect is off, so at most one index is selected.
                nyListView1.Items[nyListView1.SelectedIndices[0]].Remove();
            }
        }

        private void nyListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(nyListView1.SelectedIndices.Count!=0)
            {
                removeButton.Enabled = true;
                addButton.Text = "Изменить";
            }
            else
            {
                removeButton.Enabled = false;
                addButton.Text = "Добавить";
            }
        }


        private void addThisButton_Click(object sender, EventArgs e)
        {
                // Only reachable when the constructor enabled the button, so current_imei is a
                // 15-character string here.
                for (int i = 0; i < nyListView1.Items.Count; i++)
                {
                    if (nyListView1.Items[i].Text == current_imei)
                    {
                        MessageBox.Show("IMEI " + current_imei + " уже существует!");
                        return;
                    }
                }
                if(nyListView1.Items.Count>=MAX_PATHS)
                {
                    MessageBox.Show("Максимальное количество - " + MAX_PATHS.ToString() + " записей");
                    return;
                }
                    openFileDialog1.FileName = "";
                    DialogResult drr = openFileDialog1.ShowDialog();
                    if (drr == System.Windows.Forms.DialogResult.OK)
                    {
                            AddItem(current_imei, openFileDialog1.FileName);
                    }
                
        }

        private void nyListView1_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the add handler; with a row selected the caption is the edit one, so that row
            // is edited.
            addButton.PerformClick();
        }

        private void nyListView1_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem lvi = nyListView1.GetItemAt(e.X, e.Y);
            if (lvi != null && lvi.SubItems[1]!=null)
            {
                // The full path becomes the tooltip only when its text is at least as wide as the
                // file column: a 250-pixel path in the 220-pixel column gets one.
                if (TextRenderer.MeasureText(lvi.SubItems[1].Text, nyListView1.Font).Width >= nyListView1.Columns[1].Width)
                {
                    lvi.ToolTipText = lvi.SubItems[1].Text;
                }
            }
        }


    }
}
