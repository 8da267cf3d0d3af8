/*
 * Looks up postal codes for a place name the user types, then writes the chosen code and address
 * into three text boxes that the caller passes in. The constructor builds a two-column string
 * table and binds it to the grid. Each search clears that table, fetches a comma-separated reply
 * from a web service and refills the table in pairs. Double-clicking a result row splits its code
 * at the hyphen into the first two caller boxes, copies the address into the third and closes the
 * dialog. Pressing Enter in the search box runs the same search as clicking the picture button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CAD.Properties;
using System.Net;
using System.IO;
using System.Web;

namespace CAD.dialog
{
    public class dlgPostAddress : Form
    {
        /// <summary>
        /// The grid stays bound to this one table instance, so each search clears and refills it
        /// rather than replacing it.
        /// </summary>
        private DataTable dtAddress;

        /// <summary>
        /// These are the caller's own boxes; a selection is written straight into them, and the
        /// dialog keeps no other result.
        /// </summary>
        private TextBox post1;
        private TextBox post2;
        private TextBox Address;

        private IContainer components = null;
        private TextBox txtAddressName;
        private PictureBox pbSearchAddr;
        private DataGridView gridAddress;
        private Label label1;

        /// <summary>
        /// The three boxes are only stored here; their contents are overwritten only when a row is
        /// double-clicked.
        /// </summary>
        public dlgPostAddress(TextBox txtPost1, TextBox txtPost2, TextBox txtAddress)
        {
            InitializeComponent();

            post1 = txtPost1;
            post2 = txtPost2;
            Address = txtAddress;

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

            gridAddress.DataSource = dtAddress;

            // Columns[0] and [1] are the grid columns generated from the bound table's Zipcode and
            // Address columns, in that order.
            gridAddress.Columns[0].HeaderText = "우편번호";
            gridAddress.Columns[1].HeaderText = "주소";

            gridAddress.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridAddress.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            gridAddress.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridAddress.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

        }


        /// <summary>
        /// Rejects an empty query, clears the old results, sends the query and loads the reply into
        /// dtAddress; any request or read failure shows the exception message and returns with the
        /// table empty.
        /// </summary>
        private void pbSearchAddr_Click(object sender, EventArgs e)
        {
            if (txtAddressName.Text == "")
            {
                MessageBox.Show("동 이름을 입력하세요.");
                return;
            }

            // Clearing comes before the request, so a failed or empty search leaves a blank grid
            // instead of the previous results.
            dtAddress.Clear();

            String dongName = txtAddressName.Text;
            // The query is URL-encoded with the euc-kr code page, the same encoding used below to
            // decode the reply.
            String postUrl = "http://postcode.example/app/post.asp?post=" + HttpUtility.UrlEncode(dongName, Encoding.GetEncoding("euc-kr"));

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
                // This inner handler catches failures while reading the body, and the outer one
                // catches failures while creating the request or getting the response; both return
                // before any parsing.
                try
                {
                    stream = response.GetResponseStream();

                    streamReader = new StreamReader(stream, Encoding.GetEncoding("euc-kr"));
                    responseData = streamReader.ReadToEnd().Trim();
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    return;
                }
                finally
                {
                    // The reader is closed before the stream, and this runs on every path,
                    // including the early return in the catch above.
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

            // An empty trimmed reply counts as no match; a non-empty reply with fewer than three
            // fields adds no rows but still reaches the resize calls.
            if (responseData != "")

            {
                //str로 들어온 데이터를 다시 separator 기준으로 분리한다.
                arrData = responseData.Split(separator, StringSplitOptions.None);

                // Element 0 is never read. Starting at index 1, elements are taken as
                // zipcode/address pairs, and the bound i < Length - 1 keeps i + 1 in range. For a
                // split [x, z1, a1, z2, a2] of length 5, i is 1 then 3, giving rows (z1, a1) and
                // (z2, a2); with length 4, the last element has no partner and is dropped.
                for (int i = 1; i < arrData.Length - 1; i += 2)
                {
                    DataRow dr = dtAddress.NewRow();
                    dr["Zipcode"]   = arrData[i];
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

            // The zipcode column fits only the visible cells; the address column fits every cell
            // except the header, so long addresses widen it.
            gridAddress.AutoResizeColumn(0, DataGridViewAutoSizeColumnMode.DisplayedCells);
            gridAddress.AutoResizeColumn(1, DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
            
            
        }


        /// <summary>
        /// Header clicks report RowIndex -1 and are ignored.
        /// </summary>
        private void gridAddress_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            string Zipcode = gridAddress.Rows[e.RowIndex].Cells[0].Value.ToString();
            string strAddress = gridAddress.Rows[e.RowIndex].Cells[1].Value.ToString();

            string[] sep2 = { "-" };
            string[] arrZip;

            // A code such as "123-456" splits into "123" for post1 and "456" for post2.
            arrZip = Zipcode.Split(sep2, StringSplitOptions.None);

            post1.Text = arrZip[0];
            post2.Text = arrZip[1];
            Address.Text = strAddress;

            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// The click handler is called directly with null arguments, which it never reads.
        /// </summary>
        private void txtAddressName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                pbSearchAddr_Click(null,null);
            }
        }

        /// <summary>
        /// Disposes the designer component container when one exists, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the search box's KeyDown, the picture's Click and the grid's CellDoubleClick to
        /// the handlers above; the grid is read-only and allows no user-added rows, so every row
        /// comes from dtAddress.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtAddressName = new TextBox();
            this.pbSearchAddr = new PictureBox();
            this.gridAddress = new DataGridView();
            this.label1 = new Label();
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
            this.gridAddress.Location = new Point(16, 65);
            this.gridAddress.Name = "gridAddress";
            this.gridAddress.ReadOnly = true;
            this.gridAddress.RowTemplate.Height = 23;
            this.gridAddress.Size = new Size(430, 259);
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
            // dlgPostAddress
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(458, 341);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gridAddress);
            this.Controls.Add(this.pbSearchAddr);
            this.Controls.Add(this.txtAddressName);
            this.Name = "dlgPostAddress";
            this.Text = "주소검색";
            ((ISupportInitialize)(this.pbSearchAddr)).EndInit();
            ((ISupportInitialize)(this.gridAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
