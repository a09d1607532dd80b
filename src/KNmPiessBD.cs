using System;
using System.Runtime.InteropServices;

using System.ServiceModel; //Para utilizar los servicios WCF (Windows Communication Foundation).

using KNmPiessBD.ServiceReference;

namespace KNmPiessBD
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("0CD2F67B-99F6-42A1-9AA8-F4058B3B8A05")]
    [ProgId("KNmPiessBD.KNmPiess")]
    public partial class KNmPiess : IKNmPiess, Midas.IAppServer, IDisposable
    {
        //Servidor de Datos
        private IKNmPiessWCF com;
        /// <summary>
        /// Appended to the exception type name when a call fails on communication or timeout. No
        /// separator is added here, so callers that do not add "  " get the type name and this text
        /// run together.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        #region Metodos Especiales
        /// <summary>
        /// Login input, output and error text from the last ProgramLogin call. InicializaServer
        /// replays this same input when it reconnects.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;

        /// <summary>
        /// Endpoint settings from the last Set_Appserver call, kept so InicializaServer can build a
        /// new channel without the caller's help.
        /// </summary>
        private string g_valueA;
        private string g_valueB;
        /// <summary>
        /// Metodo utilizado para volver a inicializar la clase.
        /// </summary>
        private void InicializaServer()
        {
            // A new channel is built before login, because the contract requires a session and the
            // replayed login must go out on the new channel.
            this.Set_Appserver(this.g_valueA, this.g_valueB);
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                // Only a result of 1 stops the reconnect. ProgramLogin returns 1 too when it meets a
                // communication failure or timeout, so an unreachable server stops it as well.
                throw new COMException(this.g_Txterror);
            }
        }
        /// <summary>
        /// Metodo utilizado para asignar los valores de las variables de configuración (config.fp) en la clase KNmPiessBD
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;

            // Replaces the current channel, aborting the old one so its session is released. Every
            // proxy method uses whatever channel is here when it runs.
            if (com != null) ((IClientChannel)com).Abort();
            com = new KactusDiscovery.ServiceWrapper<IKNmPiessWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Metodo por el cual se cierra la conexión de la clase KNmPiessBD
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // A faulted WCF channel throws from Close, so it has to be aborted instead.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
    }
}
