// Stand-in for Infragistics.Win.UltraWinGrid.CellEventArgs (Infragistics UltraWinGrid, not served
// here). IUcSobrante.CellChangeComun names the type; nothing reads one.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class CellEventArgs : EventArgs
    {
    }
}
