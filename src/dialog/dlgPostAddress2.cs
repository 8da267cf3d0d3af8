/*
 * Looks up postal codes for a typed name and lets the user build a full address that is written
 * into the current row of a grid supplied by the caller. Search results fill a two-column table
 * bound to gridAddress. Double-clicking a result copies its code and address into two read-only
 * boxes, and the Direct Input button unlocks those boxes for typing instead. Confirm, or Enter in
 * the detail box, checks that code, address and detail are all filled. It then writes the code,
 * and the address joined with the detail, into the caller grid's cells and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CAD.Properties;
using System.Net;
using System.IO;
namespace CAD.dialog
{
    public class dlgPostAddress2 : Form
    {
        private DataTable dtAddress;

        /// <summary>
        /// The caller's grid, written only through its CurrentRow in btnConfirm_Click.
        /// </summary>
        private DataGridView gridNS;

        private int colindex;
        private int rowindex;

        private IContainer components = null;
        private TextBox txtAddressName;
        private PictureBox pbSearchAddr;
        private DataGridView gridAddress;
        private Label label1;
        private TextBox txtZipcode;
        private TextBox txtAddress1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox txtAddress2;
        private Button btnConfirm;
        private Button btnDirectInput;


        public dlgPostAddress2(DataGridView gridNS, int colindex, int rowindex)
        {
            InitializeComponent();
            this.gridNS = gridNS;
            this.colindex = colindex;
            this.rowindex = rowindex;

            dtAddress = new DataTable("Address");
            DataColumn col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.Caption = "우편번호";
            col.ColumnName = "Zipcode";
            dtAddress.Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.Caption = "주소";
            col.ColumnName = "Address";
            dtAddress.Columns.Add(col);

            // Columns[0] and [1] below are the grid columns generated from Zipcode and Address, in
            // that order.
            gridAddress.DataSource = dtAddress;

            gridAddress.Columns[0].HeaderText = "우편번호";
            gridAddress.Columns[1].HeaderText = "주소";

            gridAddress.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridAddress.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            gridAddress.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridAddress.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            
        }


        /// <summary>
        /// Rejects an empty query, clears old results, then fetches and parses the reply; any
        /// failure shows the exception message and returns with the table empty and the boxes' lock
        /// state unchanged.
        /// </summary>
        private void pbSearchAddr_Click(object sender, EventArgs e)
        {
            if (txtAddressName.Text == "")
            {
                MessageBox.Show("동 이름을 입력하세요.");
                return;
            }

            // Clearing first means a failed or empty search shows a blank grid rather than stale
            // results.
            dtAddress.Clear();

            String postUrl = "http://zipcode.example/func/zipcode.php?Zipcode=" + txtAddressName.Text;

            String responseData = "";

            // Get the response.
            WebRequest request = null;
            WebResponse response = null;
            
            try
            {

                request = WebRequest.Create(postUrl);
                response = request.GetResponse();

                // 요청에 대한 응답 스트림을 가져옵니다. 
                Stream stream = null;
                StreamReader streamReader = null;

                // The inner handler covers reading the body, and the outer one covers creating the
                // request and getting the response; both return before parsing.
                try
                {
                    stream = response.GetResponseStream();

                    // With no encoding given, the reader decodes as UTF-8 unless the body begins
                    // with a byte order mark.
                    streamReader = new StreamReader(stream);
                    responseData = streamReader.ReadToEnd().Trim();
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    return;
                }
                finally
                {
                    // Closes the reader before the stream on every path, including the early
                    // return above.
                    if (streamReader != null)
                    {
                        streamReader.Close();
                    }

                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            string[] separator = { "," };
            string[] arrData;

            // An empty trimmed reply is reported as no match and returns before the boxes are
            // re-locked.
            if (responseData != "")
            {
                //str로 들어온 데이터를 다시 separator 기준으로 분리한다.
                arrData = responseData.Split(separator, StringSplitOptions.None);

                // Element 0 is skipped, and pairs (i, i + 1) become rows; a split of 7 elements
                // gives i = 1, 3, 5 and three rows, while an unpaired last element is dropped.
                for (int i = 1; i < arrData.Length - 1; i += 2)
                {
                    DataRow dr = dtAddress.NewRow();
                    dr["Zipcode"] = arrData[i];
                    dr["Address"] = arrData[i + 1];
                    dtAddress.Rows.Add(dr);
                }

                gridAddress.DataSource = dtAddress;

            }
            else
            {
                MessageBox.Show("해당되는 동명에 대한 검색 검색결과가 없습니다.");
                return;
            }

            // The zipcode column fits the visible cells, and the address column fits all cells
            // except the header.
            gridAddress.AutoResizeColumn(0, DataGridViewAutoSizeColumnMode.DisplayedCells);
            gridAddress.AutoResizeColumn(1, DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);


            // A successful search locks both boxes again, even if Direct Input had unlocked them.
            txtAddress1.ReadOnly = true;
            txtZipcode.ReadOnly = true;
        }


        /// <summary>
        /// Header clicks (RowIndex -1) are ignored. A pick only fills the two boxes and keeps the
        /// dialog open, so the detail still has to be entered and confirmed.
        /// </summary>
        private void gridAddress_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            string Zipcode = gridAddress.Rows[e.RowIndex].Cells[0].Value.ToString();
            string strAddress = gridAddress.CurrentRow.Cells[1].Value.ToString();

            txtZipcode.Text = Zipcode;
            txtAddress1.Text = strAddress;
        }

        private void txtAddressName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                pbSearchAddr_Click(null,null);
            }
        }

        /// <summary>
        /// Checks the zipcode, then the address, then the detail; the first empty one shows a
        /// message and moves focus to the search box for the first two, or to the detail box for
        /// the third.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (txtZipcode.Text == "" || txtZipcode.Text == null)
            {
                MessageBox.Show("우편번호를 검색 후 선택하세요");
                txtAddressName.Focus();
                return;
            }

            if (txtAddress1.Text == "" || txtAddress1.Text == null)
            {
                MessageBox.Show("주소를 검색 후 선택하세요");
                txtAddressName.Focus();
                return;
            }

            if (txtAddress2.Text == "" || txtAddress2.Text == null)
            {
                MessageBox.Show("상세주소를 입력하세요");
                txtAddress2.Focus();
                return;
            }

            // Cells are found by column name, so gridNS needs columns with these exact names and a
            // current row; the address cell gets both parts joined by one space, e.g. "A" and "B"
            // become "A B".
            gridNS.CurrentRow.Cells["우편번호"].Value = txtZipcode.Text;
            gridNS.CurrentRow.Cells["주소"].Value = txtAddress1.Text +" "+ txtAddress2.Text;
            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// Both boxes stay editable until the next successful search locks them.
        /// </summary>
        private void btnDirectInput_Click(object sender, EventArgs e)
        {
            txtZipcode.ReadOnly = false;
            txtAddress1.ReadOnly = false;
        }

        /// <summary>
        /// Enter here submits the same way Confirm does; the handler does not read its arguments.
        /// </summary>
        private void txtAddress2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnConfirm_Click(this, null);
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

        /// <summary>
        /// txtZipcode and txtAddress1 start read-only; KeyDown is wired on the search and detail
        /// boxes, alongside the clicks and the grid double-click.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtAddressName = new TextBox();
            this.pbSearchAddr = new PictureBox();
            this.gridAddress = new DataGridView();
            this.label1 = new Label();
            this.txtZipcode = new TextBox();
            this.txtAddress1 = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.txtAddress2 = new TextBox();
            this.btnConfirm = new Button();
            this.btnDirectInput = new Button();
            ((ISupportInitialize)(this.pbSearchAddr)).BeginInit();
            ((ISupportInitialize)(this.gridAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // txtAddressName
            // 
            this.txtAddressName.Location = new Point(16, 33);
            this.txtAddressName.Name = "txtAddressName";
            this.txtAddressName.Size = new Size(218, 21);
            this.txtAddressName.TabIndex = 0;
            this.txtAddressName.KeyDown += new KeyEventHandler(this.txtAddressName_KeyDown);
            // 
            // pbSearchAddr
            // 
            this.pbSearchAddr.Cursor = Cursors.Hand;
            this.pbSearchAddr.Image = Resources.pbSearchDB;
            this.pbSearchAddr.Location = new Point(247, 34);
            this.pbSearchAddr.Name = "pbSearchAddr";
            this.pbSearchAddr.Size = new Size(58, 20);
            this.pbSearchAddr.TabIndex = 1;
            this.pbSearchAddr.TabStop = false;
            this.pbSearchAddr.Click += new EventHandler(this.pbSearchAddr_Click);
            // 
            // gridAddress
            // 
            this.gridAddress.AllowUserToAddRows = false;
            this.gridAddress.AllowUserToDeleteRows = false;
            this.gridAddress.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridAddress.Location = new Point(16, 139);
            this.gridAddress.Name = "gridAddress";
            this.gridAddress.ReadOnly = true;
            this.gridAddress.RowTemplate.Height = 23;
            this.gridAddress.Size = new Size(430, 217);
            this.gridAddress.TabIndex = 2;
            this.gridAddress.CellDoubleClick += new DataGridViewCellEventHandler(this.gridAddress_CellDoubleClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(15, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(125, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "동 이름을 입력하세요.";
            // 
            // txtZipcode
            // 
            this.txtZipcode.Location = new Point(72, 62);
            this.txtZipcode.Name = "txtZipcode";
            this.txtZipcode.ReadOnly = true;
            this.txtZipcode.Size = new Size(71, 21);
            this.txtZipcode.TabIndex = 4;
            // 
            // txtAddress1
            // 
            this.txtAddress1.Location = new Point(72, 88);
            this.txtAddress1.Name = "txtAddress1";
            this.txtAddress1.ReadOnly = true;
            this.txtAddress1.Size = new Size(374, 21);
            this.txtAddress1.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(15, 67);
            this.label2.Name = "label2";
            this.label2.Size = new Size(53, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "우편번호";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(15, 92);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "주      소";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(15, 115);
            this.label4.Name = "label4";
            this.label4.Size = new Size(53, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "상세주소";
            // 
            // txtAddress2
            // 
            this.txtAddress2.Location = new Point(72, 113);
            this.txtAddress2.Name = "txtAddress2";
            this.txtAddress2.Size = new Size(374, 21);
            this.txtAddress2.TabIndex = 9;
            this.txtAddress2.KeyDown += new KeyEventHandler(this.txtAddress2_KeyDown);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Cursor = Cursors.Hand;
            this.btnConfirm.Location = new Point(371, 362);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(75, 23);
            this.btnConfirm.TabIndex = 10;
            this.btnConfirm.Text = "확인";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            // 
            // btnDirectInput
            // 
            this.btnDirectInput.Location = new Point(371, 60);
            this.btnDirectInput.Name = "btnDirectInput";
            this.btnDirectInput.Size = new Size(75, 23);
            this.btnDirectInput.TabIndex = 11;
            this.btnDirectInput.Text = "직접입력";
            this.btnDirectInput.UseVisualStyleBackColor = true;
            this.btnDirectInput.Click += new EventHandler(this.btnDirectInput_Click);
            // 
            // dlgPostAddress2
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(461, 387);
            this.Controls.Add(this.btnDirectInput);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.txtAddress2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAddress1);
            this.Controls.Add(this.txtZipcode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gridAddress);
            this.Controls.Add(this.pbSearchAddr);
            this.Controls.Add(this.txtAddressName);
            this.Name = "dlgPostAddress2";
            this.Text = "주소검색";
            ((ISupportInitialize)(this.pbSearchAddr)).EndInit();
            ((ISupportInitialize)(this.gridAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
