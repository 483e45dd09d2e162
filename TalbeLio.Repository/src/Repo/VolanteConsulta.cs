/*
 * Answers payroll-slip and birthday queries for a company and employee, returning response objects
 * whose isValid and errorMessage report the outcome. Each public method checks its filter first
 * and returns early with isValid false and a message. It then opens its own VolantePagoRepo or
 * TalbeLioDb inside a using, so that object is disposed on every exit. Database exceptions are
 * rethrown wrapped in DomainException, and an empty result becomes an invalid response with a
 * message. getLastNominaAndReturn takes its repository from the caller instead of creating one, so
 * the caller owns that repository's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TalbeLio.Domain.Entity;
using TalbeLio.Utility;
using TalbeLio.Utility.CustomException;

namespace TalbeLio.Repository.Repo
{
    public class VolanteConsulta
    {
        /// <summary>
        /// Returns the single most recent slip by FechaNomina for the employee, across all
        /// companies. When the employee has no rows, indexing the empty list throws and the catch
        /// rethrows it as DomainException, so callers never receive null.
        /// </summary>
        public Volante_Pago getLastNominaAndReturn(VolantePagoRepo repo, long EmpleadoId)
        {
            try
            {
                List<System.Data.SqlClient.SqlParameter> parameters = new List<System.Data.SqlClient.SqlParameter>();
                
                // The parameter name id matches @id in the query, and the value is passed as a
                // parameter rather than written into the SQL text.
                parameters.Add(new System.Data.SqlClient.SqlParameter("id", EmpleadoId));
                
                var rs = repo.GetSqlQuery("SELECT top 1 * FROM Volante_Pago WHERE Codigo_Empleado = @id  order by FechaNomina desc", parameters).ToList()[0];

                return rs;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Returns one employee's slips in one company for a given year and month. All four filter
        /// values must be positive, and they are checked in order, so the first missing one sets
        /// the message.
        /// </summary>
        public VolanteResponse get(FiltroNomina filtroNomina)
        {
            VolanteResponse response = new VolanteResponse();
            response.isValid = false;

            if (filtroNomina == null) { response.errorMessage = "Debe definir los valores de los filtros"; return response; }
            if (filtroNomina.empresaId <= 0) { response.errorMessage = "Debe especificar el ID de empresa"; return response; }
            if (filtroNomina.anoNomina <= 0) { response.errorMessage = "Debe especificar el año a consultar"; return response; }
            if (filtroNomina.mesNomina <= 0) { response.errorMessage = "Debe especificar el mes a consultar"; return response; }
            if (filtroNomina.empleadoId <= 0) { response.errorMessage = "Debe especificar el ID de empleado"; return response; }
            
            try
            {
                using VolantePagoRepo repo = new VolantePagoRepo();

                // The company check counts rows for that company over the whole table, and the
                // employee check counts rows for that employee in any company. An employee whose
                // slips are only in another company passes both checks and reaches the
                // empty-period message.
                var cnt = repo.GetCount(x => x.IdCompania == filtroNomina.empresaId);
                if (cnt <= 0) { response.errorMessage = "El ID Empresa es inválido"; return response; }

                cnt = repo.GetCount(x => x.Codigo_Empleado == filtroNomina.empleadoId);
                if (cnt <= 0) { response.errorMessage = "No tienes procesada una primera nómina de pago"; return response; }
                
                var rs = repo.Get(x => x.IdCompania == filtroNomina.empresaId 
                                               && x.Codigo_Empleado == filtroNomina.empleadoId 
                                               && x.AnoNomina == filtroNomina.anoNomina 
                                               && x.MesNomina == filtroNomina.mesNomina).ToList();
                response.volantes = rs;
                response.isValid = true;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

            // For an empty period the response is rebuilt as invalid, with no volantes. If
            // MonthConvert.getName throws, the month number is used instead, so month 5 gives the
            // text 5- followed by the year.
            if (response == null || response.volantes.Count() <= 0)
            {
                string mes = "";
                try
                {
                    mes = MonthConvert.getName(filtroNomina.mesNomina);
                }
                catch (Exception)
                {
                    mes = filtroNomina.mesNomina.ToString();
                }
                
                response = new VolanteResponse();
                response.isValid = false;
                response.errorMessage = "No existen nóminas generadas en el período seleccionado: " + mes + "-" +
                                        filtroNomina.anoNomina;
            }
                
            return response;
        }
        
        /// <summary>
        /// Returns every slip of the employee's latest payroll period for the company. Only the
        /// company and employee IDs are required, and the filter's year and month are ignored.
        /// </summary>
        public VolanteResponse getDefault(FiltroNomina filtroNomina)
        {
            VolanteResponse response = new VolanteResponse();
            response.isValid = false;

            if (filtroNomina == null) { response.errorMessage = "Debe definir los valores de los filtros"; return response; }
            if (filtroNomina.empresaId <= 0) { response.errorMessage = "Debe especificar el ID de empresa"; return response; }
            if (filtroNomina.empleadoId <= 0) { response.errorMessage = "Debe especificar el ID de empleado"; return response; }
            
            try
            {
                using VolantePagoRepo repo = new VolantePagoRepo();

                var cnt = repo.GetCount(x => x.IdCompania == filtroNomina.empresaId);
                if (cnt <= 0) { response.errorMessage = "El ID Empresa es inválido"; return response; }

                cnt = repo.GetCount(x => x.Codigo_Empleado == filtroNomina.empleadoId);
                if (cnt <= 0) { response.errorMessage = "No tienes procesada una primera nómina de pago"; return response; }

                // The subquery groups rows by payroll and period, takes the top group by
                // FechaNomina descending, and builds a year-month key from it. STR pads numbers
                // with leading spaces that LTRIM removes, so month 5 of year Y becomes 'Y-5'. The
                // outer query keeps every row with that key, ordered by FechaNomina ascending.
                var query = @"SELECT * FROM Volante_Pago WHERE IdCompania = @idCompania 
                                    AND Codigo_Empleado = @id 
	                                AND (LTRIM((str(AnoNomina)) + '-' + LTRIM(Str(MesNomina ))))  
                                        IN (SELECT  top 1 (LTRIM((str(AnoNomina)) + '-' + LTRIM(Str(MesNomina ))))
                                            FROM Volante_Pago 
                                            WHERE IdCompania = @idCompania AND Codigo_Empleado = @id 
                                            GROUP BY CodigoNomina, AnoNomina, MesNomina, FechaNomina
                                            ORDER BY FechaNomina DESC)
                                    ORDER BY FechaNomina";
                
                List<System.Data.SqlClient.SqlParameter> parameters = new List<System.Data.SqlClient.SqlParameter>{
                new System.Data.SqlClient.SqlParameter("idCompania", filtroNomina.empresaId),
                new System.Data.SqlClient.SqlParameter("id", filtroNomina.empleadoId)
                };
                
                var rs = repo.GetSqlQuery(query, parameters).ToList();
                response.volantes = rs;
                response.isValid = true;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

            if (response == null || response.volantes.Count() <= 0)
                response = new VolanteResponse() { isValid = false, errorMessage = "No existen nóminas generadas" };
            
            return response;
        }

        /// <summary>
        /// Returns one employee's payment history for one year from FN_NominaPagos, sorted by month
        /// ascending. The year must be positive, but no month is required.
        /// </summary>
        public HistoryResponse getListPago(FiltroNomina filtro)
        {
            HistoryResponse response = new HistoryResponse();
            response.isValid = false;

            if (filtro == null) { response.errorMessage = "Debe definir los valores de los filtros"; return response; }
            if (filtro.empresaId <= 0) { response.errorMessage = "Debe especificar el ID de empresa"; return response; }
            if (filtro.empleadoId <= 0) { response.errorMessage = "Debe especificar el ID de empleado"; return response; }
            if (filtro.anoNomina <= 0) { response.errorMessage = "Debe especificar el año a consultar"; return response; }

            try
            {
                using TalbeLioDb ctx = new TalbeLioDb();
                var rs = ctx.FN_NominaPagos(filtro.empresaId, filtro.empleadoId, filtro.anoNomina).OrderBy(x => x.MesNomina).ToList();
                response.histories = rs;
                response.isValid = true;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

            // An empty history replaces the response with an invalid one that carries a generic
            // message.
            if (response == null || response.histories.Count() <= 0)
                response = new HistoryResponse() { isValid = false, errorMessage = "No existen nóminas generadas" };
            
            return response;
        }

        /// <summary>
        /// Returns the company's birthday list from FN_EmpleadoCumpleanos, ordered by DiaCumpleano.
        /// An empty list keeps the same response object, with its empty birthdays still set, and
        /// marks it invalid.
        /// </summary>
        public BirthdayResponse getEmpleadoHBD(int empresaId) {
            BirthdayResponse response = new BirthdayResponse();
            response.isValid = false;

            if (empresaId <= 0) { response.errorMessage = "Debe especificar el ID de la empresa."; return response; }
            
            try
            {
                using TalbeLioDb ctx = new TalbeLioDb();
                var rs = ctx.FN_EmpleadoCumpleanos(empresaId).OrderBy(x => x.DiaCumpleano).ToList();
                response.birthdays = rs;
                response.isValid = true;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

            if (response == null || response.birthdays.Count() <= 0)
            {
                response.isValid = false;
                response.errorMessage = "No existen datos para mostrar"; 
            }
            
            return response;
        }
    }
}
