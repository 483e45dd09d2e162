/*
 * Reads and writes survey data: the active survey forms, one employee's answers for a survey
 * generation, and an insert-or-update of a batch of answers. Each method opens its own repository
 * in a using block and rethrows any failure wrapped in a DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace TalbeLio.Repository.use_case
{
    public class Encuesta
    {
        public List<Encuesta_Formulario> getEncuestaFormulario()
        {
            try
            {
                using(EncuestaFormularioRepo repo = new EncuestaFormularioRepo())
                {
                    return (List<Encuesta_Formulario>)repo.Get(x => x.Estado == true);
                }
            }catch(Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public List<Encuesta_Respuesta> getEncuestaRepuestas(int empleadoId, int encuestaId)
        {
            try
            {
                using(EncuestaRespuestaRepo repo = new EncuestaRespuestaRepo())
                {
                    // encuestaId is compared with Id_Generacion, so the answers returned belong to
                    // one survey generation.
                    return (List<Encuesta_Respuesta>)repo.Get(x => x.Id_Empleado == empleadoId && x.Id_Generacion == encuestaId);
                }
            }catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public bool saveEncuestaRespuestas(List<Encuesta_Respuesta> respuestas)
        {
            try
            {
                // An empty list returns false without opening a repository, while a null list
                // throws inside the try and comes out as a DomainException.
                if (respuestas.Count <= 0)
                {
                    return false;
                }

                using(EncuestaRespuestaRepo repo = new EncuestaRespuestaRepo())
                {
                    respuestas.ForEach(respuesta =>
                    {
                        // Each answer is keyed by employee, generation and question: an existing
                        // row has its Respuesta updated, and otherwise a new row is inserted. For
                        // example, answers to questions 3 and 4 of generation 7 from employee 12
                        // cost two lookups and two writes.
                        Encuesta_Respuesta data = repo.GetFisrtDefault(x => x.Id_Empleado == respuesta.Id_Empleado
                                                                            && x.Id_Generacion == respuesta.Id_Generacion
                                                                            && x.Id_Pregunta == respuesta.Id_Pregunta);
                        // A fresh parameter list is built for each answer, and the INSERT and the
                        // UPDATE both bind the same four names.
                        List<SqlParameter> parameters = new List<SqlParameter>();
                        parameters.Add(new SqlParameter("idGeneracion", respuesta.Id_Generacion));
                        parameters.Add(new SqlParameter("idEmpleado", respuesta.Id_Empleado));
                        parameters.Add(new SqlParameter("idPregunta", respuesta.Id_Pregunta));
                        parameters.Add(new SqlParameter("respuesta", respuesta.Respuesta));

                        if(data == null)
                        {
                            repo.ExecuteSqlQuery(@"INSERT INTO Encuesta_Respuesta(Id_Generacion, Id_Empleado, Id_Pregunta, Respuesta) 
                            VALUES(@idGeneracion, @idEmpleado, @idPregunta, @respuesta)", parameters);

                        }
                        else
                        {
                            repo.ExecuteSqlQuery(@"UPDATE Encuesta_Respuesta SET Respuesta = @respuesta 
                            WHERE Id_Generacion = @idGeneracion AND Id_Empleado = @idEmpleado AND Id_Pregunta = @idPregunta", parameters);
                        }
                    });
                    // No transaction is opened here, so if one answer fails partway, the answers
                    // written before it stay, and the loop ends with a DomainException instead of
                    // returning true.
                    return true;
                }
            }catch(Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
