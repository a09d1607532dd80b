using System;
using System.Runtime.InteropServices;

namespace KNmPiessBD
{
    /// <summary>
    /// The Guid and the member order form the binary contract that registered COM clients are
    /// compiled against, so neither can change without breaking them. Data parameters are typed
    /// object rather than object[], so COM callers pass a VARIANT. The class then casts to object[]
    /// or wraps the value before calling the service.
    /// </summary>
    [ComVisible(true)]
    [Guid("2DAD32B5-AC06-4DA2-95E1-63CB84A0DDD8")]
    public interface IKNmPiess
    {
        /// <summary>
        /// Metodo utilizado para asignar los valores de las variables de configuración (config.fp) en la clase KNmPiessBD
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void Set_Appserver(string valueA, string valueB);
        /// <summary>
        ///  Metodo que valida que este activo el programa y que el usuario venga desde el programa y que a su vez este conectado
        /// </summary>
        /// <param name="p_data_in">p_data_in = CodPrograma, Pass, CodUsuario, es decir (SWUSUARIO, &lt;password&gt;, 00000)</param>
        /// <param name="p_data_out">No Utilizado</param>
        /// <param name="p_txtError">Codigo de Error</param>
        /// <returns></returns>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        /// <summary>
        /// Método genérico, WF
        /// </summary>
        /// <param name="pDataIN">Es el arreglo que lleva el codprograma, método, parámetros y el tipoUsuario = administrador o vacio </param>
        /// <param name="pDataOUT">Es el Arreglo de paso por Referencia</param>
        /// <returns>Devuelve int = 0 Si el metodo es exitoso, int = 1 se produjo un error</returns>
        int Generic(object pDataIN, out object pDataOUT);
        /// <summary>
        /// Permite retornar la fecha del servidor en la DB
        /// </summary>
        /// <returns>Devuelve la fecha del servidor</returns>
        DateTime BuscarFechaServidor();
        /// <summary>
        /// Se actualizan las tablas de bd_Salidas Cuando alguien hace login al ambiente nomina, se recorren todos los
        ///archivos xml y para cada uno se pregunta por los usuarios.  Los que se encuentren se agregan a la tabla de bd_salidas
        ///para poder enviar a twain una lista de los usuarios que usan este archivo.
        /// </summary>
        /// <param name="pStCodProg"></param>
        void ActualizarSalidas(string pStCodProg);
        /// <summary>
        /// Busca el path de cada programa en el servidor de archvos y los reune dentro del arreglo pDataOUT
        /// </summary>
        /// <param name="pArrPrograma">es el de referencia, es decir también guarda la respuesta</param>
        /// <param name="pStParams"></param>
        /// <param name="pStTipUsua"></param>
        /// <param name="pStCodUsua"></param>
        /// <param name="pDataOUT"></param>
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        /// <summary>
        /// busca en la base de datos y deja el registro en una tabla intermedia
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <returns></returns>
        int GenerarRMT(object pDataIN);
        /// <summary>
        /// asigna una empresa a un usuario
        /// </summary>
        /// <param name="pDataIN"></param>
        void AsignaEmpresa(object pDataIN);
        /// <summary>
        /// recibe un string con el SQL, lo ejecuta, lo envia a convertir el resultado a XML y lo retorna
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <param name="pDataOUT"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        /// <summary>
        /// Operación que me permite invocar cualquier metodo
        /// </summary>
        /// <param name="pDataIn"></param>
        /// <param name="pDataOut"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        int GenericMethod(object pDataIn, out object pDataOut, out string pStError);
    }
}
