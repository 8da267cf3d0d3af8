/*
 * Signs a user in against a web service and, on success, starts the main form on its own thread
 * before closing itself. On load it prefills the ID from getLoginID and ticks the save box when a
 * non-empty ID comes back. After a successful login it passes either the typed ID or an empty
 * string to updateLoginID, depending on that box. The reply is a comma-separated line: its first
 * field decides success, and the next three fill fields that ThreadProc hands to frmMain's
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CAD.Properties;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Web;

namespace CAD
{
    public class frmLogin : Form
    {
        private IContainer components = null;
        private Button btnLogin;
        private TextBox txtInputID;
        private TextBox txtInputPW;
        private CheckBox chkSaveID;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;

        /// <summary>
        /// These are set in btnLogin_Click and read by ThreadProc on the new thread, so they must
        /// be filled before that thread starts.
        /// </summary>
        private string id = "";
        private string loginyn = "";
        private string hospitalName = "";
        private string userName = "";
        private string deletePermission = "";



        public frmLogin()
        {
            InitializeComponent();

        }


        /// <summary>
        /// Runs its own message loop for frmMain on the thread started in btnLogin_Click,
        /// independent of this form's loop.
        /// </summary>
        public void ThreadProc()
        {
            Application.Run(new form.frmMain(id,userName,hospitalName,deletePermission));
        }

        /// <summary>
        /// Also reached by pressing Enter in the password box. Both fields must be non-empty before
        /// any request is sent.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (txtInputID.Text == "")
            {
                MessageBox.Show("아이디를 입력하세요");
                return;
            }

            if (txtInputPW.Text == "")
            {
                MessageBox.Show("패스워드를 입력하세요");
                return;
            }

            id = txtInputID.Text;
            string password = txtInputPW.Text;


            string responseData = "";

            // The id and password go in the body of a POST over HTTPS, so that they are neither
            // sent in the clear nor written into the URL.
            string url = "https://login.example/app/login.php";
            byte[] postData = Encoding.UTF8.GetBytes("id=" + HttpUtility.UrlEncode(id) + "&password=" + HttpUtility.UrlEncode(password));

            // Get the response.
            WebRequest request = null;
            WebResponse response = null;

            // 요청에 대한 응답 스트림을 가져옵니다. 
            System.IO.Stream stream = null;
            System.IO.StreamReader streamReader = null;

            try
            {
                request = WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postData.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(postData, 0, postData.Length);
                }
                response = request.GetResponse();
                stream = response.GetResponseStream();
                streamReader = new StreamReader(stream, Encoding.GetEncoding("utf-8"));
                responseData = streamReader.ReadToEnd().Trim();

                string[] separator = { "," };
                // A reply "Y,h,u,d" splits into [Y, h, u, d], giving hospitalName h, userName u
                // and deletePermission d; any other first field leaves those three fields as they
                // were.
                string[] arrData = responseData.Split(separator, StringSplitOptions.None);

                loginyn = arrData[0];

                if (loginyn == "Y")
                {
                    hospitalName = arrData[1];
                    userName = arrData[2];
                    deletePermission = arrData[3];
                }

            }
            catch (Exception ex)
            {
                // Failures only show the message; execution continues to the loginyn check below.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The reader and stream are disposed on every path, including after an exception.
                if(streamReader != null)
                    streamReader.Dispose();

                if(stream != null)
                    stream.Dispose();

            }

            if (loginyn == "Y")
            {
                // A ticked box stores the typed ID; an unticked one stores an empty string, so
                // frmLogin_Load leaves the box unticked next time.
                if (chkSaveID.Checked)
                {
                    util.SqlCommand sqlcommand = new util.SqlCommand();
                    sqlcommand.updateLoginID(txtInputID.Text);

                    sqlcommand = null;
                }
                else
                {
                    util.SqlCommand sqlcommand = new util.SqlCommand();
                    sqlcommand.updateLoginID("");
                    sqlcommand = null;
                }
                
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(this.ThreadProc));
                // Windows Forms needs a single-threaded apartment on its UI thread, and the
                // apartment state must be set before Start.
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.Start();

                // t is a foreground thread, so the process keeps running frmMain after this form
                // closes.
                this.Dispose();
                this.Close();
                return;
                
            }
            else
            {
                MessageBox.Show("로그인에 실패했습니다. 다시 한번 확인해주세요.");
            }

        }

        private void pbClose_Click(object sender, EventArgs e)
        {
            this.Dispose();
            this.Close();
        }

        private void txtInputPW_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnLogin_Click(null, null);
            }
        }

        /// <summary>
        /// A null or empty stored ID leaves the box blank and the save box unticked; otherwise it
        /// fills the ID and ticks the box.
        /// </summary>
        private void frmLogin_Load(object sender, EventArgs e)
        {
            util.SqlCommand sqlcommand = new util.SqlCommand();
            string id = sqlcommand.getLoginID();

            if (id == "" || id == null)
            {
                txtInputID.Text = "";
            }
            else
            {
                txtInputID.Text = id;
                chkSaveID.Checked = true;
            }

            sqlcommand = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The password box masks input, Enter in it triggers login, and Load is wired to
        /// frmLogin_Load.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLogin));
            this.btnLogin = new Button();
            this.txtInputID = new TextBox();
            this.txtInputPW = new TextBox();
            this.chkSaveID = new CheckBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = Color.Transparent;
            this.btnLogin.BackgroundImageLayout = ImageLayout.None;
            this.btnLogin.Cursor = Cursors.Hand;
            this.btnLogin.FlatAppearance.BorderColor = SystemColors.Control;
            this.btnLogin.FlatAppearance.BorderSize = 0;
            this.btnLogin.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnLogin.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnLogin.FlatStyle = FlatStyle.Flat;
            this.btnLogin.Image = Resources.login_bt;
            this.btnLogin.Location = new Point(502, 274);
            this.btnLogin.Margin = new Padding(0);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(86, 78);
            this.btnLogin.TabIndex = 1;
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // txtInputID
            // 
            this.txtInputID.Location = new Point(214, 279);
            this.txtInputID.Name = "txtInputID";
            this.txtInputID.Size = new Size(269, 21);
            this.txtInputID.TabIndex = 2;
            // 
            // txtInputPW
            // 
            this.txtInputPW.Location = new Point(214, 312);
            this.txtInputPW.Name = "txtInputPW";
            this.txtInputPW.Size = new Size(269, 21);
            this.txtInputPW.TabIndex = 3;
            this.txtInputPW.UseSystemPasswordChar = true;
            this.txtInputPW.KeyDown += new KeyEventHandler(this.txtInputPW_KeyDown);
            // 
            // chkSaveID
            // 
            this.chkSaveID.AutoSize = true;
            this.chkSaveID.BackColor = Color.Transparent;
            this.chkSaveID.ForeColor = SystemColors.Window;
            this.chkSaveID.Location = new Point(399, 349);
            this.chkSaveID.Name = "chkSaveID";
            this.chkSaveID.Size = new Size(84, 16);
            this.chkSaveID.TabIndex = 5;
            this.chkSaveID.Text = "아이디저장";
            this.chkSaveID.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = Resources.login_id;
            this.pictureBox1.Location = new Point(150, 281);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(49, 19);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = Resources.login_pw;
            this.pictureBox2.Location = new Point(137, 312);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(62, 19);
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            // 
            // frmLogin
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = true;
            this.BackgroundImage = Resources.login_bg;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(681, 419);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.chkSaveID);
            this.Controls.Add(this.txtInputPW);
            this.Controls.Add(this.txtInputID);
            this.Controls.Add(this.btnLogin);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = " ";
            this.Load += new EventHandler(this.frmLogin_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
