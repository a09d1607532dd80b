using System;

using System.ServiceModel;
using KNmPiessBD.ServiceReference;
using System.Runtime.InteropServices;

namespace KNmPiessBD
{
    public partial class KNmPiess : IKNmPiess, Midas.IAppServer
    {
        /// <summary>
        /// Entrega la lista de los proveedores registrados por el servidor.
        /// </summary>
        /// <returns></returns>
        public object AS_GetProviderNames()
        {
            try
            {
                // FaultException is a CommunicationException, so it must be caught before that
                // type. A fault reported by the service is then passed on as an error instead of
                // setting off a reconnect.
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and logs in again, then retries once. If the retry throws, the
                // exception is thrown from inside a catch clause, so the catch clauses below do
                // not handle it and it reaches COM unwrapped.
                this.InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                // TimeoutException does not derive from CommunicationException, so it needs its
                // own clause. Here it is not retried.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Aplica las modificaciones en los datos al proveedor.
        ///Parámetros de Entrada:
        ///ProviderName, es el nombre del proveedor que contiene los datos a modificar
        ///Delta, es un Olevariant que contiene los datos a ser Actualizados.
        ///MaxErrors, es la cantidad máxima de errores que se pueden presentar en las actualizaciones.
        ///Owner, contiene datos del propietario que sean entregados por el proveedor.
        ///
        ///Parámetros de Salida:
        ///ErrorCount; contiene el número de errores encontrados en la actualización de los datos
        ///El delta retorna un nuevo delta, que contiene los registros que causaron error
        ///El OWNER devuelve al servidor los datos adicionales que intercambia el servidor con 
        ///la aplicación cliente.Estos datos son dependientes del protocolo utilizado.
        /// </summary>
        /// <param name="ProviderName"></param>
        /// <param name="Delta"></param>
        /// <param name="MaxErrors"></param>
        /// <param name="ErrorCount"></param>
        /// <param name="OwnerData"></param>
        /// <returns></returns>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // This method retries after a dropped connection, and the same holds for AS_GetRecords
            // and EjecutarSQL. After a timeout it reconnects but does not send the delta again,
            // because the server may already have applied it.
            try
            {
                Object iResult = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is turned into DBNull so COM receives a Null variant instead of
                // Empty.
                return (iResult == null ? DBNull.Value : iResult);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                // The whole call is sent again with the same Delta and OwnerData. If the first
                // attempt reached the server before the connection failed, it can be applied
                // twice.
                Object iResult = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (iResult == null ? DBNull.Value : iResult);
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Entrega un registro del proveedor en base al criterio dado por los parámetros Params y CommandText
        ///Parámetros de Entrada:
        ///ProviderName:Nombre del proveedor al cual se le están pidiendo los parámetros de DataSet
        ///Count; Cantidad de Registros asociados al criterio de búsqueda
        ///RecsOut; Cantidad de registros obtenidos
        ///CommandText; Criterio de búsqueda SQL
        ///Params; Parámetros sobre los cuales se aplica el criterio
        ///Owner; Datos adicionales que intercambia el programa con el servidor
        ///
        ///Parámetro de Salida:
        /// </summary>
        /// <param name="ProviderName">Nombre del proveedor al cual se le están pidiendo los parámetros de DataSet</param>
        /// <param name="Count">Cantidad de registros asociados al criterio de búsqueda, retorna -1, cuando no existe un filtro por registros</param>
        /// <param name="RecsOut">  Cantidad de Registros obtenidos</param>
        /// <param name="Options"> Opciones adicionales que afectan la obtención de registros para ser retornados al cliente.</param>
        /// <param name="CommandText">Criterio de búsqueda SQL</param>
        /// <param name="Params"> Parámetros sobre los cuales se aplica el criterio</param>
        /// <param name="OwnerData">Datos adicionales que intercambia el servidor con la aplicación cliente
        /// Estos datos son dependientes del protocolo utilizado</param>
        /// <returns></returns>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty string in place of a null CommandText.
            if (CommandText == null) CommandText = "";
            // A Null variant becomes "" and is then wrapped below. The service always gets an
            // array: for example, a DBNull Params is sent as [""], and a single value 5 is sent as
            // [5].
            if (Params is DBNull) Params = "";

            object[] xParams;
            if (Params is object[])
            {
                xParams = (object[])Params;
            }
            else
            {
                xParams = new object[1];
                xParams[0] = Params;
            }
            try
            {
                object iResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref xParams, ref OwnerData);
                // Params always comes back to the caller as "", whatever the service wrote into
                // xParams.
                Params = "";
                return iResult;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                // The retry reuses xParams as it stands after the failed call.
                object iResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref xParams, ref OwnerData);
                Params = "";
                return iResult;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object iResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref xParams, ref OwnerData);
                Params = "";
                return iResult;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Entrega un paquete de datos desde el proveedor solicitado en el parámetro Data
        ///Parámetros de Entrada:
        ///ProviderName:Nombre del proveedor donde atender el Data
        ///Data, es la petición que el programa cliente realiza al servidor.
        /// </summary>
        /// <param name="ProviderName"> ProviderName:Nombre del proveedor donde atender el Data</param>
        /// <param name="Data"> Data, es la petición que el programa cliente realiza al servidor.</param>
        /// <returns></returns>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] xData;
            // Any value other than DBNull has to be an object[], or the cast throws.
            if (!(Data is DBNull))
            {
                xData = (object[])Data;
            }
            else
            {
                // A Null variant is sent as a one-element array holding "".
                xData = new object[1];
                xData[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, xData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return com.AS_DataRequest(ProviderName, xData);
            }
            catch (TimeoutException ex)
            {
                // Unlike AS_GetRecords, a timeout here is reported and not retried. The same
                // holds for AS_GetParams and AS_RowRequest.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Entrega los Parámetros asociados al DataSet que maneja el proveedor ProviderName
        ///Parámetros de Entrada:
        ///ProviderName:Nombre del proveedor al cual se le están pidiendo los parámetros de DataSet
        ///OwnerData; Datos adicionales que intercambia el programa con el servidor
        ///
        ///Parámetro de Salida:
        ///Aquí se entregan los parámetros asociados al proveedor
        /// </summary>
        /// <param name="ProviderName"> ProviderName:Nombre del proveedor al cual se le están pidiendo los parámetros de DataSet</param>
        /// <param name="OwnerData">Datos adicionales que intercambia el programa con el servidor</param>
        /// <returns></returns>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Retorna un registro del DataSet
        ///Parámetros de Entrada:
        ///ProviderName:Nombre del proveedor donde atender el Data
        ///Row;
        ///RequestType; tipo de operación realizada sobre el proveedor.
        ///Owner; Datos adicionales que intercambia el programa con el servidor
        ///
        ///Parámetro de Salida
        ///Resultado de la operación sobre el proveedor.
        /// </summary>
        /// <param name="ProviderName">ProviderName:Nombre del proveedor donde atender el Data</param>
        /// <param name="Row"></param>
        /// <param name="RequestType">tipo de operación realizada</param>
        /// <param name="OwnerData">Datos adicionales que intercambia el programa con el servidor</param>
        /// <returns></returns>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Ejecuta la sentencia asociada al proveedor
        ///Parámetros de Entrada:
        ///ProviderName:Nombre del proveedor al cual se le requiere ejecutar una sentencia SQL
        ///CommandText, es la sentencia que se va a ejecutar sobre el Proveedor
        ///Params, Son los parámetros para la Ejecución sobre el Proveedor
        ///OwnerData, Son los datos adicionales que intercambia el servidor con
        ///la aplicación cliente.
        /// </summary>
        /// <param name="ProviderName">ProviderName:Nombre del proveedor al cual se le requiere ejecutar una sentencia SQL</param>
        /// <param name="CommandText">CommandText, es la sentencia que se va a ejecutar sobre el Proveedor</param>
        /// <param name="Params">Params, Son los parámetros para la Ejecución sobre el Proveedor</param>
        /// <param name="OwnerData">OwnerData, Son los datos adicionales que intercambia el servidor con la aplicación cliente.</param>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // There is no reconnect here. Both communication failures and timeouts are
                // reported straight to COM.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Metodo que valida que este activo el programa y que el usuario venga desde el programa y que a su vez este conectado
        /// </summary>
        /// <param name="p_data_in">p_data_in = CodPrograma, Pass, CodUsuario, es decir (SWUSUARIO, &lt;password&gt;, 00000)</param>
        /// <param name="p_data_out">No Utilizado</param>
        /// <param name="p_txtError">Codigo de Error</param>
        /// <returns></returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the call so that InicializaServer can replay it
                // later, even if this login fails.
                this.g_data_in = p_data_in;

                // p_data_in has to be an object[]. A failed cast comes back as a COMException from
                // the last catch clause.
                object[] pData = (object[])p_data_in;
                object[] pDataOut;

                int result = com.ProgramLogin(pData, out pDataOut, out p_txtError);
                p_data_out = pDataOut;
                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
                
            }
            catch (CommunicationException ex)
            {
                // A communication failure or timeout is not thrown. It returns 1, with p_data_out
                // set to 0 and the message placed in p_txtError.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }
        /// <summary>
        /// Método genérico, WF
        /// </summary>
        /// <param name="pDataIN">Es el arreglo que lleva el codprograma, método, parámetros y el tipoUsuario = administrador o vacio </param>
        /// <param name="pDataOUT">Es el Arreglo de paso por Referencia</param>
        /// <returns>Devuelve int = 0 Si el metodo es exitoso, int = 1 se produjo un error</returns>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] xData;
            // A Null variant is sent as [""]. Any other value must be an object[].
            if (pDataIN is DBNull)
            {
                xData = new object[1];
                xData[0] = "";
            }
            else
            {
                xData = (object[])pDataIN;
            }
            try
            {
                object[] pXOutData;
                int i = com.Generic(xData, out pXOutData);
                pDataOUT = pXOutData;
                return i;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic never reconnects. Both kinds of failure end up as a COMException
                // carrying the inactivity message.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Permite retornar la fecha del servidor en la DB
        /// </summary>
        /// <returns>Devuelve la fecha del servidor</returns>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // From here down, methods without a retry put two spaces between the type name and
                // the message.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Se actualizan las tablas de bd_Salidas Cuando alguien hace login al ambiente nomina, se recorren todos los
        ///archivos xml y para cada uno se pregunta por los usuarios.  Los que se encuentren se agregan a la tabla de bd_salidas
        ///para poder enviar a twain una lista de los usuarios que usan este archivo.
        /// </summary>
        /// <param name="pStCodProg"></param>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Busca el path de cada programa en el servidor de archvos y los reune dentro del arreglo pDataOUT
        /// </summary>
        /// <param name="pArrPrograma">es el de referencia, es decir también guarda la respuesta</param>
        /// <param name="pStParams"></param>
        /// <param name="pStTipUsua"></param>
        /// <param name="pStCodUsua"></param>
        /// <param name="pDataOUT"></param>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pXOutData;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pXOutData);
                pDataOUT = pXOutData;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// busca en la base de datos y deja el registro en una tabla intermedia
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <returns></returns>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// asigna una empresa a un usuario
        /// </summary>
        /// <param name="pDataIN"></param>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// recibe un string con el SQL, lo ejecuta, lo envia a convertir el resultado a XML y lo retorna
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <param name="pDataOUT"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pXData = (object[])pDataIN;
                // pXData is reused for the output, so the input array is replaced by the service
                // result.
                int i = com.EjecutarSQL(pXData, out pXData, out pStError);
                pDataOUT = pXData;
                return i;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer(); 
                // The input is cast again from pDataIN, because the pXData in the try block is out
                // of scope and may already hold output.
                object[] pXData = (object[])pDataIN;
                int i = com.EjecutarSQL(pXData, out pXData, out pStError);
                pDataOUT = pXData;
                return i;
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer(); 
                // The statement is not sent again: the server may already have run it.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Operación que me permite invocar cualquier metodo
        /// </summary>
        /// <param name="pDataIn"></param>
        /// <param name="pDataOut"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        public int GenericMethod(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                // GenericMethod does not retry. A dropped connection is reported with the
                // inactivity message, and the channel is not rebuilt.
                object[] pXOutData;
                int i = com.GenericMethod((object[])pDataIn, out pXOutData, out pStError);
                pDataOut = pXOutData;
                return i;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
    }
}
