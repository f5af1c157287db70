// Cada prueba pasa por KGeIndic como su cliente: Set_Appserver -> ServiceWrapper -> net.tcp -> stand-in KGeIndicWCF,
// abierto en un puerto propio de localhost.
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KGeIndicBD;
using Xunit;

/// <summary>
/// Each test gets a new host and KGeIndic, but the stub's SQLite database is static, so tables and
/// LLAMADAS rows from earlier tests remain; tests use their own table names and Contains checks.
/// </summary>
public class KGeIndicTests : IDisposable
{
    readonly int puerto;
    ServiceHost host;
    readonly KGeIndic kg = new KGeIndic();
    object datos;
    string error;
    object owner = "dueño";

    public KGeIndicTests()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped so the host
        // can take it.
        TcpListener vLibre = new TcpListener(IPAddress.Loopback, 0);
        vLibre.Start();
        puerto = ((IPEndPoint)vLibre.LocalEndpoint).Port;
        vLibre.Stop();
        host = KGeIndicWCF.Servidor.Abrir(puerto);
        kg.Set_Appserver("localhost", puerto.ToString());
        // Every test starts logged in; the reconnection tests expect KGeIndic to repeat the last
        // login after a restart.
        kg.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error);
    }

    public void Dispose()
    {
        // Dispose_CierraElCanal has already disposed kg, so this second call must not throw.
        kg.Dispose();
        host.Abort();
    }

    string Sql(string sql)
    {
        Assert.Equal(0, kg.EjecutarSQL(new object[] { sql }, out datos, out error));
        // The stub returns the rows as one XML string, the only element of datos.
        return (string)((object[])datos)[0];
    }

    string Leer(string tabla, out int filas, object vParams = null)
    {
        vParams = vParams ?? DBNull.Value;
        // CommandText is null, yet the row counts need the stub's whole-table select, which it
        // runs only for an empty string.
        object vPaquete = kg.AS_GetRecords(tabla, -1, out filas, 0, null, ref vParams, ref owner);
        // Whether DBNull or an array goes in, Params is expected back as an empty string.
        Assert.Equal("", vParams);
        return (string)vPaquete;
    }

    [Fact]
    public void ProgramLogin_EntraYRechazaClaveVacia()
    {
        Assert.Equal(0, kg.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
        Assert.Equal(new object[] { "ana" }, datos);
        Assert.Equal(1, kg.ProgramLogin(new object[] { "ana", "" }, out datos, out error));
        Assert.Equal("Usuario y contraseña son obligatorios", error);
    }

    [Fact]
    public void Proveedor_SeLee()
    {
        Sql("create table LEER (ID integer, NOMBRE text); insert into LEER values (1, 'uno'), (2, 'dos')");
        int vFilas;
        string vPaquete = Leer("LEER", out vFilas);
        Assert.Equal(2, vFilas);
        Assert.Contains("<NOMBRE>dos</NOMBRE>", vPaquete);
        Assert.Contains("<name>LEER</name>", (string)kg.AS_GetProviderNames());
        Assert.Contains("<name>NOMBRE</name>", (string)kg.AS_GetParams("LEER", ref owner));
        // The stub echoes Data[0], so this DBNull must reach it as an array whose first item is an
        // empty string.
        Assert.Equal("", kg.AS_DataRequest("LEER", DBNull.Value));
        Assert.Equal("fila", kg.AS_RowRequest("LEER", "fila", 0, ref owner));
        Assert.Equal("dueño", owner);
    }

    [Fact]
    public void Parametros_EnArregloODBNull()
    {
        int vFilas;
        Leer("LLAMADAS", out vFilas, new object[] { "x" });
        Assert.Equal("dato", kg.AS_DataRequest("LLAMADAS", new object[] { "dato" }));
        // The stub's Generic returns the array length, so 1 and {""} show DBNull arriving as a
        // one-item array.
        Assert.Equal(1, kg.Generic(DBNull.Value, out datos));
        Assert.Equal(new object[] { "" }, datos);
    }

    [Fact]
    public void Proveedor_SeEscribe()
    {
        Sql("create table ESCRIBIR (ID integer, NOMBRE text)");
        DataTable vDelta = new DataTable("ESCRIBIR");
        // The stub inserts each delta row by column position, so these columns follow the table's
        // order.
        vDelta.Columns.Add("ID", typeof(long));
        vDelta.Columns.Add("NOMBRE", typeof(string));
        vDelta.Rows.Add(1L, "uno");
        vDelta.Rows.Add(2L, "dos");
        StringWriter vXml = new StringWriter();
        // The stub reads the delta back with DataTable.ReadXml, in the same XML-with-schema form
        // as its packages.
        vDelta.WriteXml(vXml, XmlWriteMode.WriteSchema);
        int vErrores;
        // The stub returns null, expected here as DBNull.Value; zero errors means both inserts
        // succeeded.
        Assert.Equal(DBNull.Value, kg.AS_ApplyUpdates("ESCRIBIR", vXml.ToString(), -1, out vErrores, ref owner));
        Assert.Equal(0, vErrores);
        object vParams = "";
        kg.AS_Execute("ESCRIBIR", "insert into ESCRIBIR values (3, 'tres')", ref vParams, ref owner);
        int vFilas;
        string vPaquete = Leer("ESCRIBIR", out vFilas);
        Assert.Equal(3, vFilas);
        Assert.Contains("<NOMBRE>uno</NOMBRE>", vPaquete);
        Assert.Contains("<NOMBRE>tres</NOMBRE>", vPaquete);
    }

    [Fact]
    public void EjecutarSQL_DevuelveFilasOElError()
    {
        Assert.Contains("<UNO>1</UNO>", Sql("select 1 as UNO"));
        // A SQLite failure does not throw here: EjecutarSQL returns 1 with SQLite's message in
        // error.
        Assert.Equal(1, kg.EjecutarSQL(new object[] { "select * from NO_EXISTE" }, out datos, out error));
        Assert.Contains("no such table: NO_EXISTE", error);
    }

    [Fact]
    public void BuscarFechaServidor_DaLaFecha()
    {
        Assert.InRange(kg.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void LlamadasKactus_LleganAlServidor()
    {
        kg.AsignaEmpresa(new object[] { "EMP01" });
        kg.ActualizarSalidas("PRG01");
        Assert.Equal(0, kg.GenerarRMT(new object[] { "RMT01" }));
        kg.BuscarPathProgramaArreglo(new object[] { "P01" }, "par", "tipo", "usu", out datos);
        Assert.Equal(new object[] { "P01" }, datos);
        Assert.Equal(2, kg.Generic(new object[] { "a", "b" }, out datos));
        Assert.Equal(new object[] { "a", "b" }, datos);
        // The stub logs each of these calls into LLAMADAS, its arguments joined with ';'.
        string vLlamadas = Sql("select OPERACION || ':' || ARGUMENTOS as L from LLAMADAS");
        Assert.Contains("<L>AsignaEmpresa:EMP01</L>", vLlamadas);
        Assert.Contains("<L>ActualizarSalidas:PRG01</L>", vLlamadas);
        Assert.Contains("<L>GenerarRMT:RMT01</L>", vLlamadas);
        // pArrPrograma is first joined with ',', so the single item P01 becomes the first of four
        // parts.
        Assert.Contains("<L>BuscarPathProgramaArreglo:P01;par;tipo;usu</L>", vLlamadas);
    }

    void Reiniciar()
    {
        // Abort drops the session without a clean close, then a new host takes the same port.
        host.Abort();
        host = KGeIndicWCF.Servidor.Abrir(puerto);
    }

    [Fact]
    public void ConexionPerdida_SeReconectaYEntraDeNuevo()
    {
        // Calls after each restart must succeed with no new Set_Appserver or ProgramLogin.
        Reiniciar();
        Assert.Contains("<UNO>1</UNO>", Sql("select 1 as UNO"));
        Reiniciar();
        int vFilas;
        Leer("LLAMADAS", out vFilas);
    }

    [Fact]
    public void ConexionPerdida_ConIngresoRechazadoDaError()
    {
        // This failed login is the last one, so reconnecting repeats it and its message comes back
        // as a COMException.
        kg.ProgramLogin(new object[] { "ana", "" }, out datos, out error);
        Reiniciar();
        Assert.Equal("Usuario y contraseña son obligatorios", Assert.Throws<COMException>(() => kg.EjecutarSQL(new object[] { "select 1" }, out datos, out error)).Message);
    }

    [Fact]
    public void FalloDelServidor_LlegaComoCOMException()
    {
        object vParams = "";
        // The SqliteException reaches the client as a fault carrying its detail, since
        // IncludeExceptionDetailInFaults is set, and is expected to surface as a COMException.
        COMException vError = Assert.Throws<COMException>(() => kg.AS_Execute("", "insert into NO_EXISTE values (1)", ref vParams, ref owner));
        Assert.Contains("no such table: NO_EXISTE", vError.Message);
    }

    [Fact]
    public void Dispose_CierraElCanal()
    {
        kg.Dispose();
        // After Dispose no reconnection is expected: the call fails with a COMException.
        Assert.Throws<COMException>(() => kg.BuscarFechaServidor());
    }
}
