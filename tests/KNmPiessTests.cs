/*
 * Runs each KNmPiess call end to end against ServidorAplicacion over a real net.tcp session on
 * loopback. xUnit creates one ServidorFixture for the class, and most tests share its host. Each
 * test gets a fresh KNmPiess from Conectar, which logs in as user 00000 unless asked not to. Tests
 * that abort or replace the host build their own ServidorFixture so the shared host stays up. The
 * stub builds its replies from what it received, so the expected strings show how KNmPiess
 * converts COM-style arguments before sending, and how server faults reach the caller as
 * COMException.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using KNmPiessBD.ServiceReference;
using KNmPiessWCF;
using Xunit;

namespace KNmPiessBD.Tests
{
    /// <summary>
    /// Cada trabajo de KNmPiess, por la clase real contra el servidor de aplicaciones de stubs/.
    /// </summary>
    public class KNmPiessTests : IClassFixture<ServidorFixture>
    {
        /// <summary>
        /// Shared by every test in the class, so no test here may abort this host. Tests that need
        /// a dead or replaced server use a local fixture instead.
        /// </summary>
        private readonly ServidorFixture servidor;

        public KNmPiessTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void ProgramLogin_ValidaLaEntrada()
        {
            KNmPiess kn = servidor.Conectar(false);
            object dataOut;
            string txtError;
            // The server rejects an empty Pass with code 1 and its own text, without throwing.
            Assert.Equal(1, kn.ProgramLogin(new object[] { "SWUSUARIO", "", "00000" }, out dataOut, out txtError));
            Assert.StartsWith("Ingreso rechazado", txtError);
            // A plain string instead of an object array is expected to fail as a COMException. The
            // last assert then shows the same object can still log in after both failures.
            Assert.Throws<COMException>(() => kn.ProgramLogin("SWUSUARIO", out dataOut, out txtError));
            Assert.Equal(0, kn.ProgramLogin(new object[] { "SWUSUARIO", "clave", "00000" }, out dataOut, out txtError));
        }

        [Fact]
        public void LlamadaSinIngreso_DaCOMExceptionConElTextoDelServidor()
        {
            // The stub throws FaultException when no login came first, and the client is expected
            // to rethrow it as a COMException carrying exactly the fault reason.
            COMException ex = Assert.Throws<COMException>(() => servidor.Conectar(false).AS_GetProviderNames());
            Assert.Equal("La sesión no ha ingresado: llame primero ProgramLogin", ex.Message);
        }

        [Fact]
        public void AS_GetProviderNames_YProveedorDesconocido()
        {
            KNmPiess kn = servidor.Conectar();
            Assert.Equal("dspEmpleados,dspEmpresas,dspNomina", kn.AS_GetProviderNames());
            object ownerData = "";
            COMException ex = Assert.Throws<COMException>(() => kn.AS_GetParams("dspOtro", ref ownerData));
            Assert.Contains("dspOtro", ex.Message);
        }

        [Fact]
        public void AS_GetRecords_EnviaParamsComoArreglo()
        {
            KNmPiess kn = servidor.Conectar();
            int recsOut;
            object ownerData = "o";
            object parametros = DBNull.Value;
            // A null CommandText must arrive as an empty string, or the server's Trim would fail.
            // DBNull params must arrive as a one-element array with empty text, giving
            // "dspEmpleados: " + "" + " []", the double space, and RecsOut 1.
            Assert.Equal("dspEmpleados:  []", kn.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, null, ref parametros, ref ownerData));
            Assert.Equal(1, recsOut);
            Assert.Equal("", parametros);
            // A scalar 5 is expected to be wrapped into a one-element array, giving [5]. An array
            // of two is expected to go as is, giving [a,b] and RecsOut 2. In both calls Params
            // comes back as "".
            parametros = 5;
            Assert.Equal("dspEmpleados: SQL [5]", kn.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, "SQL", ref parametros, ref ownerData));
            parametros = new object[] { "a", "b" };
            Assert.Equal("dspEmpleados: SQL [a,b]", kn.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, "SQL", ref parametros, ref ownerData));
            Assert.Equal(2, recsOut);
            Assert.Equal("", parametros);
        }

        /// <summary>
        /// Servidor que aplica el delta y tarda en responder, para que el cliente agote su tiempo.
        /// </summary>
        public class ServidorLento : ServidorAplicacion, IKNmPiessWCF
        {
            /// <summary>
            /// Static, so the test can read it after the host has served the call. Interlocked
            /// guards it because WCF may run calls on other threads.
            /// </summary>
            public static int Aplicados;

            public new object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
            {
                object resultado = base.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                Interlocked.Increment(ref Aplicados);
                // Two seconds, longer than the one-second OperationTimeout the test sets on the
                // client, so the reply arrives only after the client has given up.
                Thread.Sleep(2000);
                return resultado;
            }
        }

        [Fact]
        public void AS_ApplyUpdates_DevuelveDBNullYOwnerData_YNoReenviaTrasTiempoAgotado()
        {
            int errorCount = -1;
            object ownerData = "";
            // The stub returns null, and the client is expected to turn it into DBNull.Value. The
            // delta bytes 1,2,3 come back through OwnerData as 01-02-03.
            Assert.Equal(DBNull.Value, servidor.Conectar().AS_ApplyUpdates("dspNomina", new byte[] { 1, 2, 3 }, 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            Assert.Equal("Delta aplicado en dspNomina: 01-02-03", ownerData);
            using (ServidorFixture propio = new ServidorFixture())
            {
                // Aborts the local host and reopens the same port with ServidorLento, so the
                // client from Conectar talks to the slow server.
                propio.Host.Abort();
                propio.Host = ServidorAplicacion.Abrir(propio.Puerto, typeof(ServidorLento));
                KNmPiess kn = propio.Conectar();
                // The client gives up after one second, while the server has applied the delta.
                ((IContextChannel)typeof(KNmPiess).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kn)).OperationTimeout = TimeSpan.FromSeconds(1);
                Assert.StartsWith("System.TimeoutException", Assert.Throws<COMException>(() => kn.AS_ApplyUpdates("dspNomina", new byte[] { 1 }, 0, out errorCount, ref ownerData)).Message);
                // One applied delta means the client did not send the update again after the
                // timeout. The next call then shows the same KNmPiess still works.
                Assert.Equal(1, ServidorLento.Aplicados);
                Assert.Equal("dspEmpleados,dspEmpresas,dspNomina", kn.AS_GetProviderNames());
            }
        }

        [Fact]
        public void AS_DataRequest_EnviaDataComoArreglo()
        {
            KNmPiess kn = servidor.Conectar();
            // DBNull data is expected to go as one value with empty text; an array of two goes as
            // two values.
            Assert.Equal("dspEmpresas atendió 1 valores []", kn.AS_DataRequest("dspEmpresas", DBNull.Value));
            Assert.Equal("dspEmpresas atendió 2 valores [x,1]", kn.AS_DataRequest("dspEmpresas", new object[] { "x", 1 }));
        }

        [Fact]
        public void AS_GetParams_AS_RowRequest_AS_Execute()
        {
            KNmPiess kn = servidor.Conectar();
            object ownerData = "o";
            // The stub leaves OwnerData as "o", so the second call still sees "o". AS_Execute then
            // writes back both refs. The user 00000 comes from the login in Conectar.
            Assert.Equal("Parámetros de dspNomina para o", kn.AS_GetParams("dspNomina", ref ownerData));
            Assert.Equal("dspNomina: fila 7 tipo 2 para o", kn.AS_RowRequest("dspNomina", "7", 2, ref ownerData));
            object parametros = "p";
            kn.AS_Execute("dspNomina", "UPDATE", ref parametros, ref ownerData);
            Assert.Equal("UPDATE [p]", parametros);
            Assert.Equal("Ejecutado por 00000", ownerData);
        }

        [Fact]
        public void Generic_YGenericMethod_DevuelvenLoRecibido()
        {
            KNmPiess kn = servidor.Conectar();
            object dataOut;
            string txtError;
            // The stub echoes pDataIN, so DBNull is expected to go out as one element and come
            // back as "".
            Assert.Equal(0, kn.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
            Assert.Equal(0, kn.GenericMethod(new object[] { "NM", 3 }, out dataOut, out txtError));
            Assert.Equal(new object[] { "NM", 3 }, dataOut);
        }

        [Fact]
        public void Programas_BuscarPath_GenerarRMT_AsignaEmpresa_ActualizarSalidas()
        {
            KNmPiess kn = servidor.Conectar();
            object paths;
            // The C# literal "\\\\srv" is \\srv, so each program name is joined as \\srv\NM1 and
            // \\srv\NM2. GenerarRMT returns the count of items sent, here 3.
            kn.BuscarPathProgramaArreglo(new object[] { "NM1", "NM2" }, "\\\\srv", "A", "00000", out paths);
            Assert.Equal(new object[] { "\\\\srv\\NM1", "\\\\srv\\NM2" }, paths);
            Assert.Equal(3, kn.GenerarRMT(new object[] { "a", "b", "c" }));
            Assert.Equal("No se recibió la empresa", Assert.Throws<COMException>(() => kn.AsignaEmpresa(new object[0])).Message);
            kn.ActualizarSalidas("NM");
            Assert.Equal("No se recibió el código del programa", Assert.Throws<COMException>(() => kn.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void EjecutarSQL_YBuscarFechaServidor()
        {
            KNmPiess kn = servidor.Conectar();
            object dataOut;
            string txtError;
            // The stub wraps the statement in <Resultado><SQL>…</SQL></Resultado> as the only
            // element of dataOut. An empty statement gives code 1 and the message in txtError, not
            // an exception.
            Assert.Equal(0, kn.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM EMPRESAS" }, out dataOut, out txtError));
            Assert.Contains("<SQL>SELECT COD_EMPR FROM EMPRESAS</SQL>", (string)((object[])dataOut)[0]);
            Assert.Equal(1, kn.EjecutarSQL(new object[] { "" }, out dataOut, out txtError));
            Assert.Equal("No se recibió la sentencia SQL", txtError);
            // The stub reports DateTime.Now on the same machine, so a one-minute window either
            // side is enough.
            Assert.InRange(kn.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ServidorReabierto_AS_GetRecordsReconectaYGenericNo()
        {
            using (ServidorFixture propio = new ServidorFixture())
            {
                KNmPiess reconecta = propio.Conectar();
                KNmPiess generic = propio.Conectar();
                // The reopened host starts with no sessions, and the stub refuses AS_GetRecords
                // until ProgramLogin runs. The success below therefore shows that AS_GetRecords
                // reconnected and logged in again. Generic is expected to fail instead, with a
                // message ending in the client's request to log in again.
                propio.Host.Abort();
                propio.Host = ServidorAplicacion.Abrir(propio.Puerto);
                int recsOut;
                object parametros = "1";
                object ownerData = "";
                Assert.Equal("dspNomina: SQL [1]", reconecta.AS_GetRecords("dspNomina", -1, out recsOut, 0, "SQL", ref parametros, ref ownerData));
                object dataOut;
                Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente",
                    Assert.Throws<COMException>(() => generic.Generic(new object[] { "x" }, out dataOut)).Message);
            }
        }

        [Fact]
        public void ServidorCaido_ProgramLoginDevuelve1_YDisposeNoFalla()
        {
            using (ServidorFixture propio = new ServidorFixture())
            {
                KNmPiess kn = propio.Conectar();
                KNmPiess cerrar = propio.Conectar();
                // With no server listening, ProgramLogin is expected to return 1 with a non-empty
                // error rather than throw. Dispose on the second client must not throw either,
                // since any exception would fail the test.
                propio.Host.Abort();
                object dataOut;
                string txtError;
                Assert.Equal(1, kn.ProgramLogin(new object[] { "SWUSUARIO", "clave", "00000" }, out dataOut, out txtError));
                Assert.NotEmpty(txtError);
                cerrar.Dispose();
            }
        }
    }
}
