using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmPiessBD;
using KNmPiessWCF;
using Xunit;

namespace KNmPiessBD.Tests
{
    /// <summary>
    /// Abre el servidor de aplicaciones de stubs/ en un puerto libre de loopback.
    /// </summary>
    public class ServidorFixture : IDisposable
    {
        public readonly int Puerto = PuertoLibre();
        public ServiceHost Host;

        public ServidorFixture()
        {
            Host = ServidorAplicacion.Abrir(Puerto);
        }

        public static int PuertoLibre()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return puerto;
        }

        /// <summary>
        /// Conecta un KNmPiess como lo hace un cliente COM y, si se pide, ingresa con un usuario válido.
        /// </summary>
        public KNmPiess Conectar(bool ingresar = true)
        {
            KNmPiess kn = new KNmPiess();
            kn.Set_Appserver("127.0.0.1", Puerto.ToString());
            if (ingresar)
            {
                object dataOut;
                string txtError;
                Assert.Equal(0, kn.ProgramLogin(new object[] { "SWUSUARIO", "clave", "00000" }, out dataOut, out txtError));
            }
            return kn;
        }

        public void Dispose()
        {
            Host.Abort();
        }
    }
}
