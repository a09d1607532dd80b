// Stand-in for the application server behind IKNmPiessWCF, which can't be had here. It holds a
// small fixed set of providers and answers each call from what the call received, so that
// KNmPiess, the example and the tests have a real net.tcp session to talk to.
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using KNmPiessBD.ServiceReference;

namespace KNmPiessWCF
{
    // Mono sends the reason of a thrown FaultException only when details are included.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorAplicacion : IKNmPiessWCF
    {
        private static readonly string[] Proveedores = { "dspEmpleados", "dspEmpresas", "dspNomina" };

        // User of this session, set by ProgramLogin.
        private string usuario;

        /// <summary>
        /// Abre el servidor, o el tipo derivado que se indique, en net.tcp://127.0.0.1:puerto/IKNmPiessWCF
        /// </summary>
        public static ServiceHost Abrir(int puerto, Type servicio = null)
        {
            ServiceHost host = new ServiceHost(servicio ?? typeof(ServidorAplicacion));
            host.AddServiceEndpoint(typeof(IKNmPiessWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://127.0.0.1:" + puerto + "/IKNmPiessWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            ServiceHost host = Abrir(int.Parse(args[0]));
            Console.WriteLine("Servidor de aplicaciones en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        private void ValidarSesion()
        {
            if (usuario == null)
            {
                throw new FaultException("La sesión no ha ingresado: llame primero ProgramLogin");
            }
        }

        private void ValidarProveedor(string ProviderName)
        {
            ValidarSesion();
            if (!Proveedores.Contains(ProviderName))
            {
                throw new FaultException("No existe el proveedor " + ProviderName);
            }
        }

        private static string Texto(object valor)
        {
            if (valor is byte[])
            {
                return BitConverter.ToString((byte[])valor);
            }
            if (valor is object[])
            {
                return string.Join(",", ((object[])valor).Select(Texto));
            }
            return Convert.ToString(valor);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            if (pDataIN == null || pDataIN.Length != 3 || string.IsNullOrEmpty(Texto(pDataIN[1])))
            {
                pStError = "Ingreso rechazado: se esperaba CodPrograma, Pass y CodUsuario con clave";
                return 1;
            }
            usuario = Texto(pDataIN[2]);
            pStError = "";
            return 0;
        }

        public object AS_GetProviderNames()
        {
            ValidarSesion();
            return string.Join(",", Proveedores);
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            ValidarProveedor(ProviderName);
            RecsOut = Params.Length;
            return ProviderName + ": " + CommandText.Trim() + " [" + Texto(Params) + "]";
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            ValidarProveedor(ProviderName);
            ErrorCount = 0;
            OwnerData = "Delta aplicado en " + ProviderName + ": " + Texto(Delta);
            return null;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            ValidarProveedor(ProviderName);
            return ProviderName + " atendió " + Data.Length + " valores [" + Texto(Data) + "]";
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            ValidarProveedor(ProviderName);
            return "Parámetros de " + ProviderName + " para " + Texto(OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            ValidarProveedor(ProviderName);
            return ProviderName + ": fila " + Texto(Row) + " tipo " + RequestType + " para " + Texto(OwnerData);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            ValidarProveedor(ProviderName);
            Params = CommandText + " [" + Texto(Params) + "]";
            OwnerData = "Ejecutado por " + usuario;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            ValidarSesion();
            pDataOUT = pDataIN;
            return 0;
        }

        public int GenericMethod(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            ValidarSesion();
            pDataOut = pDataIn;
            pStError = "";
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            ValidarSesion();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ValidarSesion();
            if (string.IsNullOrEmpty(pStCodProg))
            {
                throw new FaultException("No se recibió el código del programa");
            }
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ValidarSesion();
            pDataOUT = pArrPrograma.Select(p => (object)(pStParams + "\\" + p)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ValidarSesion();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            ValidarSesion();
            if (pDataIN == null || pDataIN.Length == 0)
            {
                throw new FaultException("No se recibió la empresa");
            }
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            ValidarSesion();
            string sql = pDataIN == null || pDataIN.Length == 0 ? "" : Texto(pDataIN[0]);
            if (sql == "")
            {
                pDataOUT = new object[0];
                pStError = "No se recibió la sentencia SQL";
                return 1;
            }
            pDataOUT = new object[] { new XElement("Resultado", new XElement("SQL", sql)).ToString() };
            pStError = "";
            return 0;
        }
    }
}
