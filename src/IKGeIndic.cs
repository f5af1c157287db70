/*
 * Declares the COM-visible contract KGeIndic implements; Set_Appserver must be called first, as it
 * builds the service channel the other methods use.
 */
using System.Runtime.InteropServices;

namespace KGeIndicBD
{
    [ComVisible(true)]
    [GuidAttribute("E638AE96-861E-489C-AA8A-03584F8F1ADC")]
    public interface IKGeIndic
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        /// <summary>
        /// A result of 1 counts as a failed login when a reconnect repeats it.
        /// </summary>
        int ProgramLogin(object p_data_in,out object p_data_out,out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
