/*
 * A dialog for editing a list of named data paths and the search path for initialization files.
 * The constructor takes a clone of the application's entry collection, and every list button edits
 * only that clone, then redraws the list through Set_LvEnvir. SaveData is reached through OK or a
 * double-click. It writes the clone to a file and hands it back to the application together with
 * the active entry's path, so Cancel simply drops the clone. Accepting the ini path is different:
 * it updates the application and the registry at once, then reloads and replaces the clone.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using aldenor.Tools;
using aldenor.DGM;
using aldenor.DGM_VD.Properties;

namespace aldenor.DGM_VD
{
    public class Frm_melbeVik_Enviroment : System.Windows.Forms.Form
    {
        //--- variables

        private CL_melbeVik_App m_clDgmApp;
        /// <summary>
        /// Working copy of the entries. The application does not see changes here until SaveData
        /// assigns it back.
        /// </summary>
        private CL_melbeVik_Enviroment m_clEnvir;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox GrpIniPath;
        private System.Windows.Forms.Button But_IniPathAccept;
        private System.Windows.Forms.Button But_IniPath;
        private System.Windows.Forms.TextBox Edt_IniPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox GrpEnviroment;
        private System.Windows.Forms.Button But_Add;
        private System.Windows.Forms.Button But_Modi;
        private System.Windows.Forms.Button But_Aktuell;
        private System.Windows.Forms.ListView LV_Envir;
        private System.Windows.Forms.Label Lbl_AktEnvir;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button But_GetPath;
        private System.Windows.Forms.TextBox Edt_Path;
        private System.Windows.Forms.TextBox Edt_Name;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button But_Delete;
        private System.Windows.Forms.Button But_New;
        private System.Windows.Forms.Button BUT_Ok;
        private System.Windows.Forms.Button BUT_Cancel;
        private System.Windows.Forms.Button BUT_Help;
        private System.Windows.Forms.FolderBrowserDialog DlgFolderBrowser;

        internal Frm_melbeVik_Enviroment(CL_melbeVik_App clDgmApp)
        {
            InitializeComponent();

            this.m_clDgmApp = clDgmApp;
            // Cloned so that leaving through Cancel keeps the application's own collection
            // unchanged.
            m_clEnvir = clDgmApp.Enviroment.Clone();

            Edt_IniPath.Text = clDgmApp.UserIniPath;
            Lbl_AktEnvir.Text = m_clEnvir.ActEnviroment.Name;

            LV_Envir.Columns.Add(dorvoVioRes.Name, -2, HorizontalAlignment.Left);
            LV_Envir.Columns.Add(dorvoVioRes.Path, -2, HorizontalAlignment.Left);
            // Passes index 0, which selects the first entry. With an empty collection, Set_LvEnvir
            // clears the list and returns before it reads any index.
            Set_LvEnvir(m_clEnvir.Count >= 0 ? 0 : -1);
        }


        //--- funktions

        private void Set_LvEnvir(int nIndex)
        {
            // Rebuilds the whole list from m_clEnvir, so each handler calls it after changing the
            // collection. List rows therefore match collection indices one to one. nIndex selects
            // a row and loads it into the edit fields, and -1 selects nothing.
            LV_Envir.Items.Clear();
            if (m_clEnvir.Count == 0) return;

            ListViewItem item = null;
            CL_melbeVik_EnvItem envi = null;
            for (int i = 0; i < m_clEnvir.Count; i++)
            {
                envi = m_clEnvir[i];
                item = new ListViewItem(envi.Name);
                item.SubItems.Add(envi.Path);
                if (envi.IsActual)
                {
                    item.ForeColor = System.Drawing.Color.Green;
                    // The label follows whichever entry reports IsActual. If none does, the label
                    // keeps its previous text.
                    Lbl_AktEnvir.Text = envi.Name;
                }
                // Applied after the green colour, so an active entry whose path is missing shows
                // red.
                if (!envi.PathExist) item.ForeColor = System.Drawing.Color.Red;
                LV_Envir.Items.Add(item);
            }

            if (nIndex >= 0)
            {
                LV_Envir.SelectedIndices.Add(nIndex);
                Edt_Name.Text = m_clEnvir[nIndex].Name;
                Edt_Path.Text = m_clEnvir[nIndex].Path;
                LV_Envir.EnsureVisible(nIndex);
            }
        }


        #region ------- Events


        private void But_IniPath_Click(object sender, EventArgs e)
        {
            DlgFolderBrowser.SelectedPath = m_clDgmApp.UserIniPath;
            // Cancelling the folder dialog leaves the text box unchanged.
            if (DlgFolderBrowser.ShowDialog(this) != DialogResult.OK) return;

            Edt_IniPath.Text = DlgFolderBrowser.SelectedPath;
        }


        private void But_IniPathAccept_Click(object sender, EventArgs e)
        {
            // Takes effect right away rather than on OK. Cancel does not undo this or the registry
            // write.
            m_clDgmApp.UserIniPath = Edt_IniPath.Text.Trim();
            m_clDgmApp.SetRegistry_IniPath();

            m_clDgmApp.Load_Ini_LastUsed();
            // Replaces the working copy with the reloaded collection, which discards any unsaved
            // edits made in this dialog.
            this.m_clEnvir = m_clDgmApp.Enviroment.Clone();

            Set_LvEnvir(m_clEnvir.IndexActEnviroment);
        }


        private void But_Aktuell_Click(object sender, EventArgs e)
        {
            if (LV_Envir.SelectedIndices.Count == 0) return;
            int nI = LV_Envir.SelectedIndices[0];
            // Shows the index that SetAktuell returns rather than the clicked one.
            nI = m_clEnvir.SetAktuell(nI);
            Set_LvEnvir(nI);
        }


        private void But_Modi_Click(object sender, EventArgs e)
        {
            if (LV_Envir.SelectedIndices.Count == 0) return;

            CL_melbeVik_EnvItem envi = new CL_melbeVik_EnvItem();
            envi.Name = Edt_Name.Text.Trim();
            envi.Path = Edt_Path.Text.Trim();
            // A matching entry is refused only when the entered path exists. If the path is
            // missing, the selected row is overwritten anyway.
            int nInd = m_clEnvir.IndexOf(envi);
            if (nInd >= 0 && envi.PathExist)
            {
                MessageBox.Show(dorvoVioRes.IDS_DGM_30201,
                    dorvoVioRes.IDS_DGM_30100);
                Set_LvEnvir(nInd);
                return;
            }

            // Valid as a collection index because Set_LvEnvir adds rows in collection order.
            nInd = LV_Envir.SelectedIndices[0];
            m_clEnvir[nInd].Name = Edt_Name.Text.Trim();
            m_clEnvir[nInd].Path = Edt_Path.Text.Trim();
            Set_LvEnvir(nInd);
        }


        private void But_Add_Click(object sender, EventArgs e)
        {
            CL_melbeVik_EnvItem envi = new CL_melbeVik_EnvItem();
            envi.Name = Edt_Name.Text.Trim();
            envi.Path = Edt_Path.Text.Trim();
            int nInd = m_clEnvir.IndexOf(envi);
            if (nInd >= 0 && envi.PathExist)
            {
                MessageBox.Show(dorvoVioRes.IDS_DGM_30201,
                    dorvoVioRes.IDS_DGM_30100);
                Set_LvEnvir(nInd);
                return;
            }

            // Add returns the position of the new entry, which is then selected.
            nInd = m_clEnvir.Add(envi);
            Set_LvEnvir(nInd);
        }


        private void But_New_Click(object sender, EventArgs e)
        {
            CL_melbeVik_EnvItem envi = new CL_melbeVik_EnvItem();
            envi.Name = Edt_Name.Text.Trim();
            envi.Path = Edt_Path.Text.Trim();

            int nInd = m_clEnvir.IndexOf(envi);
            if (nInd >= 0 && envi.PathExist)
            {
                MessageBox.Show(dorvoVioRes.IDS_DGM_30201,
                    dorvoVioRes.IDS_DGM_30100);
                Set_LvEnvir(nInd);
                return;
            }

            // Unlike Add, this creates the directory first. If that fails, the same message
            // appears and the list stays as it was.
            if (!envi.CreatePath())
            {
                MessageBox.Show(dorvoVioRes.IDS_DGM_30201,
                    dorvoVioRes.IDS_DGM_30100);
                return;
            }
            // A match found earlier can only reach this point if its path did not exist, so that
            // existing entry is reselected instead of adding a second copy.
            if (nInd < 0) nInd = m_clEnvir.Add(envi);
            Set_LvEnvir(nInd);
        }


        private void But_Delete_Click(object sender, EventArgs e)
        {
            if (LV_Envir.SelectedIndices.Count == 0) return;
            // Deleting the last remaining entry is ignored, so the list never drops below one
            // entry through this dialog.
            if (m_clEnvir.Count == 1) return;

            // letzen aktuelle Auswahl
            int nI = LV_Envir.SelectedIndices[0];
            m_clEnvir.RemoveAt(nI);

            int nA = m_clEnvir.IndexActEnviroment;
            // Keeps the selection in range. For example, with 3 entries, deleting index 2 leaves
            // Count at 2, and nI becomes 1.
            if (nI >= m_clEnvir.Count) nI = m_clEnvir.Count - 1;
            Set_LvEnvir(nI);
        }


        private void But_GetPath_Click(object sender, EventArgs e)
        {
            // The browser starts at the active entry's path, not at the text in Edt_Path.
            DlgFolderBrowser.SelectedPath = m_clEnvir.ActEnviroment.Path;
            if (DlgFolderBrowser.ShowDialog(this) != DialogResult.OK) return;

            Edt_Path.Text = DlgFolderBrowser.SelectedPath;
        }


        /// <summary>
        /// Commits the working copy. It returns false, and commits nothing, when the active entry's
        /// path does not exist.
        /// </summary>
        Boolean SaveData()
        {
            if (!m_clEnvir.ActEnviroment.PathExist)
            {
                MessageBox.Show(dorvoVioRes.IDS_DGM_30200,
                    dorvoVioRes.IDS_DGM_30100);
                // Reselects the active entry so the user can see which path is failing.
                Set_LvEnvir(m_clEnvir.IndexActEnviroment);
                return false;
            }

            //--- Pfaddatei speichern
            String strEnv = System.IO.Path.ChangeExtension(m_clDgmApp.UserIniAppFileName, dorvoVioRes.IDS_EXT_31002_ENX);
            // The file is written before the application receives the collection.
            m_clEnvir.Serialize(strEnv);

            //--- Mandantendatei festschreiben
            m_clDgmApp.Enviroment = m_clEnvir;

            //--- Datenpfad festschreiben
            m_clDgmApp.DefaultDataPath = m_clEnvir.ActEnviroment.Path;

            return true;
        }


        private void BUT_Ok_Click(object sender, EventArgs e)
        {
            // A failed save keeps the dialog open with all its edits.
            if (!SaveData()) return;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BUT_Cancel_Click(object sender, EventArgs e)
        {
            // The working copy is dropped. Only the ini-path changes made earlier remain in
            // effect.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void BUT_Help_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the edit fields in step with the selected row. When the selection is cleared, the
        /// fields keep their last values.
        /// </summary>
        private void LV_Envir_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LV_Envir.SelectedIndices.Count == 0) return;

            int nI = LV_Envir.SelectedIndices[0];
            Edt_Name.Text = m_clEnvir[nI].Name;
            Edt_Path.Text = m_clEnvir[nI].Path;
        }

        /// <summary>
        /// Makes the entry active, saves and closes in one step. If the save fails, the entry stays
        /// active in the working copy and the dialog stays open.
        /// </summary>
        private void LV_Envir_DoubleClick(object sender, EventArgs e)
        {
            if (LV_Envir.SelectedIndices.Count == 0) return;

            int nI = LV_Envir.SelectedIndices[0];
            nI = m_clEnvir.SetAktuell(nI);
            Set_LvEnvir(nI);

            if (!SaveData()) return;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion


        #region ------- Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and connects each button and list event to its handler above.
        /// </summary>
        private void InitializeComponent()
        {
            this.GrpIniPath = new System.Windows.Forms.GroupBox();
            this.But_IniPathAccept = new System.Windows.Forms.Button();
            this.But_IniPath = new System.Windows.Forms.Button();
            this.Edt_IniPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.GrpEnviroment = new System.Windows.Forms.GroupBox();
            this.But_GetPath = new System.Windows.Forms.Button();
            this.Edt_Path = new System.Windows.Forms.TextBox();
            this.Edt_Name = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.But_Delete = new System.Windows.Forms.Button();
            this.But_New = new System.Windows.Forms.Button();
            this.But_Add = new System.Windows.Forms.Button();
            this.But_Modi = new System.Windows.Forms.Button();
            this.But_Aktuell = new System.Windows.Forms.Button();
            this.LV_Envir = new System.Windows.Forms.ListView();
            this.Lbl_AktEnvir = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.BUT_Ok = new System.Windows.Forms.Button();
            this.BUT_Cancel = new System.Windows.Forms.Button();
            this.BUT_Help = new System.Windows.Forms.Button();
            this.DlgFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.GrpIniPath.SuspendLayout();
            this.GrpEnviroment.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrpIniPath
            // 
            this.GrpIniPath.Controls.Add(this.But_IniPathAccept);
            this.GrpIniPath.Controls.Add(this.But_IniPath);
            this.GrpIniPath.Controls.Add(this.Edt_IniPath);
            this.GrpIniPath.Controls.Add(this.label1);
            this.GrpIniPath.Location = new System.Drawing.Point(12, 12);
            this.GrpIniPath.Name = "GrpIniPath";
            this.GrpIniPath.Size = new System.Drawing.Size(480, 50);
            this.GrpIniPath.TabIndex = 0;
            this.GrpIniPath.TabStop = false;
            this.GrpIniPath.Text = "Suchpfad für Initialisierungsdateien";
            // 
            // But_IniPathAccept
            // 
            this.But_IniPathAccept.Location = new System.Drawing.Point(388, 17);
            this.But_IniPathAccept.Name = "But_IniPathAccept";
            this.But_IniPathAccept.Size = new System.Drawing.Size(84, 23);
            this.But_IniPathAccept.TabIndex = 3;
            this.But_IniPathAccept.Text = "übernehmen";
            this.But_IniPathAccept.UseVisualStyleBackColor = true;
            this.But_IniPathAccept.Click += new System.EventHandler(this.But_IniPathAccept_Click);
            // 
            // But_IniPath
            // 
            this.But_IniPath.Location = new System.Drawing.Point(356, 17);
            this.But_IniPath.Name = "But_IniPath";
            this.But_IniPath.Size = new System.Drawing.Size(26, 23);
            this.But_IniPath.TabIndex = 2;
            this.But_IniPath.Text = "...";
            this.But_IniPath.UseVisualStyleBackColor = true;
            this.But_IniPath.Click += new System.EventHandler(this.But_IniPath_Click);
            // 
            // Edt_IniPath
            // 
            this.Edt_IniPath.Location = new System.Drawing.Point(44, 19);
            this.Edt_IniPath.Name = "Edt_IniPath";
            this.Edt_IniPath.Size = new System.Drawing.Size(306, 20);
            this.Edt_IniPath.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Pfad:";
            // 
            // GrpEnviroment
            // 
            this.GrpEnviroment.Controls.Add(this.But_GetPath);
            this.GrpEnviroment.Controls.Add(this.Edt_Path);
            this.GrpEnviroment.Controls.Add(this.Edt_Name);
            this.GrpEnviroment.Controls.Add(this.label4);
            this.GrpEnviroment.Controls.Add(this.label3);
            this.GrpEnviroment.Controls.Add(this.But_Delete);
            this.GrpEnviroment.Controls.Add(this.But_New);
            this.GrpEnviroment.Controls.Add(this.But_Add);
            this.GrpEnviroment.Controls.Add(this.But_Modi);
            this.GrpEnviroment.Controls.Add(this.But_Aktuell);
            this.GrpEnviroment.Controls.Add(this.LV_Envir);
            this.GrpEnviroment.Controls.Add(this.Lbl_AktEnvir);
            this.GrpEnviroment.Controls.Add(this.label2);
            this.GrpEnviroment.Location = new System.Drawing.Point(12, 68);
            this.GrpEnviroment.Name = "GrpEnviroment";
            this.GrpEnviroment.Size = new System.Drawing.Size(480, 290);
            this.GrpEnviroment.TabIndex = 1;
            this.GrpEnviroment.TabStop = false;
            this.GrpEnviroment.Text = "Datenpfade";
            // 
            // But_GetPath
            // 
            this.But_GetPath.Location = new System.Drawing.Point(428, 251);
            this.But_GetPath.Name = "But_GetPath";
            this.But_GetPath.Size = new System.Drawing.Size(37, 23);
            this.But_GetPath.TabIndex = 12;
            this.But_GetPath.Text = "...";
            this.But_GetPath.UseVisualStyleBackColor = true;
            this.But_GetPath.Click += new System.EventHandler(this.But_GetPath_Click);
            // 
            // Edt_Path
            // 
            this.Edt_Path.Location = new System.Drawing.Point(90, 253);
            this.Edt_Path.Name = "Edt_Path";
            this.Edt_Path.Size = new System.Drawing.Size(332, 20);
            this.Edt_Path.TabIndex = 11;
            // 
            // Edt_Name
            // 
            this.Edt_Name.Location = new System.Drawing.Point(90, 227);
            this.Edt_Name.Name = "Edt_Name";
            this.Edt_Name.Size = new System.Drawing.Size(375, 20);
            this.Edt_Name.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 256);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Pfad:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 230);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Bezeichnung:";
            // 
            // But_Delete
            // 
            this.But_Delete.Location = new System.Drawing.Point(397, 192);
            this.But_Delete.Name = "But_Delete";
            this.But_Delete.Size = new System.Drawing.Size(75, 23);
            this.But_Delete.TabIndex = 7;
            this.But_Delete.Text = "löschen";
            this.But_Delete.UseVisualStyleBackColor = true;
            this.But_Delete.Click += new System.EventHandler(this.But_Delete_Click);
            // 
            // But_New
            // 
            this.But_New.Location = new System.Drawing.Point(300, 192);
            this.But_New.Name = "But_New";
            this.But_New.Size = new System.Drawing.Size(75, 23);
            this.But_New.TabIndex = 6;
            this.But_New.Text = "neu erstellen";
            this.But_New.UseVisualStyleBackColor = true;
            this.But_New.Click += new System.EventHandler(this.But_New_Click);
            // 
            // But_Add
            // 
            this.But_Add.Location = new System.Drawing.Point(203, 192);
            this.But_Add.Name = "But_Add";
            this.But_Add.Size = new System.Drawing.Size(75, 23);
            this.But_Add.TabIndex = 5;
            this.But_Add.Text = "hinzufügen";
            this.But_Add.UseVisualStyleBackColor = true;
            this.But_Add.Click += new System.EventHandler(this.But_Add_Click);
            // 
            // But_Modi
            // 
            this.But_Modi.Location = new System.Drawing.Point(106, 192);
            this.But_Modi.Name = "But_Modi";
            this.But_Modi.Size = new System.Drawing.Size(75, 23);
            this.But_Modi.TabIndex = 4;
            this.But_Modi.Text = "ändern";
            this.But_Modi.UseVisualStyleBackColor = true;
            this.But_Modi.Click += new System.EventHandler(this.But_Modi_Click);
            // 
            // But_Aktuell
            // 
            this.But_Aktuell.Location = new System.Drawing.Point(9, 192);
            this.But_Aktuell.Name = "But_Aktuell";
            this.But_Aktuell.Size = new System.Drawing.Size(75, 23);
            this.But_Aktuell.TabIndex = 3;
            this.But_Aktuell.Text = "aktuell";
            this.But_Aktuell.UseVisualStyleBackColor = true;
            this.But_Aktuell.Click += new System.EventHandler(this.But_Aktuell_Click);
            // 
            // LV_Envir
            // 
            this.LV_Envir.FullRowSelect = true;
            this.LV_Envir.GridLines = true;
            this.LV_Envir.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.LV_Envir.HideSelection = false;
            this.LV_Envir.Location = new System.Drawing.Point(9, 52);
            this.LV_Envir.MultiSelect = false;
            this.LV_Envir.Name = "LV_Envir";
            this.LV_Envir.Size = new System.Drawing.Size(463, 134);
            this.LV_Envir.TabIndex = 2;
            this.LV_Envir.UseCompatibleStateImageBehavior = false;
            this.LV_Envir.View = System.Windows.Forms.View.Details;
            this.LV_Envir.DoubleClick += new System.EventHandler(this.LV_Envir_DoubleClick);
            this.LV_Envir.SelectedIndexChanged += new System.EventHandler(this.LV_Envir_SelectedIndexChanged);
            // 
            // Lbl_AktEnvir
            // 
            this.Lbl_AktEnvir.AutoSize = true;
            this.Lbl_AktEnvir.Location = new System.Drawing.Point(87, 26);
            this.Lbl_AktEnvir.Name = "Lbl_AktEnvir";
            this.Lbl_AktEnvir.Size = new System.Drawing.Size(19, 13);
            this.Lbl_AktEnvir.TabIndex = 1;
            this.Lbl_AktEnvir.Text = "??";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "aktueller Pfad:";
            // 
            // BUT_Ok
            // 
            this.BUT_Ok.Location = new System.Drawing.Point(255, 364);
            this.BUT_Ok.Name = "BUT_Ok";
            this.BUT_Ok.Size = new System.Drawing.Size(75, 23);
            this.BUT_Ok.TabIndex = 2;
            this.BUT_Ok.Text = "OK";
            this.BUT_Ok.UseVisualStyleBackColor = true;
            this.BUT_Ok.Click += new System.EventHandler(this.BUT_Ok_Click);
            // 
            // BUT_Cancel
            // 
            this.BUT_Cancel.Location = new System.Drawing.Point(336, 364);
            this.BUT_Cancel.Name = "BUT_Cancel";
            this.BUT_Cancel.Size = new System.Drawing.Size(75, 23);
            this.BUT_Cancel.TabIndex = 3;
            this.BUT_Cancel.Text = "Abbrechen";
            this.BUT_Cancel.UseVisualStyleBackColor = true;
            this.BUT_Cancel.Click += new System.EventHandler(this.BUT_Cancel_Click);
            // 
            // BUT_Help
            // 
            this.BUT_Help.Location = new System.Drawing.Point(417, 364);
            this.BUT_Help.Name = "BUT_Help";
            this.BUT_Help.Size = new System.Drawing.Size(75, 23);
            this.BUT_Help.TabIndex = 4;
            this.BUT_Help.Text = "Hilfe";
            this.BUT_Help.UseVisualStyleBackColor = true;
            this.BUT_Help.Click += new System.EventHandler(this.BUT_Help_Click);
            // 
            // Frm_melbeVik_Enviroment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 397);
            this.ControlBox = false;
            this.Controls.Add(this.BUT_Help);
            this.Controls.Add(this.BUT_Cancel);
            this.Controls.Add(this.BUT_Ok);
            this.Controls.Add(this.GrpEnviroment);
            this.Controls.Add(this.GrpIniPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Frm_melbeVik_Enviroment";
            this.Text = "Frm_melbeVik_Enviroment";
            this.GrpIniPath.ResumeLayout(false);
            this.GrpIniPath.PerformLayout();
            this.GrpEnviroment.ResumeLayout(false);
            this.GrpEnviroment.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
