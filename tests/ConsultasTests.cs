using System;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;
using Stubs;
using Xunit;

namespace UserControls.Tests
{
    public class ConsultasTests : IDisposable
    {
        private readonly SqlServerStandIn m_server = new SqlServerStandIn();
        private readonly Consultas.Consultas m_consultas;

        public ConsultasTests()
        {
            m_server.EjecutaString("create table dbo.SOL_SEGURO_ENTIDAD (codigo int, num_Id varchar(13), razonSocial varchar(100), " +
                "apellidoPaterno varchar(50), apellidoMaterno varchar(50), nombres varchar(50), status char(1))");
            Insert(0, "0000", "Sin codigo", null, null, null, "A");
            Insert(1, "0991", "ACME S.A.", null, null, null, "A");
            Insert(2, "0102", "", "Perez", "Gomez", "Ana", "A");
            Insert(3, "0103", null, "Lopez", "Diaz", "Luis", "A");
            // The apostrophe checks that quotes in the data and in the filter survive the
            // generated SQL.
            Insert(4, "0104", "O'Brien Ltda", null, null, null, "A");
            Insert(5, "0105", "Inactiva SA", null, null, null, "I");
            m_consultas = new Consultas.Consultas(m_server.EjecutaString);
        }

        private void Insert(int codigo, string numId, string razonSocial, string paterno, string materno, string nombres, string status)
        {
            using (SqliteCommand command = m_server.Connection.CreateCommand())
            {
                command.CommandText = "insert into dbo.SOL_SEGURO_ENTIDAD values ($codigo, $numId, $razon, $paterno, $materno, $nombres, $status)";
                command.Parameters.AddWithValue("$codigo", codigo);
                command.Parameters.AddWithValue("$numId", numId);
                // Nulls are bound as DBNull.Value so the columns hold SQL NULL.
                command.Parameters.AddWithValue("$razon", (object)razonSocial ?? DBNull.Value);
                command.Parameters.AddWithValue("$paterno", (object)paterno ?? DBNull.Value);
                command.Parameters.AddWithValue("$materno", (object)materno ?? DBNull.Value);
                command.Parameters.AddWithValue("$nombres", (object)nombres ?? DBNull.Value);
                command.Parameters.AddWithValue("$status", status);
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void FilteredPageListsTheMatchingActiveEntities()
        {
            DataTable page = m_consultas.ConsultaEntidades(1, 10, "e");

            Assert.Equal(new[] { "RowNumber", "ID", "RUC/IDENT", "ENTIDAD" }, page.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { 1L, 2L, 3L, 4L }, page.Rows.Cast<DataRow>().Select(r => r["ID"]));
            // Companies show their name. Rows 2 and 3, which have an empty or a null company name,
            // show both surnames and the given name joined by spaces.
            Assert.Equal(new object[] { "ACME S.A.", "Perez Gomez Ana", "Lopez Diaz Luis", "O'Brien Ltda" }, page.Rows.Cast<DataRow>().Select(r => r["ENTIDAD"]));
            Assert.Equal("0102", page.Rows[1]["RUC/IDENT"]);
            Assert.Equal(4, m_consultas.TotalEntidades("e"));
        }

        [Fact]
        public void TotalCountsActiveEntitiesAboveCodeZero()
        {
            Assert.Equal(4, m_consultas.TotalEntidades());
        }

        /// <summary>
        /// The expected counts show that lower-case acme still matches and that a filter without
        /// spaces matches the joined person name. The inactive row and code 0 never count.
        /// </summary>
        [Theory]
        [InlineData("099", 1)]
        [InlineData("acme", 1)]
        [InlineData("PerezGomezAn", 1)]
        [InlineData("O'Brien", 1)]
        [InlineData("Inactiva", 0)]
        [InlineData("Sin codigo", 0)]
        public void TotalMatchesTheFilter(string filtro, int total)
        {
            Assert.Equal(total, m_consultas.TotalEntidades(filtro));
        }

        [Fact]
        public void PagesSkipTheirOwnNumberOfRows()
        {
            // Page 1 of size 2 is expected to start at the second active entity, code 2, with a
            // matching RowNumber. It is expected to show that person as "Perez Gomez", without the
            // given name that the filtered query includes.
            DataTable unfiltered = m_consultas.ConsultaEntidades(1, 2);
            Assert.Equal(new object[] { 2L, 3L }, unfiltered.Rows.Cast<DataRow>().Select(r => r["ID"]));
            Assert.Equal(new object[] { 2L, 3L }, unfiltered.Rows.Cast<DataRow>().Select(r => r["RowNumber"]));
            Assert.Equal("Perez Gomez", unfiltered.Rows[0]["ENTIDAD"]);

            // An empty filter is expected to page the same way as no filter.
            DataTable filtered = m_consultas.ConsultaEntidades(2, 2, "");
            Assert.Equal(new object[] { 2L, 3L }, filtered.Rows.Cast<DataRow>().Select(r => r["ID"]));
        }
    }
}
