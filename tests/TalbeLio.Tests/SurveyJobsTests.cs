/*
 * Works with survey forms and answers over api/encuestas and api/respuestas_encuestas. xUnit
 * builds a new instance for each test, so each test gets a cleared database, a fresh employee 7
 * and its own signed-in Api. Dispose releases that Api.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Active survey forms, saving answers and reading an employee's answers.
    /// </summary>
    public class SurveyJobsTests : IDisposable
    {
        /// <summary>
        /// Owned by this instance and signed in by the constructor; Dispose releases it.
        /// </summary>
        private readonly Api api = new Api();

        public SurveyJobsTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
            api.SignIn(Seed.Company, "001-7", "secret");
        }

        [Fact]
        public void FormsAreOnlyActiveOnes()
        {
            // Two rows of the same survey and question differ only in estado; only the true one
            // should be returned.
            TestDb.Exec(@"INSERT INTO encuesta_formulario (id_generacion, id_encuesta, estado, id_pregunta, descripcion_pregunta)
                          VALUES (1, 1, true, 1, '¿Satisfecho?'), (2, 1, false, 1, 'Vieja')");

            var forms = api.Json(HttpMethod.Get, "api/encuestas");

            // Single also fails if the inactive row comes back.
            Assert.Equal("¿Satisfecho?", (string)forms.Single()["Descripcion_Pregunta"]);
        }

        [Fact]
        public void SavingAnAnswerTwiceUpdatesIt()
        {
            var answer = new { Id_Generacion = 1, Id_Empleado = 7, Id_Pregunta = 1, Respuesta = 3 };

            Assert.True((bool)api.Json(HttpMethod.Post, "api/encuestas", new[] { answer }));
            // Same three keys with a new Respuesta, so the second post should replace the first
            // answer rather than add a row.
            Assert.True((bool)api.Json(HttpMethod.Post, "api/encuestas", new[] { new { answer.Id_Generacion, answer.Id_Empleado, answer.Id_Pregunta, Respuesta = 5 } }));

            // Count and max are joined into one string; "1 5" means a single row holding the newer
            // answer.
            Assert.Equal("1 5", TestDb.Scalar("SELECT count(*) || ' ' || max(respuesta) FROM encuesta_respuesta WHERE id_generacion = 1 AND id_empleado = 7 AND id_pregunta = 1"));
        }

        [Fact]
        public void AnswersOfEmployeeAndGeneration()
        {
            // Rows of generation 2 and of employee 8 must be filtered out, leaving the two answers
            // of employee 7 in generation 1.
            TestDb.Exec("INSERT INTO encuesta_respuesta (id_generacion, id_empleado, id_pregunta, respuesta) VALUES (1, 7, 1, 4), (1, 7, 2, 2), (2, 7, 1, 1), (1, 8, 1, 3)");

            var answers = api.Json(HttpMethod.Get, "api/respuestas_encuestas", new { empleadoId = 7, generacionId = 1 });

            // Sorted so the check does not depend on the order the API returns.
            Assert.Equal(new[] { "1:4", "2:2" }, answers.Select(x => x["Id_Pregunta"] + ":" + x["Respuesta"]).OrderBy(x => x));
        }

        public void Dispose()
        {
            api.Dispose();
        }
    }
}
