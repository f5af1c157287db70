// Stand-in del servidor de aplicaciones Kactus KGeIndicWCF, que aquí no se puede tener:
// implementa IKGeIndicWCF sobre una base SQLite en memoria, lo justo para que KGeIndic trabaje contra él.
// Un "paquete" son las filas como el XML (con esquema) que escribe DataTable.WriteXml.
using System;
using System.Data;
using System.IO;
using System.ServiceModel;
using Mono.Data.Sqlite;
using KGeIndicBD.ServiceReference;

namespace KGeIndicWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servidor : IKGeIndicWCF
    {
        /// <summary>
        /// Base en memoria, una sola mientras vive el proceso
        /// </summary>
        static readonly SqliteConnection bd = Conectar();

        static SqliteConnection Conectar()
        {
            SqliteConnection vConexion = new SqliteConnection("Data Source=:memory:");
            vConexion.Open();
            new SqliteCommand("create table LLAMADAS (OPERACION text, ARGUMENTOS text)", vConexion).ExecuteNonQuery();
            return vConexion;
        }

        /// <summary>
        /// Abre el servicio en net.tcp://localhost:puerto/KGeIndicWCF
        /// </summary>
        public static ServiceHost Abrir(int puerto)
        {
            ServiceHost vHost = new ServiceHost(typeof(Servidor));
            vHost.AddServiceEndpoint(typeof(IKGeIndicWCF), new NetTcpBinding(), "net.tcp://localhost:" + puerto + "/KGeIndicWCF");
            vHost.Open();
            return vHost;
        }

        static void Main(string[] args)
        {
            ServiceHost vHost = Abrir(int.Parse(args[0]));
            Console.WriteLine("KGeIndicWCF escuchando en net.tcp://localhost:" + args[0] + "/KGeIndicWCF (Enter para terminar)");
            Console.ReadLine();
            vHost.Close();
        }

        static DataTable Ejecutar(string sql, params object[] parametros)
        {
            lock (bd)
            {
                SqliteCommand vComando = new SqliteCommand(sql, bd);
                for (int i = 0; i < parametros.Length; i++)
                    vComando.Parameters.AddWithValue("@p" + i, parametros[i]);
                DataTable vTabla = new DataTable("Datos");
                vTabla.Load(vComando.ExecuteReader());
                return vTabla;
            }
        }

        static string Paquete(DataTable tabla)
        {
            StringWriter vXml = new StringWriter();
            tabla.WriteXml(vXml, XmlWriteMode.WriteSchema);
            return vXml.ToString();
        }

        static void Registrar(string operacion, params object[] argumentos)
        {
            Ejecutar("insert into LLAMADAS values (@p0, @p1)", operacion, string.Join(";", argumentos));
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            DataTable vDelta = new DataTable();
            vDelta.ReadXml(new StringReader((string)Delta));
            string[] vNombres = new string[vDelta.Columns.Count];
            for (int i = 0; i < vNombres.Length; i++)
                vNombres[i] = "@p" + i;
            string vInsert = "insert into " + ProviderName + " values (" + string.Join(", ", vNombres) + ")";
            ErrorCount = 0;
            foreach (DataRow vFila in vDelta.Rows)
            {
                try
                {
                    Ejecutar(vInsert, vFila.ItemArray);
                }
                catch (SqliteException)
                {
                    ErrorCount++;
                }
            }
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            DataTable vTabla = Ejecutar(CommandText == "" ? "select * from " + ProviderName : CommandText);
            RecsOut = vTabla.Rows.Count;
            return Paquete(vTabla);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Data[0];
        }

        public object AS_GetProviderNames()
        {
            return Paquete(Ejecutar("select name from sqlite_master where type = 'table'"));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Paquete(Ejecutar("pragma table_info(" + ProviderName + ")"));
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Ejecutar(CommandText);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "";
            if (string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "Usuario y contraseña son obligatorios";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0] };
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", string.Join(",", pArrPrograma), pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", string.Join(",", pDataIN));
            return 0;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", string.Join(",", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "";
            try
            {
                pDataOUT = new object[] { Paquete(Ejecutar((string)pDataIN[0])) };
                return 0;
            }
            catch (SqliteException err)
            {
                pStError = err.Message;
                return 1;
            }
        }
    }
}
