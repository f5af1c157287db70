/*
 * Exposes a COM-visible object that forwards the calls of its two interfaces to a WCF service
 * channel and turns service errors into COMException for the COM caller. Set_Appserver must run
 * first: it stores the server and port and builds the channel that the other methods reach through
 * the com field. ProgramLogin records its input so that InicializaServer can rebuild the channel
 * and repeat the login when a call fails with a CommunicationException or TimeoutException, after
 * which some methods retry the call once. The remaining methods give up at once and report either
 * the fault text or the inactivity text held in Message. Dispose closes or aborts the channel.
 */
using System;
using System.ServiceModel;
using Midas;
using System.Runtime.InteropServices;
namespace KGeIndicBD
{
    [ComVisible(true)]
    [GuidAttribute("755EA71C-E199-426C-BC45-08022FF480A8")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KGeIndicBD.KGeIndic")]
    public class KGeIndic : KGeIndicBD.IKGeIndic,IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the service, null until Set_Appserver runs; a call made before that fails
        /// inside the method's try with a NullReferenceException, which the general catch reports
        /// as a COMException.
        /// </summary>
        private ServiceReference.IKGeIndicWCF com;
        /// <summary>
        /// Last input passed to ProgramLogin; InicializaServer sends it again so a rebuilt channel
        /// is logged in with the same data.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Receive the output and error text of the login that InicializaServer repeats; only the
        /// error text is read, to build the exception when that login returns 1.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, kept so InicializaServer can build a
        /// new channel to the same endpoint.
        /// </summary>
        string g_Servidor;
        string g_Puerto;
        /// <summary>
        /// Mensaje del error en caso de protocolo vencido 
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Constructor de la clase 
        /// </summary>
        public KGeIndic()
        {

        }

        /// <summary>
        /// Función para inicializar el servicio 
        /// </summary>
        private void InicializaServer()
        {
            // Replaces the channel with a new one to the stored endpoint before the login is
            // repeated on it.
            Set_Appserver(g_Servidor, g_Puerto);
            // Only a result of 1 counts as a failed login; ProgramLogin returns 0 when the login
            // itself meets a communication error or timeout, so that case does not throw here.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                // This exception leaves the catch block that called InicializaServer, so the retry
                // that would follow never runs.
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        #region "Implementacion de metodos de la clase KGeIndic.cs"

        #region "Metodos Automaticos"

        /// <summary>
        /// A null result from the service becomes DBNull.Value, so the COM caller receives a null
        /// variant rather than an empty reference.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object vRetorno;
            try
            {
                vRetorno = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (vRetorno == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return vRetorno;
                }
            }
            catch (FaultException err)
            {
                // FaultException derives from CommunicationException, so this catch must stay
                // before the next one; a fault returned by the service is reported with its own
                // text and never retried.
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // On a lost connection the channel is rebuilt and logged in again, then the call
                // runs once more; exceptions from this second attempt are not caught here and
                // reach the caller without being converted.
                InicializaServer();
                vRetorno = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (vRetorno == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return vRetorno;
                }
            }
            catch (System.TimeoutException)
            {
                // A timeout gets the same single retry after reconnecting.
                InicializaServer();
                vRetorno = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (vRetorno == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return vRetorno;
                }
            }
            catch (System.Exception err)
            {
                // Any other error is reported as the exception's type name directly followed by
                // its message, with no separator.
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }

            // The service takes Params as an array: DBNull first becomes an empty string, then any
            // value that is not already an array is wrapped in a one-element array. For example
            // DBNull gives {""}, 5 gives {5}, and an object[] of three values is sent unchanged.
            if (Params is DBNull)
                Params = "";

            object[] vParametros;
            if (Params is object[] && Params is DBNull == false)
                vParametros = (object[])Params;
            else
            {
                vParametros = new object[1];
                vParametros[0] = Params;
            }

            object vRetorno;
            try
            {
                vRetorno = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParametros, ref OwnerData);
                // On success the caller's Params is set to an empty string; whatever the service
                // writes back into vParametros is not copied to it.
                Params = "";
                return vRetorno;
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                // Single retry after reconnecting, as in AS_ApplyUpdates; Params is emptied on
                // this path too.
                vRetorno = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParametros, ref OwnerData);
                Params = "";
                return vRetorno;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                vRetorno = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParametros, ref OwnerData);
                Params = "";
                return vRetorno;
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Datos;
            // A DBNull Data is sent as a one-element array holding an empty string; any other
            // value is cast to object[] before the try, so a value that is not an array throws
            // InvalidCastException without being converted to a COMException.
            if (Data is DBNull == false)
                Datos = (object[])Data;
            else
            {
                Datos = new object[1];
                Datos[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, Datos);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Only a communication error is retried after reconnecting; a timeout is reported
                // with the inactivity text instead.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Datos);
            }
            catch (System.TimeoutException err)
            {
                // The type name is followed directly by the inactivity text in Message, not by the
                // exception's own message.
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Same handling as AS_DataRequest: one retry after a communication error, none
                // after a timeout.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // One retry after a communication error; the same OwnerData reference is passed
                // again to the second call.
                InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Same single retry on a communication error as AS_GetParams; timeouts are not
                // retried.
                InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // No retry on any error: a communication error is reported with its own text, a
                // timeout with the inactivity text.
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }
        #endregion
        /// <summary>
        /// Ajuste para asignar variables 
        /// </summary>
        /// <param name="pStServidor"></param>
        /// <param name="pStPuerto"></param>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            // The endpoint is stored before the channel is built so that InicializaServer can
            // later rebuild it with the same values.
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;
            // Each call builds a new channel from the given server and port strings and replaces
            // com with it.
            com = new KactusDiscovery.ServiceWrapper<KGeIndicBD.ServiceReference.IKGeIndicWCF>(pStServidor, pStPuerto).Channel;
            
        }

        #region "Metodos Generados"
        public int ProgramLogin(object p_data_in,out object p_data_out,out string p_txtError)
        {
            try
            {
                // The input is stored before the cast, so it is kept even when the cast fails, and
                // it is the data InicializaServer replays on reconnect.
                g_data_in = p_data_in;
                object[] vParametros = (object[])p_data_in;
                object[] vArrParametros;
                // The service's result code, output array and error text are passed back to the
                // caller as received.
                int i = this.com.ProgramLogin(vParametros, out vArrParametros, out p_txtError);
                p_data_out = vArrParametros;
                return i;
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                // A communication error does not throw: the caller gets result 0, the boxed
                // integer 0 as output and the exception message as error text.
                p_data_out = 0;
                p_txtError = err.Message;
                return 0;
            }
            catch (System.TimeoutException err)
            {
                // A timeout is answered the same way, with result 0.
                p_data_out = 0;
                p_txtError = err.Message;
                return 0;
            }
            catch (System.Exception err)
            {
                // Other errors, including a p_data_in that is not an object array, become a
                // COMException carrying only the message.
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] vParametros;
            // DBNull is replaced by a one-element array holding an empty string; other input is
            // cast before the try, so a value that is not an object array throws
            // InvalidCastException unconverted.
            if (pDataIN is DBNull)
            {
                vParametros = new object[1];
                vParametros[0] = "";
            }
            else
            {
                vParametros = (object[])pDataIN;
            }
            try
            {
                object[] vArrParametros;
                // Returns the service's result code and hands its output array back through
                // pDataOUT.
                int vRetorno = this.com.Generic(vParametros, out vArrParametros);
                pDataOUT = vArrParametros;
                return vRetorno;
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                // No retry here: a lost connection or timeout is reported as the type name
                // followed by the inactivity text.
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + err.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                // Returns the service's date and time as received.
                return this.com.BuscarFechaServidor();
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                // Communication errors and timeouts are not retried; both report the type name,
                // two spaces and the inactivity text.
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + err.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // Errors are reported as in BuscarFechaServidor.
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + err.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast sits inside the try, so an input that is not an object array is
                // reported as a COMException rather than escaping.
                object[] vParametros = (object[])pArrPrograma;
                object[] vArrParametros;
                this.com.BuscarPathProgramaArreglo(vParametros, pStParams, pStTipUsua, pStCodUsua, out vArrParametros);
                pDataOUT = vArrParametros;
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + err.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // As in BuscarPathProgramaArreglo, a bad cast becomes a COMException; the
                // service's integer result is returned as is.
                object[] vParametros = (object[])pDataIN;
                return this.com.GenerarRMT(vParametros);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + err.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same handling as GenerarRMT, but nothing is returned.
                object[] vParametros = (object[])pDataIN;
                this.com.AsignaEmpresa(vParametros);
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + err.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] vParametros = (object[])pDataIN;
                object[] vArrParametros;
                int vRetorno = this.com.EjecutarSQL(vParametros, out vArrParametros, out pStError);
                pDataOUT = vArrParametros;
                return vRetorno;
            }
            catch (FaultException err)
            {
                throw new System.Runtime.InteropServices.COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The channel is rebuilt and the query runs once more; pDataIN is cast again
                // because the variable from the try block is out of scope here, and an error in
                // this retry is not converted.
                InicializaServer();
                object[] vParametros = (object[])pDataIN;
                object[] vArrParametros;
                int vRetorno = this.com.EjecutarSQL(vParametros, out vArrParametros, out pStError);
                pDataOUT = vArrParametros;
                return vRetorno;
            }
            catch (System.TimeoutException)
            {
                // A timeout gets the same single retry.
                InicializaServer();
                object[] vParametros = (object[])pDataIN;
                object[] vArrParametros;
                int vRetorno = this.com.EjecutarSQL(vParametros, out vArrParametros, out pStError);
                pDataOUT = vArrParametros;
                return vRetorno;
            }
            catch (System.Exception err)
            {
                // Other errors, including a bad cast in the try, become a COMException with type
                // name, two spaces and message.
                throw new System.Runtime.InteropServices.COMException(err.GetType().FullName + "  " + err.Message);
            }
        }
        #endregion

        #endregion
        
        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        public void Dispose()
        {
            // Nothing to release when Set_Appserver was never called.
            if (com == null) return;
            // A faulted channel is aborted because closing one in that state throws; otherwise
            // Close ends it normally. The cast relies on the channel object also implementing
            // IClientChannel.
            if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
            {
                ((System.ServiceModel.IClientChannel)com).Abort();
            }
            else
            {
                ((System.ServiceModel.IClientChannel)com).Close();
            }
        }
    }
}
