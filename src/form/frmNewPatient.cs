using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CAD.form
{
    public class frmNewPatient : Form
    {
        private IContainer components = null;
        private Label lblFullname;
        private Label lblCode;
        private Label lblHospital;
        private Label lblKorean;
        private Label lblRegNum;
        private Label lblGender;
        private Label lblAge;
        private Label lblVisitTime;
        private Label lblPost;
        private Label lblAddress;
        private Label lblTel1;
        private Label lblTel2;
        private Label lblTel3;
        private Label lblTel4;
        private TextBox txtFullname;
        private TextBox txtCode;
        private TextBox txtHospital;
        private ComboBox cbKorean;
        private CheckBox chkRegNumYn;
        private TextBox txtRegNum;
        private Button btnRegCheck;
        private ComboBox cbGender;
        private TextBox txtAge;
        private DateTimePicker dtpVisitTime;
        private TextBox txtPost1;
        private TextBox txtPost2;
        private Button btnPost;
        private TextBox txtAddress;
        private TextBox txtTel1;
        private TextBox txtTel1n;
        private TextBox txtTel2;
        private TextBox txtTel2n;
        private TextBox txtTel3;
        private TextBox txtTel3n;
        private TextBox txtTel4;
        private TextBox txtTel4n;
        private Button btnSave;
        private Button btnCancel;

        // null while registering; the 등록번호 of the patient being modified otherwise.
        private string code = null;

        public frmNewPatient()
        {
            InitializeComponent();
            cbKorean.SelectedIndex = 0;
            cbGender.SelectedIndex = 0;
        }

        public frmNewPatient(string code) : this()
        {
            this.code = code;
            this.Text = "환자 정보 수정";
            txtCode.ReadOnly = true;

            util.SqlCommand sqlcommand = new util.SqlCommand();
            DataTable dt = sqlcommand.getDataByCodeAll(code);
            sqlcommand = null;

            // getDataByCodeAll matches a substring, so only the row with exactly this code is taken.
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["등록번호"].ToString() != code)
                    continue;

                txtCode.Text = code;
                txtFullname.Text = dr["성명"].ToString();
                txtHospital.Text = dr["병록번호"].ToString();
                cbKorean.Text = dr["국적"].ToString();
                chkRegNumYn.Checked = dr["주민등록번호유무"].ToString() == "Y";
                txtRegNum.Text = dr["생년월일"].ToString();
                cbGender.Text = dr["성별"].ToString();
                txtAge.Text = dr["나이"].ToString();
                DateTime visitTime;
                if (DateTime.TryParse(dr["초진일"].ToString(), out visitTime))
                    dtpVisitTime.Value = visitTime;

                string[] arrZip = dr["우편번호"].ToString().Split('-');
                txtPost1.Text = arrZip[0];
                txtPost2.Text = arrZip.Length > 1 ? arrZip[1] : "";
                txtAddress.Text = dr["주소"].ToString();
                txtTel1.Text = dr["전화번호1"].ToString();
                txtTel1n.Text = dr["전화번호1n"].ToString();
                txtTel2.Text = dr["전화번호2"].ToString();
                txtTel2n.Text = dr["전화번호2n"].ToString();
                txtTel3.Text = dr["전화번호3"].ToString();
                txtTel3n.Text = dr["전화번호3n"].ToString();
                txtTel4.Text = dr["전화번호4"].ToString();
                txtTel4n.Text = dr["전화번호4n"].ToString();
                break;
            }
        }

        private bool IsDuplicateRegNum()
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            bool duplicate = sqlcommand.ChkDupRegNum(txtRegNum.Text) != 0;
            sqlcommand = null;

            if (duplicate)
            {
                MessageBox.Show("이미 등록된 생년월일/주민번호입니다.");
                txtRegNum.Focus();
            }
            return duplicate;
        }

        private void btnRegCheck_Click(object sender, EventArgs e)
        {
            if (!util.ValidationCheck.RequiredCheck(txtRegNum, "생년월일/주민번호를 입력하세요."))
                return;

            if (!IsDuplicateRegNum())
                MessageBox.Show("등록할 수 있는 번호입니다.");
        }

        private void btnPost_Click(object sender, EventArgs e)
        {
            // Not modal: the dialog disposes itself on a pick, and under Mono a dialog disposed
            // inside ShowDialog leaves this window disabled.
            dialog.dlgPostAddress dlg = new dialog.dlgPostAddress(txtPost1, txtPost2, txtAddress);
            dlg.Show(this);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!util.ValidationCheck.RequiredCheck(txtFullname, "성명을 입력하세요.")
                || !util.ValidationCheck.RequiredCheck(txtCode, "등록번호를 입력하세요.")
                || !util.ValidationCheck.RequiredCheck(txtHospital, "병록번호를 입력하세요.")
                || !util.ValidationCheck.RequiredCheck(txtRegNum, "생년월일/주민번호를 입력하세요."))
                return;

            if (chkRegNumYn.Checked && !util.ValidationCheck.IsAvailableRRN(txtRegNum.Text))
            {
                MessageBox.Show("주민등록번호가 올바르지 않습니다.");
                txtRegNum.Focus();
                return;
            }

            string zipcode = txtPost1.Text == "" ? "" : txtPost1.Text + "-" + txtPost2.Text;
            string visitTime = dtpVisitTime.Value.ToString("yyyy-MM-dd");
            string regNumYn = chkRegNumYn.Checked ? "Y" : "N";
            util.SqlCommand sqlcommand = new util.SqlCommand();

            if (code == null)
            {
                // Only a resident number belongs to one person; patients may share a birth date.
                if (chkRegNumYn.Checked && IsDuplicateRegNum())
                    return;

                sqlcommand.InsertNewpatient(txtFullname.Text, txtCode.Text, txtHospital.Text, DateTime.Now.ToString("yyyy-MM-dd"), txtRegNum.Text,
                    cbGender.Text, txtAge.Text, visitTime, zipcode, txtAddress.Text, cbKorean.Text, txtTel1.Text, txtTel2.Text, txtTel3.Text, txtTel4.Text,
                    txtTel1n.Text, txtTel2n.Text, txtTel3n.Text, txtTel4n.Text, regNumYn);
            }
            else
            {
                sqlcommand.UpdateDataByCode(txtFullname.Text, code, txtHospital.Text, txtRegNum.Text, cbGender.Text, txtAge.Text, visitTime, zipcode,
                    txtAddress.Text, cbKorean.Text, txtTel1.Text, txtTel2.Text, txtTel3.Text, txtTel4.Text,
                    txtTel1n.Text, txtTel2n.Text, txtTel3n.Text, txtTel4n.Text, regNumYn);
            }
            sqlcommand = null;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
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
            this.lblFullname = new Label();
            this.lblCode = new Label();
            this.lblHospital = new Label();
            this.lblKorean = new Label();
            this.lblRegNum = new Label();
            this.lblGender = new Label();
            this.lblAge = new Label();
            this.lblVisitTime = new Label();
            this.lblPost = new Label();
            this.lblAddress = new Label();
            this.lblTel1 = new Label();
            this.lblTel2 = new Label();
            this.lblTel3 = new Label();
            this.lblTel4 = new Label();
            this.txtFullname = new TextBox();
            this.txtCode = new TextBox();
            this.txtHospital = new TextBox();
            this.cbKorean = new ComboBox();
            this.chkRegNumYn = new CheckBox();
            this.txtRegNum = new TextBox();
            this.btnRegCheck = new Button();
            this.cbGender = new ComboBox();
            this.txtAge = new TextBox();
            this.dtpVisitTime = new DateTimePicker();
            this.txtPost1 = new TextBox();
            this.txtPost2 = new TextBox();
            this.btnPost = new Button();
            this.txtAddress = new TextBox();
            this.txtTel1 = new TextBox();
            this.txtTel1n = new TextBox();
            this.txtTel2 = new TextBox();
            this.txtTel2n = new TextBox();
            this.txtTel3 = new TextBox();
            this.txtTel3n = new TextBox();
            this.txtTel4 = new TextBox();
            this.txtTel4n = new TextBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblFullname
            // 
            this.lblFullname.AutoSize = true;
            this.lblFullname.Location = new Point(15, 19);
            this.lblFullname.Text = "성명";
            this.lblFullname.Name = "lblFullname";
            this.lblFullname.TabIndex = 0;
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new Point(15, 46);
            this.lblCode.Text = "등록번호";
            this.lblCode.Name = "lblCode";
            this.lblCode.TabIndex = 1;
            // 
            // lblHospital
            // 
            this.lblHospital.AutoSize = true;
            this.lblHospital.Location = new Point(15, 73);
            this.lblHospital.Text = "병록번호";
            this.lblHospital.Name = "lblHospital";
            this.lblHospital.TabIndex = 2;
            // 
            // lblKorean
            // 
            this.lblKorean.AutoSize = true;
            this.lblKorean.Location = new Point(15, 100);
            this.lblKorean.Text = "국적";
            this.lblKorean.Name = "lblKorean";
            this.lblKorean.TabIndex = 3;
            // 
            // lblRegNum
            // 
            this.lblRegNum.AutoSize = true;
            this.lblRegNum.Location = new Point(15, 154);
            this.lblRegNum.Text = "생년월일/주민번호";
            this.lblRegNum.Name = "lblRegNum";
            this.lblRegNum.TabIndex = 4;
            // 
            // lblGender
            // 
            this.lblGender.AutoSize = true;
            this.lblGender.Location = new Point(15, 181);
            this.lblGender.Text = "성별";
            this.lblGender.Name = "lblGender";
            this.lblGender.TabIndex = 5;
            // 
            // lblAge
            // 
            this.lblAge.AutoSize = true;
            this.lblAge.Location = new Point(15, 208);
            this.lblAge.Text = "나이";
            this.lblAge.Name = "lblAge";
            this.lblAge.TabIndex = 6;
            // 
            // lblVisitTime
            // 
            this.lblVisitTime.AutoSize = true;
            this.lblVisitTime.Location = new Point(15, 235);
            this.lblVisitTime.Text = "초진일";
            this.lblVisitTime.Name = "lblVisitTime";
            this.lblVisitTime.TabIndex = 7;
            // 
            // lblPost
            // 
            this.lblPost.AutoSize = true;
            this.lblPost.Location = new Point(15, 262);
            this.lblPost.Text = "우편번호";
            this.lblPost.Name = "lblPost";
            this.lblPost.TabIndex = 8;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new Point(15, 289);
            this.lblAddress.Text = "주소";
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.TabIndex = 9;
            // 
            // lblTel1
            // 
            this.lblTel1.AutoSize = true;
            this.lblTel1.Location = new Point(15, 316);
            this.lblTel1.Text = "전화번호1/관계";
            this.lblTel1.Name = "lblTel1";
            this.lblTel1.TabIndex = 10;
            // 
            // lblTel2
            // 
            this.lblTel2.AutoSize = true;
            this.lblTel2.Location = new Point(15, 343);
            this.lblTel2.Text = "전화번호2/관계";
            this.lblTel2.Name = "lblTel2";
            this.lblTel2.TabIndex = 11;
            // 
            // lblTel3
            // 
            this.lblTel3.AutoSize = true;
            this.lblTel3.Location = new Point(15, 370);
            this.lblTel3.Text = "전화번호3/관계";
            this.lblTel3.Name = "lblTel3";
            this.lblTel3.TabIndex = 12;
            // 
            // lblTel4
            // 
            this.lblTel4.AutoSize = true;
            this.lblTel4.Location = new Point(15, 397);
            this.lblTel4.Text = "전화번호4/관계";
            this.lblTel4.Name = "lblTel4";
            this.lblTel4.TabIndex = 13;
            // 
            // txtFullname
            // 
            this.txtFullname.Location = new Point(120, 15);
            this.txtFullname.Size = new Size(200, 21);
            this.txtFullname.Name = "txtFullname";
            this.txtFullname.TabIndex = 14;
            // 
            // txtCode
            // 
            this.txtCode.Location = new Point(120, 42);
            this.txtCode.Size = new Size(200, 21);
            this.txtCode.Name = "txtCode";
            this.txtCode.TabIndex = 15;
            // 
            // txtHospital
            // 
            this.txtHospital.Location = new Point(120, 69);
            this.txtHospital.Size = new Size(200, 21);
            this.txtHospital.Name = "txtHospital";
            this.txtHospital.TabIndex = 16;
            // 
            // cbKorean
            // 
            this.cbKorean.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbKorean.Items.AddRange(new object[] { "내국인", "외국인" });
            this.cbKorean.Location = new Point(120, 96);
            this.cbKorean.Size = new Size(100, 20);
            this.cbKorean.Name = "cbKorean";
            this.cbKorean.TabIndex = 17;
            // 
            // chkRegNumYn
            // 
            this.chkRegNumYn.AutoSize = true;
            this.chkRegNumYn.Location = new Point(120, 123);
            this.chkRegNumYn.Text = "주민등록번호 있음";
            this.chkRegNumYn.Name = "chkRegNumYn";
            this.chkRegNumYn.TabIndex = 18;
            // 
            // txtRegNum
            // 
            this.txtRegNum.Location = new Point(120, 150);
            this.txtRegNum.Size = new Size(200, 21);
            this.txtRegNum.Name = "txtRegNum";
            this.txtRegNum.TabIndex = 19;
            // 
            // btnRegCheck
            // 
            this.btnRegCheck.Location = new Point(330, 149);
            this.btnRegCheck.Size = new Size(80, 23);
            this.btnRegCheck.Text = "중복확인";
            this.btnRegCheck.Click += new EventHandler(this.btnRegCheck_Click);
            this.btnRegCheck.Name = "btnRegCheck";
            this.btnRegCheck.TabIndex = 20;
            // 
            // cbGender
            // 
            this.cbGender.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbGender.Items.AddRange(new object[] { "남", "여" });
            this.cbGender.Location = new Point(120, 177);
            this.cbGender.Size = new Size(100, 20);
            this.cbGender.Name = "cbGender";
            this.cbGender.TabIndex = 21;
            // 
            // txtAge
            // 
            this.txtAge.Location = new Point(120, 204);
            this.txtAge.Size = new Size(100, 21);
            this.txtAge.Name = "txtAge";
            this.txtAge.TabIndex = 22;
            // 
            // dtpVisitTime
            // 
            this.dtpVisitTime.CustomFormat = "yyyy-MM-dd";
            this.dtpVisitTime.Format = DateTimePickerFormat.Custom;
            this.dtpVisitTime.Location = new Point(120, 231);
            this.dtpVisitTime.Size = new Size(200, 21);
            this.dtpVisitTime.Name = "dtpVisitTime";
            this.dtpVisitTime.TabIndex = 23;
            // 
            // txtPost1
            // 
            this.txtPost1.Location = new Point(120, 258);
            this.txtPost1.Size = new Size(60, 21);
            this.txtPost1.Name = "txtPost1";
            this.txtPost1.TabIndex = 24;
            // 
            // txtPost2
            // 
            this.txtPost2.Location = new Point(190, 258);
            this.txtPost2.Size = new Size(60, 21);
            this.txtPost2.Name = "txtPost2";
            this.txtPost2.TabIndex = 25;
            // 
            // btnPost
            // 
            this.btnPost.Location = new Point(260, 257);
            this.btnPost.Size = new Size(110, 23);
            this.btnPost.Text = "우편번호 검색";
            this.btnPost.Click += new EventHandler(this.btnPost_Click);
            this.btnPost.Name = "btnPost";
            this.btnPost.TabIndex = 26;
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new Point(120, 285);
            this.txtAddress.Size = new Size(300, 21);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.TabIndex = 27;
            // 
            // txtTel1
            // 
            this.txtTel1.Location = new Point(120, 312);
            this.txtTel1.Size = new Size(150, 21);
            this.txtTel1.Name = "txtTel1";
            this.txtTel1.TabIndex = 28;
            // 
            // txtTel1n
            // 
            this.txtTel1n.Location = new Point(280, 312);
            this.txtTel1n.Size = new Size(140, 21);
            this.txtTel1n.Name = "txtTel1n";
            this.txtTel1n.TabIndex = 29;
            // 
            // txtTel2
            // 
            this.txtTel2.Location = new Point(120, 339);
            this.txtTel2.Size = new Size(150, 21);
            this.txtTel2.Name = "txtTel2";
            this.txtTel2.TabIndex = 30;
            // 
            // txtTel2n
            // 
            this.txtTel2n.Location = new Point(280, 339);
            this.txtTel2n.Size = new Size(140, 21);
            this.txtTel2n.Name = "txtTel2n";
            this.txtTel2n.TabIndex = 31;
            // 
            // txtTel3
            // 
            this.txtTel3.Location = new Point(120, 366);
            this.txtTel3.Size = new Size(150, 21);
            this.txtTel3.Name = "txtTel3";
            this.txtTel3.TabIndex = 32;
            // 
            // txtTel3n
            // 
            this.txtTel3n.Location = new Point(280, 366);
            this.txtTel3n.Size = new Size(140, 21);
            this.txtTel3n.Name = "txtTel3n";
            this.txtTel3n.TabIndex = 33;
            // 
            // txtTel4
            // 
            this.txtTel4.Location = new Point(120, 393);
            this.txtTel4.Size = new Size(150, 21);
            this.txtTel4.Name = "txtTel4";
            this.txtTel4.TabIndex = 34;
            // 
            // txtTel4n
            // 
            this.txtTel4n.Location = new Point(280, 393);
            this.txtTel4n.Size = new Size(140, 21);
            this.txtTel4n.Name = "txtTel4n";
            this.txtTel4n.TabIndex = 35;
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(250, 446);
            this.btnSave.Size = new Size(80, 23);
            this.btnSave.Text = "저장";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 36;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(340, 446);
            this.btnCancel.Size = new Size(80, 23);
            this.btnCancel.Text = "취소";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 37;
            // 
            // frmNewPatient
            // 
            this.Controls.Add(this.lblFullname);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblHospital);
            this.Controls.Add(this.lblKorean);
            this.Controls.Add(this.lblRegNum);
            this.Controls.Add(this.lblGender);
            this.Controls.Add(this.lblAge);
            this.Controls.Add(this.lblVisitTime);
            this.Controls.Add(this.lblPost);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblTel1);
            this.Controls.Add(this.lblTel2);
            this.Controls.Add(this.lblTel3);
            this.Controls.Add(this.lblTel4);
            this.Controls.Add(this.txtFullname);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.txtHospital);
            this.Controls.Add(this.cbKorean);
            this.Controls.Add(this.chkRegNumYn);
            this.Controls.Add(this.txtRegNum);
            this.Controls.Add(this.btnRegCheck);
            this.Controls.Add(this.cbGender);
            this.Controls.Add(this.txtAge);
            this.Controls.Add(this.dtpVisitTime);
            this.Controls.Add(this.txtPost1);
            this.Controls.Add(this.txtPost2);
            this.Controls.Add(this.btnPost);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.txtTel1);
            this.Controls.Add(this.txtTel1n);
            this.Controls.Add(this.txtTel2);
            this.Controls.Add(this.txtTel2n);
            this.Controls.Add(this.txtTel3);
            this.Controls.Add(this.txtTel3n);
            this.Controls.Add(this.txtTel4);
            this.Controls.Add(this.txtTel4n);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(440, 475);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "frmNewPatient";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "신규 환자 등록";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
