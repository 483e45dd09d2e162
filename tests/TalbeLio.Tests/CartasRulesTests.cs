using TalbeLio.Repository.use_case.certificado.Carta;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The text of a certification letter filled from the employee's data.
    /// </summary>
    public class CartasRulesTests
    {
        [Fact]
        public void ConditionalGivesTheTextOfItsBranch()
        {
            var datos = new { Sexo = "F", Nombre = "Ana" };

            Assert.Equal("La señora Ana", CartasContenidoGenerador.GenerarCarta(datos, "[Sexo == 'M']? {El señor} : {La señora} {Nombre}"));
        }
    }
}
