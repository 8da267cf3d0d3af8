using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CAD.form
{
    public class frmExcel : Form
    {
        private IContainer components = null;
        private RadioButton rbLatest;
        private RadioButton rbAll;
        private Label lblCount;
        private Button btnBackup;
        private DataGridView gridNS;

        // frmMain's search: 0 성명, 1 등록번호, 2 병록번호, 3 생년월일; an empty value means every patient.
        private int searchType = 0;
        private string searchValue = "";

        public frmExcel(int searchType, string searchValue)
        {
            InitializeComponent();

            this.searchType = searchType;
            this.searchValue = searchValue;
            LoadRows();
        }

        // Shows the rows not yet backed up, or every row, for frmMain's search.
        private void LoadRows()
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            bool latest = rbLatest.Checked;
            DataTable dt;

            if (searchValue == "")
            {
                dt = latest ? sqlcommand.selectAllLatestdata() : sqlcommand.selectAlldata();
            }
            else
            {
                switch (searchType)
                {
                    case 1:
                        dt = latest ? sqlcommand.getDataByCodeAllLatest(searchValue) : sqlcommand.getDataByCodeAll(searchValue);
                        break;
                    case 2:
                        dt = latest ? sqlcommand.getDataByHospitalAllLatest(searchValue) : sqlcommand.getDataByHospitalAll(searchValue);
                        break;
                    case 3:
                        dt = latest ? sqlcommand.getDataByRegnumAllLatest(searchValue) : sqlcommand.getDataByRegnumAll(searchValue);
                        break;
                    default:
                        dt = latest ? sqlcommand.getDataByFullnameAllLatest(searchValue) : sqlcommand.getDataByFullnameAll(searchValue);
                        break;
                }
            }
            sqlcommand = null;

            gridNS.DataSource = dt;
            lblCount.Text = dt.Rows.Count + "건";
        }

        // Writes the rows shown to a CSV file that Excel opens (UTF-8 with a BOM, headers first),
        // then marks what was written as backed up.
        private void Backup(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, new UTF8Encoding(true)))
            {
                writer.WriteLine(string.Join(",", gridNS.Columns.Cast<DataGridViewColumn>().Select(c => Quote(c.HeaderText))));
                foreach (DataGridViewRow row in gridNS.Rows)
                {
                    writer.WriteLine(string.Join(",", row.Cells.Cast<DataGridViewCell>().Select(c => Quote(Convert.ToString(c.Value)))));
                }
            }

            util.SqlCommand sqlcommand = new util.SqlCommand();
            if (searchValue == "")
            {
                if (rbLatest.Checked)
                    sqlcommand.updateBackupdateForLatest();
                else
                    sqlcommand.updateBackupdateForAll();
            }
            else
            {
                foreach (DataGridViewRow row in gridNS.Rows)
                {
                    sqlcommand.updateBackupdateForOne(row.Cells["등록번호"].Value.ToString());
                }
            }
            sqlcommand = null;
            LoadRows();
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private void rbLatest_CheckedChanged(object sender, EventArgs e)
        {
            LoadRows();
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "CSV 파일 (*.csv)|*.csv";
                dlg.FileName = "환자백업_" + DateTime.Now.ToString("yyyyMMdd") + ".csv";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                int count = gridNS.Rows.Count;
                Backup(dlg.FileName);
                MessageBox.Show(count + "건을 백업했습니다.");
            }
        }

        private void gridNS_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            // Not modal: the dialog disposes itself on 확인, and under Mono a dialog disposed
            // inside ShowDialog leaves this window disabled.
            dialog.dlgPostAddress2 dlg = new dialog.dlgPostAddress2(gridNS, e.ColumnIndex, e.RowIndex);
            dlg.Show(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rbLatest = new RadioButton();
            this.rbAll = new RadioButton();
            this.lblCount = new Label();
            this.btnBackup = new Button();
            this.gridNS = new DataGridView();
            ((ISupportInitialize)(this.gridNS)).BeginInit();
            this.SuspendLayout();
            // 
            // rbLatest
            // 
            this.rbLatest.AutoSize = true;
            this.rbLatest.Checked = true;
            this.rbLatest.Location = new Point(12, 12);
            this.rbLatest.Name = "rbLatest";
            this.rbLatest.TabIndex = 0;
            this.rbLatest.Text = "미백업 자료";
            this.rbLatest.CheckedChanged += new EventHandler(this.rbLatest_CheckedChanged);
            // 
            // rbAll
            // 
            this.rbAll.AutoSize = true;
            this.rbAll.Location = new Point(120, 12);
            this.rbAll.Name = "rbAll";
            this.rbAll.TabIndex = 1;
            this.rbAll.Text = "전체 자료";
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new Point(230, 15);
            this.lblCount.Name = "lblCount";
            this.lblCount.TabIndex = 2;
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new Point(813, 9);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new Size(75, 23);
            this.btnBackup.TabIndex = 3;
            this.btnBackup.Text = "백업";
            this.btnBackup.Click += new EventHandler(this.btnBackup_Click);
            // 
            // gridNS
            // 
            this.gridNS.AllowUserToAddRows = false;
            this.gridNS.AllowUserToDeleteRows = false;
            this.gridNS.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridNS.Location = new Point(12, 40);
            this.gridNS.MultiSelect = false;
            this.gridNS.Name = "gridNS";
            this.gridNS.ReadOnly = true;
            this.gridNS.RowTemplate.Height = 23;
            this.gridNS.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridNS.Size = new Size(876, 500);
            this.gridNS.TabIndex = 4;
            this.gridNS.CellDoubleClick += new DataGridViewCellEventHandler(this.gridNS_CellDoubleClick);
            // 
            // frmExcel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(900, 552);
            this.Controls.Add(this.rbLatest);
            this.Controls.Add(this.rbAll);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.gridNS);
            this.Name = "frmExcel";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "환자 자료 백업";
            ((ISupportInitialize)(this.gridNS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
