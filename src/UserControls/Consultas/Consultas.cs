/*
 * Builds SQL text for counting and paging active rows of SOL_SEGURO_ENTIDAD (status 'A' and codigo
 * > 0) and runs it through the injected EjecutaString's Invoke. Each method reads the first table
 * of the returned data. The count methods parse its first cell as an int, and the page methods
 * return the table itself. The filtered overloads first pass the filter through EscaparFiltro and
 * then match it as a substring of num_Id, razonSocial or the joined names.
 */
using System;
using System.Data;
using Common;

namespace UserControls.Consultas
{
    public class Consultas
    {
        private readonly EjecutaString _ejecutaString;
        public Consultas(EjecutaString ejecutaString)
        {
            _ejecutaString = ejecutaString;
        }

        /// <summary>
        /// Doubles single quotes so the text stays inside the SQL literal, e.g. O'Brien becomes
        /// O''Brien; null becomes empty, giving like '%%'.
        /// </summary>
        private static string EscaparFiltro(string filtro)
        {
            return (filtro ?? string.Empty).Replace("'", "''");
        }

        public int TotalEntidades()
        {
            var data = _ejecutaString.Invoke("select count(1) from SOL_SEGURO_ENTIDAD where status = 'A' and codigo > 0");

            // count(1) yields one row with one column, so that cell holds the total.
            return int.Parse(data.Tables[0].Rows[0][0].ToString());

        }
        public int TotalEntidades(string filtro)
        {
            filtro = EscaparFiltro(filtro);
            // The names are joined without spaces, so a filter like "PerezGomez" can match but
            // "Perez Gomez" cannot.
            var data = _ejecutaString.Invoke(
                "select count(1) from SOL_SEGURO_ENTIDAD where status = 'A' and codigo > 0 " +
                       $"and (num_Id like '%{filtro}%' or razonSocial like '%{filtro}%' or " +
				       $"apellidoPaterno + apellidoMaterno + nombres like '%{filtro}%')");
            return int.Parse(data.Tables[0].Rows[0][0].ToString());

        }

        public DataTable ConsultaEntidades(int pagina, int tamanio)
        {
            // ENTIDAD falls back to the two surnames when razonSocial is null or empty; the offset
            // skips exactly pagina rows.
            var data = _ejecutaString.Invoke(
                @"SELECT	RowNumber = row_number() over(order by codigo), 
                        ID = codigo, 
                        [RUC/IDENT] = num_Id, 
                        ENTIDAD =   case 
                                        when isnull(razonSocial, '') = '' then apellidoPaterno + ' ' + apellidoMaterno
                                        else razonSocial
                                    end
                from    dbo.SOL_SEGURO_ENTIDAD
                where   status = 'A'
                        and codigo > 0" +
                $@"
               order by codigo offset {pagina} rows fetch next {tamanio} rows only" );

            return data.Tables[0];
        }
        public DataTable ConsultaEntidades(int pagina, int tamanio, string filtro)
        {
            filtro = EscaparFiltro(filtro);
	        // The offset is pagina-1, so pagina 1 with tamanio 20 skips no rows and returns up to
	        // 20.
	        var cmd = @"SELECT	 RowNumber = row_number() over(order by codigo), 
                        ID = codigo, 
                        [RUC/IDENT] = num_Id, 
                        ENTIDAD =   case 
                                        when isnull(razonSocial, '') = '' then apellidoPaterno + ' ' + apellidoMaterno + ' ' + nombres
                                        else razonSocial
                                    end
                from    dbo.SOL_SEGURO_ENTIDAD
                where   status = 'A'
                        and codigo > 0" +
	                  $@"
                      and (num_Id like '%{filtro}%' or razonSocial like '%{filtro}%' or
                      apellidoPaterno + apellidoMaterno + nombres like '%{filtro}%')" +
            $@"
               order by codigo offset {pagina-1} rows fetch next {tamanio} rows only";

	        var data = _ejecutaString.Invoke(cmd);

			return data.Tables[0];
        }
    }
}
