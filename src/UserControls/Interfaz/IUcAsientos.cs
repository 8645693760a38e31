/*
 * Declares user-control contracts that all inherit MensajeControl from IUcBase. IUcAsientos adds
 * client insertion by id and name or from a DataTable. IUcSobrante extends it with value-change
 * and grid-cell handlers, and IUcBancos accepts a cheque amount.
 */
using System;
using System.Data;

namespace UserControls.Interfaz
{
    //base de todo usercontrol
    public interface IUcBase
    {
        void MensajeControl(string mensajeBase);
    }


    //usercontrol que van en el control de asientos
    public interface IUcAsientos : IUcBase
    {
        void clienteAgregar(int entidadId, string cliente);
        void clienteAgregar(DataTable cliSobrantes);
    }

    public interface IUcSobrante : IUcAsientos
    {
        void SobrantesUtilidad_ValueChanged(object sender, EventArgs e);
        void CellChangeComun( object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e );
       
    }



    //// cheques
    public interface IUcBancos : IUcBase
    {
        void MontoCheque( double montoCheque );
    }

}
