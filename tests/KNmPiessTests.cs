using System;
using System.Runtime.InteropServices;
using KNmPiessWCF;
using Xunit;

namespace KNmPiessBD.Tests
{
    /// <summary>
    /// Cada trabajo de KNmPiess, por la clase real contra el servidor de aplicaciones de stubs/.
    /// </summary>
    public class KNmPiessTests : IClassFixture<ServidorFixture>
    {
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
            Assert.Equal(1, kn.ProgramLogin(new object[] { "SWUSUARIO", "", "00000" }, out dataOut, out txtError));
            Assert.StartsWith("Ingreso rechazado", txtError);
            Assert.Throws<COMException>(() => kn.ProgramLogin("SWUSUARIO", out dataOut, out txtError));
            Assert.Equal(0, kn.ProgramLogin(new object[] { "SWUSUARIO", "clave", "00000" }, out dataOut, out txtError));
        }
    }
}
