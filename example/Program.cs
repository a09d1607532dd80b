using System;
using KNmPiessBD;

namespace Example
{
    /// <summary>
    /// Hace la parte de un cliente COM: Example servidor puerto CodPrograma Pass CodUsuario
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // What CreateObject("KNmPiessBD.KNmPiess") gives a COM client; it then calls through
            // the class's two interfaces.
            KNmPiess objeto = new KNmPiess();
            IKNmPiess kn = objeto;
            Midas.IAppServer appServer = objeto;

            kn.Set_Appserver(args[0], args[1]);
            object dataOut;
            string txtError;
            if (kn.ProgramLogin(new object[] { args[2], args[3], args[4] }, out dataOut, out txtError) == 1)
            {
                Console.WriteLine(txtError);
                return 1;
            }
            Console.WriteLine("Fecha del servidor: " + kn.BuscarFechaServidor());
            string proveedores = (string)appServer.AS_GetProviderNames();
            Console.WriteLine("Proveedores: " + proveedores);

            int recsOut;
            object parametros = args[4];
            object ownerData = "";
            object registros = appServer.AS_GetRecords(proveedores.Split(',')[0], -1, out recsOut, 0,
                "SELECT * FROM EMPLEADOS WHERE COD_USUA = :COD_USUA", ref parametros, ref ownerData);
            Console.WriteLine("Registros (" + recsOut + "): " + registros);
            objeto.Dispose();
            return 0;
        }
    }
}
