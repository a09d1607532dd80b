using System;
using System.ServiceModel;


namespace KNmPiessBD.ServiceReference
{
    [ServiceContract(Namespace = "http://kactus", ConfigurationName = "ServiceReference.IKNmPiessWCF", SessionMode = SessionMode.Required)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IKNmPiessWCF
    {
        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_ApplyUpdates", ReplyAction = "http://kactus/IKNmPiessWCF/AS_ApplyUpdatesResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_GetRecords", ReplyAction = "http://kactus/IKNmPiessWCF/AS_GetRecordsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_DataRequest", ReplyAction = "http://kactus/IKNmPiessWCF/AS_DataRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_GetProviderNames", ReplyAction = "http://kactus/IKNmPiessWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_GetParams", ReplyAction = "http://kactus/IKNmPiessWCF/AS_GetParamsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_RowRequest", ReplyAction = "http://kactus/IKNmPiessWCF/AS_RowRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AS_Execute", ReplyAction = "http://kactus/IKNmPiessWCF/AS_ExecuteResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/ProgramLogin", ReplyAction = "http://kactus/IKNmPiessWCF/ProgramLoginResponse")]
        [ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/Generic", ReplyAction = "http://kactus/IKNmPiessWCF/GenericResponse")]
        [ServiceKnownType(typeof(object[]))]
         int Generic(object[] pDataIN, out object[] pDataOUT);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/BuscarFechaServidor", ReplyAction = "http://kactus/IKNmPiessWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/ActualizarSalidas", ReplyAction = "http://kactus/IKNmPiessWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/BuscarPathProgramaArreglo", ReplyAction = "http://kactus/IKNmPiessWCF/BuscarPathProgramaArregloResponse")]
        [ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/GenerarRMT", ReplyAction = "http://kactus/IKNmPiessWCF/GenerarRMTResponse")]
        [ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/AsignaEmpresa", ReplyAction = "http://kactus/IKNmPiessWCF/AsignaEmpresaResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/EjecutarSQL", ReplyAction = "http://kactus/IKNmPiessWCF/EjecutarSQLResponse")]
        [ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [OperationContract(Action = "http://kactus/IKNmPiessWCF/GenericMethod", ReplyAction = "http://kactus/IKNmPiessWCF/GenericMethodResponse")]
        [ServiceKnownType(typeof(object[]))]
        int GenericMethod(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
