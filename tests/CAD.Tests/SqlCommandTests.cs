/*
 * Tests the query class directly for sort-argument handling, paging and the counts that go with
 * each search. The constructor seeds four patients: three names contain the search word, codes
 * start with A or B, hospitals H1x or H2x, and birth dates differ. Registration order runs 환자다,
 * 환자가, 환자나, then 손님.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using static CAD.Tests.Helpers;

namespace CAD.Tests
{
    public class SqlCommandTests
    {
        private readonly util.SqlCommand sql = new util.SqlCommand();

        public SqlCommandTests()
        {
            sql.DeleteAlldata();
            AddPatient("환자가", "A01", "H10", "800101", "2026-01-02");
            AddPatient("환자나", "A02", "H11", "810101", "2026-01-03");
            AddPatient("환자다", "B03", "H20", "820101", "2026-01-01");
            AddPatient("손님", "B04", "H21", "811111", "2026-01-04");
        }

        /// <summary>
        /// Returns the names in the order the query gave them.
        /// </summary>
        private static string[] Names(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => (string)r["성명"]).ToArray();
        }

        [Fact]
        public void SortColumnAndDirectionOutsideTheWhitelistFallBack()
        {
            // An unknown sort column falls back to registration date. " asc " is still taken as
            // ascending, giving 환자다, 환자가, 환자나.
            Assert.Equal(new[] { "환자다", "환자가", "환자나" }, Names(sql.getDataByFullname(1, 10, "환자", "Fullname; DELETE FROM patientInfo", " asc ")));
            // An unknown direction falls back to descending, so registration date runs backwards.
            Assert.Equal(new[] { "환자나", "환자가", "환자다" }, Names(sql.getDataByFullname(1, 10, "환자", "", "DESC; --")));
            Assert.Equal(new[] { "환자다", "환자나", "환자가" }, Names(sql.getDataByFullname(1, 10, "환자", "Fullname", "DESC")));
            // All four rows remain, so the injected text in the sort arguments deleted nothing.
            Assert.Equal(4, sql.getCountAllPatient());
        }

        [Fact]
        public void PageNumberSkipsTheEarlierPages()
        {
            // Sorted by code, A01, A02, B03, B04 split into pages of two, and page 2 skips the
            // first two.
            DataTable page = sql.getDataByCode(2, 2, "", "등록번호", "ASC");
            Assert.Equal(new[] { "B03", "B04" }, page.Rows.Cast<DataRow>().Select(r => (string)r["등록번호"]));
        }

        [Fact]
        public void CountsAgreeWithThePagesOfEachSearch()
        {
            Func<int, DataTable>[] pages =
            {
                p => sql.getDataByFullname(p, 1, "환자", "", ""),
                p => sql.getDataByCode(p, 1, "A", "", ""),
                p => sql.getDataByHospital(p, 1, "H2", "", ""),
                p => sql.getDataByRegnum(p, 1, "81", "", "")
            };
            // "H2" matches H20 and H21 only, and "81" matches the birth dates 810101 and 811111.
            int[] counts = { sql.getCountPagingByFullname("환자"), sql.getCountPagingByCode("A"), sql.getCountPagingByHospital("H2"), sql.getCountPagingByRegnum("81") };

            Assert.Equal(new[] { 3, 2, 2, 2 }, counts);
            for (int i = 0; i < pages.Length; i++)
            {
                // With one row per page, pages 1 to count + 1 must total the count, so the page
                // past the end comes back empty.
                Assert.Equal(counts[i], Enumerable.Range(1, counts[i] + 1).Sum(p => pages[i](p).Rows.Count));
            }
        }
    }
}
