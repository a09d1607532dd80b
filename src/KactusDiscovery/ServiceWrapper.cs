using System.ServiceModel;

namespace KNmPiessBD.KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF hacia el servidor de aplicaciones indicado por los valores de configuración (config.fp).
    /// </summary>
    /// <typeparam name="T">Contrato del servicio</typeparam>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// Canal abierto hacia el servicio
        /// </summary>
        public T Channel { get; private set; }

        /// <summary>
        /// Construye el canal net.tcp://valueA:valueB/T
        /// </summary>
        /// <param name="valueA">Servidor de aplicaciones (nombre o dirección)</param>
        /// <param name="valueB">Puerto TCP del servidor de aplicaciones</param>
        public ServiceWrapper(string valueA, string valueB)
        {
            // The contract requires a session, which net.tcp gives.
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
