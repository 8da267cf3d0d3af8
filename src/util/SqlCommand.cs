/*
 * Stores and queries patients and a single login ID in a local SQL Server Compact database file.
 * Every data method creates its own SqlCeConnection in the shared con field, runs one statement
 * and closes the connection before returning. For each of the Fullname, Code, Hospital and Reg_num
 * columns there are four lookups: a LIKE count, a paged and sortable grid query, an unpaged query
 * returning all twenty columns, and a "Latest" variant limited to rows whose backupdate is still
 * null. The updateBackupdate methods write backupdate stamps, which decide what the Latest queries
 * return, and selectMaxBackupDate reads the newest stamp back.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace CAD.util
{
    /// <summary>
    /// Holds no data besides the connection string and the connection of the call in progress.
    /// Concurrent calls on one instance would overwrite each other's con, so each call is meant to
    /// run on its own.
    /// </summary>
    class SqlCommand
    {
        /// <summary>
        /// Reassigned at the top of every data method and closed at its end, so it only ever refers
        /// to the connection of the running call and is never read by another method.
        /// </summary>
        private SqlCeConnection con;
        /// <summary>
        /// ADO.NET replaces |DataDirectory| with the application's data directory when the
        /// connection opens, so the .sdf file is found relative to the running application rather
        /// than at a fixed path.
        /// </summary>
        string connectionString = "Data Source=|DataDirectory|\\crcsDB.sdf";
        /// <summary>
        /// Whitelist for ORDER BY, which is formatted into the SQL text and cannot be a parameter.
        /// It lists both the Korean aliases that the paged queries produce and the raw patientInfo
        /// column names, so a caller may sort by either form of the same column.
        /// </summary>
        private static readonly string[] sortColumns = { "성명", "등록번호", "병록번호", "생년월일", "성별", "나이", "초진일", "등록일",
                                                         "Fullname", "Code", "Hospital", "Reg_num", "Gender", "Age", "Visit_time", "Create_dt" };
        public SqlCommand()
        {
        }
        /// <summary>
        /// Returns the argument unchanged only if it matches an entry exactly, since Array.IndexOf
        /// compares case-sensitively. Anything else, including null, becomes 초진일, the alias of
        /// Visit_time. For example, "Age" stays "Age", while "age" or "Age DESC" both become 초진일.
        /// </summary>
        private string SafeSortColumn(string sortColumn)
        {
            return Array.IndexOf(sortColumns, sortColumn) >= 0 ? sortColumn : "초진일";
        }
        /// <summary>
        /// Yields ASC only for text that reads "ASC" after trimming and upper-casing, such as " asc
        /// ". Null, empty, "desc" or anything else yields DESC, so only one of two fixed keywords
        /// ever reaches the SQL text.
        /// </summary>
        private string SafeSortType(string sortType)
        {
            if (sortType != null && sortType.Trim().ToUpper() == "ASC")
            {
                return "ASC";
            }
            return "DESC";
        }
        /// <summary>
        /// ExecuteScalar returns the ID of the first row only, so with several login rows the
        /// others are ignored. With no rows it returns null, and the string cast passes that null
        /// through to the caller.
        /// </summary>
        public string getLoginID()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string sql = string.Format(@"SELECT    ID 
                                        FROM    login");

            SqlCeCommand cmd = new SqlCeCommand(sql, con);
            string value = (string)cmd.ExecuteScalar();
            cmd.Dispose();
            con.Close();

            return value;
        }
        /// <summary>
        /// The UPDATE has no WHERE clause, so every row of login gets the new ID. On an empty login
        /// table nothing is written and no row is inserted, so a later getLoginID still returns
        /// null.
        /// </summary>
        public void updateLoginID(string id)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"UPDATE login
                                         SET ID = @id");
            SqlCeCommand cm = new SqlCeCommand(query, con);
            cm.Parameters.AddWithValue("@id", id);
            cm.ExecuteNonQuery();
            cm.Dispose();
            con.Close();
        }
        /// <summary>
        /// Matches Code by equality, with no wildcards, so every row sharing the code is deleted
        /// and an unknown code deletes nothing.
        /// </summary>
        public void DeleteDataByCode(string code)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string cquery = string.Format(@"DELETE FROM patientInfo WHERE Code = @Code");
            SqlCeCommand cm = new SqlCeCommand(cquery, con);
            cm.Parameters.AddWithValue("@Code", code);
            cm.ExecuteNonQuery();
            con.Close();
        }
        /// <summary>
        /// The WHERE 1=0 filter matches no rows, so Fill yields a DataTable with the same eight
        /// aliased columns as the paged grid queries but no data. Callers can show an empty grid
        /// with the usual headers this way.
        /// </summary>
        public DataTable empty()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Fullname AS 성명, Code AS 등록번호, Hospital AS 병록번호,  
                                                  Reg_num AS 생년월일, Gender AS 성별, Age AS 나이, Visit_time AS 초진일, Create_dt AS 등록일
                                            FROM  patientInfo
                                           WHERE  1=0");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// COUNT(*) with no filter counts every patientInfo row, whether or not it has been marked
        /// with a backupdate.
        /// </summary>
        public int getCountAllPatient()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            SqlCeCommand cmd = new SqlCeCommand(@"SELECT  COUNT(*) AS Expr1
                                            FROM     patientInfo
                                            ", con);
            SqlCeDataReader rs = cmd.ExecuteReader();

            Int32 result = 0;
            // COUNT(*) returns exactly one row, so this loop runs once and result ends up holding
            // the count. The IsDBNull check maps a null value to 0.
            while (rs.Read())
            {
                result = Convert.IsDBNull(rs["Expr1"]) ? 0 : Convert.ToInt32(rs["Expr1"]);
            }

            rs.Close();
            con.Close();

            return result;
        }
        /// <summary>
        /// Counts rows whose Reg_num equals the argument exactly. Any result above 0 means the
        /// value is already stored; for example, two patients with that value give 2. Unlike
        /// getCountPagingByRegnum, it has no wildcards, so a partial match counts as 0.
        /// </summary>
        public int ChkDupRegNum(string reg_num)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            SqlCeCommand cmd = new SqlCeCommand(@"SELECT  COUNT(*) AS Expr1
                                            FROM  patientInfo
                                           WHERE  (Reg_num = @Reg_num)", con);
            cmd.Parameters.AddWithValue("@Reg_num", reg_num);
            SqlCeDataReader rs = cmd.ExecuteReader();

            Int32 result = 0;
            while (rs.Read())
            {
                result = Convert.IsDBNull(rs["Expr1"]) ? 0 : Convert.ToInt32(rs["Expr1"]);
            }

            rs.Close();
            con.Close();

            return result;
        }
        /// <summary>
        /// Uses the same contains-filter as getDataByFullname so a caller can size its pager. For
        /// example, 23 matches at 10 rows a page need pages 1 to 3. Rows with a null Fullname never
        /// match LIKE and are not counted.
        /// </summary>
        public int getCountPagingByFullname(string fullname)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            SqlCeCommand cmd = new SqlCeCommand(@"SELECT  COUNT(*) AS Expr1
                                            FROM  patientInfo
                                           WHERE  (Fullname LIKE @Fullname)", con);
            // The surrounding % signs make this a contains-match. A null or empty argument becomes
            // "%%", which counts every non-null Fullname. Any % or _ inside the user's text also
            // acts as a LIKE wildcard rather than a literal character.
            cmd.Parameters.AddWithValue("@Fullname", "%" + fullname + "%");
            SqlCeDataReader rs = cmd.ExecuteReader();

            Int32 result = 0;
            while (rs.Read())
            {
                result = Convert.IsDBNull(rs["Expr1"]) ? 0 : Convert.ToInt32(rs["Expr1"]);
            }

            rs.Close();
            con.Close();

            return result;
        }
        /// <summary>
        /// Count counterpart of getDataByCode. It uses a contains-match on Code, unlike the exact
        /// match in DeleteDataByCode and UpdateDataByCode, so "12" also counts codes such as
        /// "3120".
        /// </summary>
        public int getCountPagingByCode(string code)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            SqlCeCommand cmd = new SqlCeCommand(@"SELECT  COUNT(*) AS Expr1
                                            FROM  patientInfo
                                           WHERE  (Code LIKE @Code)", con);
            cmd.Parameters.AddWithValue("@Code", "%" + code + "%");
            SqlCeDataReader rs = cmd.ExecuteReader();

            Int32 result = 0;
            while (rs.Read())
            {
                result = Convert.IsDBNull(rs["Expr1"]) ? 0 : Convert.ToInt32(rs["Expr1"]);
            }

            rs.Close();
            con.Close();

            return result;
        }
        /// <summary>
        /// Count counterpart of getDataByHospital, using the same %hospital% filter. An empty
        /// argument counts every row with a non-null Hospital.
        /// </summary>
        public int getCountPagingByHospital(string hospital)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            SqlCeCommand cmd = new SqlCeCommand(@"SELECT  COUNT(*) AS Expr1
                                            FROM  patientInfo
                                           WHERE  (Hospital LIKE @Hospital)", con);
            cmd.Parameters.AddWithValue("@Hospital", "%" + hospital + "%");
            SqlCeDataReader rs = cmd.ExecuteReader();

            Int32 result = 0;
            while (rs.Read())
            {
                result = Convert.IsDBNull(rs["Expr1"]) ? 0 : Convert.ToInt32(rs["Expr1"]);
            }

            rs.Close();
            con.Close();

            return result;
        }
        /// <summary>
        /// Count counterpart of getDataByRegnum. Because it is a contains-match, it can be larger
        /// than ChkDupRegNum for the same input, which only counts exact equality.
        /// </summary>
        public int getCountPagingByRegnum(string reg_num)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            SqlCeCommand cmd = new SqlCeCommand(@"SELECT  COUNT(*) AS Expr1
                                            FROM  patientInfo
                                           WHERE  (Reg_num LIKE @Reg_num)", con);
            cmd.Parameters.AddWithValue("@Reg_num", "%" + reg_num + "%");
            SqlCeDataReader rs = cmd.ExecuteReader();

            Int32 result = 0;
            while (rs.Read())
            {
                result = Convert.IsDBNull(rs["Expr1"]) ? 0 : Convert.ToInt32(rs["Expr1"]);
            }

            rs.Close();
            con.Close();

            return result;
        }
        /// <summary>
        /// Returns one page of the eight grid columns for rows whose Fullname contains the
        /// argument. The offset parameter arrives as a 1-based page number, not as a row count. The
        /// total to pair it with comes from getCountPagingByFullname.
        /// </summary>
        public DataTable getDataByFullname(int offset, int rowPagingCount, string fullname, string sortColumn, string sortType)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            //sortcolumn이 ""인 경우는 초진일로 defalut정렬 , 내림차순으로 DESC로 defalut정렬 
            if (sortColumn == "")
            {
                sortColumn = "초진일";
            }
            if (sortType == "")
            {
                sortType = "DESC";
            }
            // These calls run after the empty-string defaults, so they also catch null and unknown
            // values. SafeSortColumn turns those into 초진일 and SafeSortType into DESC before
            // anything is formatted into the SQL.
            sortColumn = SafeSortColumn(sortColumn);
            sortType = SafeSortType(sortType);

            //ROW_NUMBER() 1을 기준으로 출력해야 하는데 0으로 interger형 연산에 대한 offset 지정해줌..
            offset = (offset - 1) * rowPagingCount;

            // For page 3 at 10 rows a page, offset is (3-1)*10 = 20, so OFFSET 20 ROWS FETCH NEXT
            // 10 ROWS ONLY returns the 21st to 30th sorted matches. Page 1 gives OFFSET 0. Only
            // the whitelisted column, the ASC/DESC keyword and the two integers are formatted into
            // the text; the search term stays a parameter.
            string csql = string.Format(@"SELECT  Fullname AS 성명, Code AS 등록번호, Hospital AS 병록번호,  
                                                  Reg_num AS 생년월일, Gender AS 성별, Age AS 나이, Visit_time AS 초진일, Create_dt AS 등록일
                                            FROM  patientInfo
                                           WHERE  (Fullname LIKE @Fullname)
                                        ORDER BY  {0} {1}
                                          OFFSET  {2} ROWS
                                        FETCH NEXT {3} ROWS ONLY;
                                                                    ", sortColumn, sortType, offset, rowPagingCount);
            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Fullname", "%" + fullname + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Unpaged, full-detail lookup. It returns all twenty aliased columns for every row whose
        /// Fullname contains the argument, newest Visit_time first, and includes rows whether or
        /// not they have a backupdate stamp.
        /// </summary>
        public DataTable getDataByFullnameAll(string fullname)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Fullname LIKE @Fullname)
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Fullname", "%" + fullname + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Same columns and order as getDataByFullnameAll, but keeps only rows with a null
        /// backupdate. Rows stamped by any updateBackupdate method drop out of this result.
        /// </summary>
        public DataTable getDataByFullnameAllLatest(string fullname)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Fullname LIKE @Fullname)
                                             AND backupdate is null
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Fullname", "%" + fullname + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Paged grid query over a contains-match on Code. Paging and sorting work as in
        /// getDataByFullname, and its total comes from getCountPagingByCode.
        /// </summary>
        public DataTable getDataByCode(int offset, int rowPagingCount, string code, string sortColumn, string sortType)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            //sortcolumn이 ""인 경우는 초진일로 defalut정렬 , 내림차순으로 DESC로 defalut정렬 
            if (sortColumn == "")
            {
                sortColumn = "초진일";
            }
            if (sortType == "")
            {
                sortType = "DESC";
            }
            // Validation runs after the empty-string defaults, so null and unexpected input also
            // end up as 초진일 and DESC.
            sortColumn = SafeSortColumn(sortColumn);
            sortType = SafeSortType(sortType);

            //ROW_NUMBER() 1을 기준으로 출력해야 하는데 0으로 interger형 연산에 대한 offset 지정해줌..
            offset = (offset - 1) * rowPagingCount;

            // For page 2 at 15 rows a page, offset becomes (2-1)*15 = 15, so the query skips the
            // first 15 sorted matches and fetches the next 15.
            string csql = string.Format(@"SELECT  Fullname AS 성명, Code AS 등록번호, Hospital AS 병록번호,  
                                                  Reg_num AS 생년월일, Gender AS 성별, Age AS 나이, Visit_time AS 초진일, Create_dt AS 등록일
                                        FROM  patientInfo
                                       WHERE  Code LIKE @Code
                                    ORDER BY  {0} {1}
                                      OFFSET  {2} ROWS
                                  FETCH NEXT  {3} ROWS ONLY;
                                                                    ", sortColumn, sortType, offset, rowPagingCount);
            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Code", "%" + code + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Returns every column for rows whose Code contains the argument, newest Visit_time first.
        /// Because the match is partial, it can return more rows than the exact-match
        /// DeleteDataByCode or UpdateDataByCode would touch.
        /// </summary>
        public DataTable getDataByCodeAll(string code)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Code LIKE @Code)
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Code", "%" + code + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Same as getDataByCodeAll, but leaves out rows whose backupdate has been stamped.
        /// </summary>
        public DataTable getDataByCodeAllLatest(string code)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Code LIKE @Code)
                                             AND backupdate is null
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Code", "%" + code + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Paged grid query over a contains-match on Hospital, using the same page arithmetic and
        /// sort validation as getDataByFullname. Its total comes from getCountPagingByHospital.
        /// </summary>
        public DataTable getDataByHospital(int offset, int rowPagingCount, string hospital, string sortColumn, string sortType)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            //sortcolumn이 ""인 경우는 초진일로 defalut정렬 , 내림차순으로 DESC로 defalut정렬 
            if (sortColumn == "")
            {
                sortColumn = "초진일";
            }
            if (sortType == "")
            {
                sortType = "DESC";
            }
            sortColumn = SafeSortColumn(sortColumn);
            sortType = SafeSortType(sortType);

            //ROW_NUMBER() 1을 기준으로 출력해야 하는데 0으로 interger형 연산에 대한 offset 지정해줌..
            offset = (offset - 1) * rowPagingCount;

            // Formats only validated values into the text: the column comes from sortColumns, the
            // direction is ASC or DESC, and offset and rowPagingCount are integers.
            string csql = string.Format(@"SELECT  Fullname AS 성명, Code AS 등록번호, Hospital AS 병록번호,  
                                                  Reg_num AS 생년월일, Gender AS 성별, Age AS 나이, Visit_time AS 초진일, Create_dt AS 등록일
                                        FROM  patientInfo
                                       WHERE  (Hospital LIKE @Hospital)
                                    ORDER BY  {0} {1}
                                      OFFSET  {2} ROWS
                                  FETCH NEXT  {3} ROWS ONLY;
                                                                    ", sortColumn, sortType, offset, rowPagingCount);
            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Hospital", "%" + hospital + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Returns all twenty columns for rows whose Hospital contains the argument, newest
        /// Visit_time first, with stamped and unstamped rows alike.
        /// </summary>
        public DataTable getDataByHospitalAll(string hospital)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Hospital LIKE @Hospital)
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Hospital", "%" + hospital + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Restricts getDataByHospitalAll's result to rows with a null backupdate.
        /// </summary>
        public DataTable getDataByHospitalAllLatest(string hospital)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Hospital LIKE @Hospital)
                                             AND backupdate is null
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Hospital", "%" + hospital + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Paged grid query over a contains-match on Reg_num, using the same page arithmetic and
        /// sort validation as the other paged queries. Its total comes from getCountPagingByRegnum.
        /// </summary>
        public DataTable getDataByRegnum(int offset, int rowPagingCount, string reg_num, string sortColumn, string sortType)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            //sortcolumn이 ""인 경우는 초진일로 defalut정렬 , 내림차순으로 DESC로 defalut정렬 
            if (sortColumn == "")
            {
                sortColumn = "초진일";
            }
            if (sortType == "")
            {
                sortType = "DESC";
            }
            sortColumn = SafeSortColumn(sortColumn);
            sortType = SafeSortType(sortType);

            //ROW_NUMBER() 1을 기준으로 출력해야 하는데 0으로 interger형 연산에 대한 offset 지정해줌..
            offset = (offset - 1) * rowPagingCount;

            // As in the other paged queries, the ORDER BY may name either the alias (such as 생년월일)
            // or the raw column (such as Reg_num), because both forms are in sortColumns.
            string csql = string.Format(@"SELECT  Fullname AS 성명, Code AS 등록번호, Hospital AS 병록번호,  
                                                  Reg_num AS 생년월일, Gender AS 성별, Age AS 나이, Visit_time AS 초진일, Create_dt AS 등록일
                                        FROM  patientInfo
                                       WHERE  (Reg_num LIKE @Reg_num)
                                    ORDER BY  {0} {1}
                                      OFFSET  {2} ROWS
                                  FETCH NEXT  {3} ROWS ONLY;
                                                                    ", sortColumn, sortType, offset, rowPagingCount);
            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Reg_num", "%" + reg_num + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Returns all twenty columns for rows whose Reg_num contains the argument, newest
        /// Visit_time first, regardless of backupdate.
        /// </summary>
        public DataTable getDataByRegnumAll(string reg_num)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Reg_num LIKE @Reg_num)
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Reg_num", "%" + reg_num + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Restricts getDataByRegnumAll's result to rows that no updateBackupdate method has
        /// stamped yet.
        /// </summary>
        public DataTable getDataByRegnumAllLatest(string reg_num)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string csql = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                           WHERE  (Reg_num LIKE @Reg_num)
                                             AND backupdate is null
                                        ORDER BY  Visit_time DESC");

            SqlCeCommand cmd = new SqlCeCommand(csql, con);
            cmd.Parameters.AddWithValue("@Reg_num", "%" + reg_num + "%");
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }

        /// <summary>
        /// Inserts one row from twenty string arguments. AddWithValue passes each value as a
        /// string, so conversion to each column's type is left to the database. Nothing here checks
        /// for an existing Code or Reg_num; ChkDupRegNum is the exact-match check on Reg_num.
        /// backupdate is not in the column list, so this statement does not stamp the new row.
        /// </summary>
        public void InsertNewpatient(string fullname, string code, string hospital, string create_dt, string reg_num, string gender, string age, string visit_time, string zipcode, string address, string korean, string tel_num1, string tel_num2, string tel_num3, string tel_num4, string tel_num1n, string tel_num2n, string tel_num3n, string tel_num4n, string reg_num_yn)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string q = string.Format(@"INSERT INTO patientInfo (Fullname, Code, Hospital, Create_dt, Reg_num, Gender, Age, Visit_time, Zipcode, Address, korean,tel_num1,tel_num2,tel_num3,tel_num4,tel_num1n,tel_num2n,tel_num3n,tel_num4n,reg_num_yn)
                                              VALUES  (@Fullname,@Code,@Hospital,@Create_dt,@Reg_num,@Gender,@Age,@Visit_time,@Zipcode,@Address,@korean,@tel_num1,@tel_num2,@tel_num3,@tel_num4,@tel_num1n,@tel_num2n,@tel_num3n,@tel_num4n,@reg_num_yn)");
            SqlCeCommand cmd = new SqlCeCommand(q, con);
            cmd.Parameters.AddWithValue("@Fullname", fullname);
            cmd.Parameters.AddWithValue("@Code", code);
            cmd.Parameters.AddWithValue("@Hospital", hospital);
            cmd.Parameters.AddWithValue("@Create_dt", create_dt);
            cmd.Parameters.AddWithValue("@Reg_num", reg_num);
            cmd.Parameters.AddWithValue("@Gender", gender);
            cmd.Parameters.AddWithValue("@Age", age);
            cmd.Parameters.AddWithValue("@Visit_time", visit_time);
            cmd.Parameters.AddWithValue("@Zipcode", zipcode);
            cmd.Parameters.AddWithValue("@Address", address);
            cmd.Parameters.AddWithValue("@korean", korean);
            cmd.Parameters.AddWithValue("@tel_num1", tel_num1);
            cmd.Parameters.AddWithValue("@tel_num2", tel_num2);
            cmd.Parameters.AddWithValue("@tel_num3", tel_num3);
            cmd.Parameters.AddWithValue("@tel_num4", tel_num4);
            cmd.Parameters.AddWithValue("@tel_num1n", tel_num1n);
            cmd.Parameters.AddWithValue("@tel_num2n", tel_num2n);
            cmd.Parameters.AddWithValue("@tel_num3n", tel_num3n);
            cmd.Parameters.AddWithValue("@tel_num4n", tel_num4n);
            cmd.Parameters.AddWithValue("@reg_num_yn", reg_num_yn);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            con.Close();
        }
        public void UpdateDataByCode(string fullname, string code, string hospital, string reg_num, string gender, string age, string visit_time, string zipcode, string address, string korean, string tel_num1, string tel_num2, string tel_num3, string tel_num4, string tel_num1n, string tel_num2n, string tel_num3n, string tel_num4n, string reg_num_yn)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"UPDATE patientInfo
                                         SET Fullname=@Fullname, Code=@Code, Hospital=@Hospital, Reg_num=@Reg_num, Gender=@Gender, Age=@Age, 
                                             Visit_time=@Visit_time, Zipcode=@Zipcode, Address=@Address, korean=@korean,tel_num1=@tel_num1,tel_num2=@tel_num2,
                                             tel_num3=@tel_num3,tel_num4=@tel_num4,tel_num1n=@tel_num1n,tel_num2n=@tel_num2n,tel_num3n=@tel_num3n,tel_num4n=@tel_num4n,
                                             reg_num_yn=@reg_num_yn
                                       WHERE Code = @Code");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            cmd.Parameters.AddWithValue("@Fullname", fullname);
            // The same @Code parameter fills both SET Code= and WHERE Code=, which is why Code
            // stays as it was.
            cmd.Parameters.AddWithValue("@Code", code);
            cmd.Parameters.AddWithValue("@Hospital", hospital);
            cmd.Parameters.AddWithValue("@Reg_num", reg_num);
            cmd.Parameters.AddWithValue("@Gender", gender);
            cmd.Parameters.AddWithValue("@Age", age);
            cmd.Parameters.AddWithValue("@Visit_time", visit_time);
            cmd.Parameters.AddWithValue("@Zipcode", zipcode);
            cmd.Parameters.AddWithValue("@Address", address);
            cmd.Parameters.AddWithValue("@korean", korean);
            cmd.Parameters.AddWithValue("@tel_num1", tel_num1);
            cmd.Parameters.AddWithValue("@tel_num2", tel_num2);
            cmd.Parameters.AddWithValue("@tel_num3", tel_num3);
            cmd.Parameters.AddWithValue("@tel_num4", tel_num4);
            cmd.Parameters.AddWithValue("@tel_num1n", tel_num1n);
            cmd.Parameters.AddWithValue("@tel_num2n", tel_num2n);
            cmd.Parameters.AddWithValue("@tel_num3n", tel_num3n);
            cmd.Parameters.AddWithValue("@tel_num4n", tel_num4n);
            cmd.Parameters.AddWithValue("@reg_num_yn", reg_num_yn);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            con.Close();
        }
        /// <summary>
        /// Deletes every patientInfo row with no filter. The login table is untouched, and the
        /// count and search methods return zero or empty results afterwards.
        /// </summary>
        public void DeleteAlldata()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"DELETE FROM patientInfo");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            con.Close();
        }
        /// <summary>
        /// Returns every row with the twenty full-detail columns, newest Visit_time first, whether
        /// or not it has been stamped.
        /// </summary>
        public DataTable selectAlldata()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                            FROM  patientInfo
                                        ORDER BY  Visit_time DESC");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Returns only rows with a null backupdate, using the same twenty columns as
        /// selectAlldata. There is no ORDER BY, so unlike selectAlldata the row order is not
        /// specified.
        /// </summary>
        public DataTable selectAllLatestdata()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"SELECT  Code AS 등록번호, Fullname AS 성명, korean AS 국적,reg_num_yn AS 주민등록번호유무, Reg_num AS 생년월일, Age AS 나이, Gender AS 성별, Hospital AS 병록번호,  
                                              Create_dt AS 등록일, Visit_time AS 초진일, Zipcode AS 우편번호, Address AS 주소,
                                              tel_num1 AS 전화번호1, tel_num1n AS 전화번호1n, tel_num2 AS 전화번호2, tel_num2n AS 전화번호2n, tel_num3 AS 전화번호3, tel_num3n AS 전화번호3n, tel_num4 AS 전화번호4, tel_num4n AS 전화번호4n
                                        FROM  patientInfo
                                       WHERE  backupdate is null
                                       ");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            SqlCeDataAdapter sda = new SqlCeDataAdapter(cmd);
            sda.SelectCommand = cmd;
            DataTable dt = new DataTable();
            sda.Fill(dt);
            sda.Dispose();
            con.Close();
            return dt;
        }
        /// <summary>
        /// Stamps the rows whose code equals the argument with the current local time. Those rows
        /// then drop out of every Latest query, and selectMaxBackupDate reports at least this time.
        /// </summary>
        public void updateBackupdateForOne(string code)
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"UPDATE patientInfo SET backupdate = @backupdate WHERE code = @code");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            // DateTime.Now is read once, when the parameter is added, so every row matched by this
            // statement gets the same stamp.
            cmd.Parameters.AddWithValue("@backupdate", DateTime.Now);
            cmd.Parameters.AddWithValue("@code", code);
            cmd.ExecuteNonQuery();
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            con.Close();
        }
        /// <summary>
        /// Stamps every row, including rows already stamped, replacing their earlier dates.
        /// Afterwards the Latest queries return nothing until a row with a null backupdate exists
        /// again.
        /// </summary>
        public void updateBackupdateForAll()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"UPDATE patientInfo SET backupdate = @backupdate");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            // One DateTime.Now value is shared by all rows, so selectMaxBackupDate afterwards
            // returns exactly this moment.
            cmd.Parameters.AddWithValue("@backupdate", DateTime.Now);
            cmd.ExecuteNonQuery();
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            con.Close();
        }
        /// <summary>
        /// Stamps only rows whose backupdate is still null and keeps the earlier dates on rows
        /// already stamped. It uses the same filter as selectAllLatestdata, so it stamps the rows
        /// that query would return at that moment.
        /// </summary>
        public void updateBackupdateForLatest()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            string query = string.Format(@"UPDATE patientInfo SET backupdate = @backupdate WHERE backupdate is null");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            // A single timestamp is shared by all rows stamped in this call.
            cmd.Parameters.AddWithValue("@backupdate", DateTime.Now);
            cmd.ExecuteNonQuery();
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            con.Close();
        }
        public DateTime? selectMaxBackupDate()
        {
            con = new SqlCeConnection(connectionString);
            con.Open();

            // MAX over backupdate gives the time of the most recent marking, whichever update
            // method did it, and null while no row has been marked.
            string query = string.Format(@"SELECT MAX(backupdate)
                                        FROM  patientInfo");
            SqlCeCommand cmd = new SqlCeCommand(query, con);
            // With no stamped rows, MAX returns DBNull.Value. The as DateTime? conversion turns
            // that into null instead of throwing, as a direct (DateTime) cast would. A real value
            // comes back in the local time that DateTime.Now gave the update methods.
            DateTime? lastDate = cmd.ExecuteScalar() as DateTime?;
            cmd.Dispose();
            con.Close();
            return lastDate;
        }
    }
}
