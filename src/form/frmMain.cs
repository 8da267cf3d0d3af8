using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CAD.form
{
    public class frmMain : Form
    {
        private IContainer components = null;
        private Label lblUserInfo;
        private Label lblTotal;
        private ComboBox cbSearchType;
        private TextBox txtSearch;
        private Button btnSearch;
        private DataGridView gridPatient;
        private Button btnFirst;
        private Button btnPrev;
        private Label lblPage;
        private Button btnNext;
        private Button btnLast;
        private Button btnNewPatient;
        private Button btnModify;
        private Button btnDelete;
        private Button btnExcel;
        private Button btnDBinit;
        private Label lblBackupDate;

        private string id = "";
        private string userName = "";
        private string hospitalName = "";
        private string deletePermission = "";

        private int rowPagingCount = 20;
        private int currentPage = 1;
        private int lastPage = 1;
        private int searchType = 0;
        private string searchValue = "";
        private string sortColumn = "";
        private string sortType = "";

        public frmMain(string id, string userName, string hospitalName, string deletePermission)
        {
            InitializeComponent();

            this.id = id;
            this.userName = userName;
            this.hospitalName = hospitalName;
            this.deletePermission = deletePermission;

            lblUserInfo.Text = hospitalName + "  " + userName + "님";
            cbSearchType.SelectedIndex = 0;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            gridPatient.DataSource = sqlcommand.empty();
            SetSortMode();
            ShowTotal();
            ShowBackupDate();
            sqlcommand = null;
        }

        private void ShowBackupDate()
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            DateTime? lastDate = sqlcommand.selectMaxBackupDate();
            lblBackupDate.Text = "최종 백업일 : " + (lastDate.HasValue ? lastDate.Value.ToString("yyyy-MM-dd HH:mm") : "없음");
            sqlcommand = null;
        }

        private void ShowTotal()
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            lblTotal.Text = "전체 환자수 : " + sqlcommand.getCountAllPatient() + "명";
            sqlcommand = null;
        }

        private void BindPage()
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            int count;
            switch (searchType)
            {
                case 1:
                    count = sqlcommand.getCountPagingByCode(searchValue);
                    break;
                case 2:
                    count = sqlcommand.getCountPagingByHospital(searchValue);
                    break;
                case 3:
                    count = sqlcommand.getCountPagingByRegnum(searchValue);
                    break;
                default:
                    count = sqlcommand.getCountPagingByFullname(searchValue);
                    break;
            }

            lastPage = Math.Max(1, (count + rowPagingCount - 1) / rowPagingCount);
            currentPage = Math.Max(1, Math.Min(currentPage, lastPage));

            DataTable dt;
            switch (searchType)
            {
                case 1:
                    dt = sqlcommand.getDataByCode(currentPage, rowPagingCount, searchValue, sortColumn, sortType);
                    break;
                case 2:
                    dt = sqlcommand.getDataByHospital(currentPage, rowPagingCount, searchValue, sortColumn, sortType);
                    break;
                case 3:
                    dt = sqlcommand.getDataByRegnum(currentPage, rowPagingCount, searchValue, sortColumn, sortType);
                    break;
                default:
                    dt = sqlcommand.getDataByFullname(currentPage, rowPagingCount, searchValue, sortColumn, sortType);
                    break;
            }
            sqlcommand = null;

            gridPatient.DataSource = dt;
            SetSortMode();
            lblPage.Text = currentPage + " / " + lastPage + " (" + count + "건)";
        }

        // The grid must not sort on its own: every order comes from the query.
        private void SetSortMode()
        {
            foreach (DataGridViewColumn column in gridPatient.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            searchType = cbSearchType.SelectedIndex;
            searchValue = txtSearch.Text;
            currentPage = 1;
            BindPage();
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnSearch_Click(null, null);
            }
        }

        private void gridPatient_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            string column = gridPatient.Columns[e.ColumnIndex].Name;
            if (sortColumn == column)
            {
                sortType = sortType == "ASC" ? "DESC" : "ASC";
            }
            else
            {
                sortColumn = column;
                sortType = "ASC";
            }
            BindPage();
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            currentPage = 1;
            BindPage();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            currentPage--;
            BindPage();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            currentPage++;
            BindPage();
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            currentPage = lastPage;
            BindPage();
        }

        private void RefreshList()
        {
            ShowTotal();
            BindPage();
        }

        // The 등록번호 of the selected row, or null after telling the user to pick one.
        private string SelectedCode()
        {
            if (gridPatient.CurrentRow == null)
            {
                MessageBox.Show("환자를 선택하세요.");
                return null;
            }
            return gridPatient.CurrentRow.Cells["등록번호"].Value.ToString();
        }

        private void btnNewPatient_Click(object sender, EventArgs e)
        {
            using (frmNewPatient frm = new frmNewPatient())
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    RefreshList();
                }
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            string code = SelectedCode();
            if (code == null)
                return;

            using (frmNewPatient frm = new frmNewPatient(code))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    RefreshList();
                }
            }
        }

        private bool HasDeletePermission()
        {
            if (deletePermission != "Y")
            {
                MessageBox.Show("삭제 권한이 없습니다.");
                return false;
            }
            return true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!HasDeletePermission())
                return;

            string code = SelectedCode();
            if (code == null)
                return;

            if (MessageBox.Show("등록번호 " + code + " 환자를 삭제하시겠습니까?", "삭제", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                util.SqlCommand sqlcommand = new util.SqlCommand();
                sqlcommand.DeleteDataByCode(code);
                sqlcommand = null;
                RefreshList();
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            using (frmExcel frm = new frmExcel(searchType, searchValue))
            {
                frm.ShowDialog(this);
            }
            ShowBackupDate();
        }

        private void btnDBinit_Click(object sender, EventArgs e)
        {
            if (!HasDeletePermission())
                return;

            if (MessageBox.Show("모든 환자 정보를 삭제하시겠습니까?", "DB 초기화", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                util.SqlCommand sqlcommand = new util.SqlCommand();
                sqlcommand.DeleteAlldata();
                sqlcommand = null;
                RefreshList();
            }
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
            this.lblUserInfo = new Label();
            this.lblTotal = new Label();
            this.cbSearchType = new ComboBox();
            this.txtSearch = new TextBox();
            this.btnSearch = new Button();
            this.gridPatient = new DataGridView();
            this.btnFirst = new Button();
            this.btnPrev = new Button();
            this.lblPage = new Label();
            this.btnNext = new Button();
            this.btnLast = new Button();
            this.btnNewPatient = new Button();
            this.btnModify = new Button();
            this.btnDelete = new Button();
            this.btnExcel = new Button();
            this.btnDBinit = new Button();
            this.lblBackupDate = new Label();
            ((ISupportInitialize)(this.gridPatient)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUserInfo
            // 
            this.lblUserInfo.AutoSize = true;
            this.lblUserInfo.Location = new Point(12, 15);
            this.lblUserInfo.Name = "lblUserInfo";
            this.lblUserInfo.TabIndex = 0;
            // 
            // lblTotal
            // 
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new Point(12, 40);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.TabIndex = 1;
            // 
            // cbSearchType
            // 
            this.cbSearchType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSearchType.Items.AddRange(new object[] { "성명", "등록번호", "병록번호", "생년월일" });
            this.cbSearchType.Location = new Point(12, 70);
            this.cbSearchType.Name = "cbSearchType";
            this.cbSearchType.Size = new Size(100, 20);
            this.cbSearchType.TabIndex = 2;
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new Point(120, 70);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(200, 21);
            this.txtSearch.TabIndex = 3;
            this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(330, 69);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "검색";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // gridPatient
            // 
            this.gridPatient.AllowUserToAddRows = false;
            this.gridPatient.AllowUserToDeleteRows = false;
            this.gridPatient.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gridPatient.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridPatient.Location = new Point(12, 100);
            this.gridPatient.MultiSelect = false;
            this.gridPatient.Name = "gridPatient";
            this.gridPatient.ReadOnly = true;
            this.gridPatient.RowTemplate.Height = 23;
            this.gridPatient.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridPatient.Size = new Size(860, 400);
            this.gridPatient.TabIndex = 5;
            this.gridPatient.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.gridPatient_ColumnHeaderMouseClick);
            // 
            // btnFirst
            // 
            this.btnFirst.Location = new Point(270, 510);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new Size(60, 23);
            this.btnFirst.TabIndex = 6;
            this.btnFirst.Text = "처음";
            this.btnFirst.Click += new EventHandler(this.btnFirst_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new Point(335, 510);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new Size(60, 23);
            this.btnPrev.TabIndex = 7;
            this.btnPrev.Text = "이전";
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            // 
            // lblPage
            // 
            this.lblPage.Location = new Point(400, 510);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new Size(110, 23);
            this.lblPage.TabIndex = 8;
            this.lblPage.Text = "1 / 1";
            this.lblPage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnNext
            // 
            this.btnNext.Location = new Point(515, 510);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(60, 23);
            this.btnNext.TabIndex = 9;
            this.btnNext.Text = "다음";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnLast
            // 
            this.btnLast.Location = new Point(580, 510);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new Size(60, 23);
            this.btnLast.TabIndex = 10;
            this.btnLast.Text = "마지막";
            this.btnLast.Click += new EventHandler(this.btnLast_Click);
            // 
            // btnNewPatient
            // 
            this.btnNewPatient.Location = new Point(632, 69);
            this.btnNewPatient.Name = "btnNewPatient";
            this.btnNewPatient.Size = new Size(75, 23);
            this.btnNewPatient.TabIndex = 11;
            this.btnNewPatient.Text = "신규등록";
            this.btnNewPatient.Click += new EventHandler(this.btnNewPatient_Click);
            // 
            // btnModify
            // 
            this.btnModify.Location = new Point(714, 69);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new Size(75, 23);
            this.btnModify.TabIndex = 12;
            this.btnModify.Text = "수정";
            this.btnModify.Click += new EventHandler(this.btnModify_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(797, 69);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(75, 23);
            this.btnDelete.TabIndex = 13;
            this.btnDelete.Text = "삭제";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnExcel
            // 
            this.btnExcel.Location = new Point(714, 35);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new Size(75, 23);
            this.btnExcel.TabIndex = 14;
            this.btnExcel.Text = "백업";
            this.btnExcel.Click += new EventHandler(this.btnExcel_Click);
            // 
            // btnDBinit
            // 
            this.btnDBinit.Location = new Point(797, 35);
            this.btnDBinit.Name = "btnDBinit";
            this.btnDBinit.Size = new Size(75, 23);
            this.btnDBinit.TabIndex = 15;
            this.btnDBinit.Text = "DB 초기화";
            this.btnDBinit.Click += new EventHandler(this.btnDBinit_Click);
            // 
            // lblBackupDate
            // 
            this.lblBackupDate.AutoSize = true;
            this.lblBackupDate.Location = new Point(500, 40);
            this.lblBackupDate.Name = "lblBackupDate";
            this.lblBackupDate.TabIndex = 16;
            // 
            // frmMain
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(884, 545);
            this.Controls.Add(this.lblUserInfo);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.cbSearchType);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.gridPatient);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.lblPage);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnLast);
            this.Controls.Add(this.btnNewPatient);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnExcel);
            this.Controls.Add(this.btnDBinit);
            this.Controls.Add(this.lblBackupDate);
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "환자 등록 관리";
            this.Load += new EventHandler(this.frmMain_Load);
            ((ISupportInitialize)(this.gridPatient)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
