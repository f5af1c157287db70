// Ejemplo: la parte del cliente Delphi que carga KGeIndicBD.KGeIndic.
// Uso: Ejemplo.exe HOST PUERTO USUARIO CLAVE SQL
using System;

class Ejemplo
{
    static int Main(string[] args)
    {
        KGeIndicBD.KGeIndic vServidor = new KGeIndicBD.KGeIndic();
        vServidor.Set_Appserver(args[0], args[1]);
        object vDatos;
        string vError;
        // ProgramLogin and EjecutarSQL report failure by returning 1 with the message in vError;
        // args needs at least five items or the indexing throws.
        if (vServidor.ProgramLogin(new object[] { args[2], args[3] }, out vDatos, out vError) == 1)
        {
            Console.WriteLine(vError);
            return 1;
        }
        Console.WriteLine("Fecha del servidor: " + vServidor.BuscarFechaServidor());
        if (vServidor.EjecutarSQL(new object[] { args[4] }, out vDatos, out vError) == 1)
            Console.WriteLine(vError);
        else
            Console.WriteLine(((object[])vDatos)[0]);
        Console.WriteLine(vServidor.AS_GetProviderNames());
        vServidor.Dispose();
        return 0;
    }
}
