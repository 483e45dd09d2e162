/*
 * Employee chat messages are kept as rows of Chats_Autoservicio. Each row holds an employee
 * message and an optional HR reply. Register, Update and Delete write with raw parameterized SQL
 * through ChatRRHHRepo and then return a fresh view, either getLastMessages through ChatViewRepo
 * or FindById. Validation failures at the top of a method throw a plain Exception, and failures
 * inside the try blocks are wrapped in DomainException. Notify checks a feature flag and passes
 * the message to NotificationComposer.Send, which goes on to FcmHelper.Send.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.notification;
using TalbeLio.Utility.CustomException;
using TorvoNor.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace TalbeLio.Repository.use_case.chat
{
    /// <summary>
    /// Employee–HR chat operations. Rows are soft-deleted through Estatus, and every query filters
    /// on Estatus = 1.
    /// </summary>
    public class ChatUseCase
    {

        /// <summary>
        /// No rows gives an empty list. Fecha is formatted as dd/MM/yyyy and Hora as a 12-hour time
        /// with AM/PM. Both lines of a pair carry the same Respondido value. For example, 10 recent
        /// rows with 6 answered give 16 lines.
        /// </summary>
        public List<ChatView> getLastMessages(int employeeId)
        {
            try
            {
                List<ChatView> result = new List<ChatView>();
                using (var chatRepo = new ChatViewRepo())
                {
                    // Takes the 10 most recent active rows, then emits one line for the employee message
                    // and one for the HR reply when it exists, so up to 20 lines come back, oldest
                    // first.
                    var query = @"
                    (SELECT 
                        Id,
                        Id_Empleado,
                        FORMAT(Fecha_Hora, 'dd/MM/yyyy') AS Fecha,
                        FORMAT(Fecha_Hora, 'hh:mm tt') AS Hora,
                        Fecha_Hora as Fecha_Hora,
                        Mensaje_Empleado AS Mensaje, 
                        'Empleado' AS TipoMensaje,
                        CASE WHEN isnull(Respuesta_RRHH, '')  <> '' THEN 1 ELSE 0 END AS Respondido    
                    FROM (SELECT TOP 10 * FROM Chats_Autoservicio WHERE Id_Empleado = @employeeId AND Estatus = 1 ORDER BY Fecha_Hora DESC) X
                    WHERE Mensaje_Empleado IS NOT NULL AND Mensaje_Empleado <> '' AND Estatus = 1
                    UNION ALL
                    SELECT 
                        Id,
                        Id_Empleado,
                        FORMAT(Fecha_Hora_RRHH,  'dd/MM/yyyy') AS Fecha,
                        FORMAT(Fecha_Hora_RRHH, 'hh:mm tt') AS Hora,
                        Fecha_Hora_RRHH as Fecha_Hora,
                        Respuesta_RRHH AS Mensaje, 
                        'RRHH' AS TipoMensaje,
                        CASE WHEN isnull(Respuesta_RRHH, '')  <> '' THEN 1 ELSE 0 END AS Respondido    
                    FROM (SELECT TOP 10 * FROM Chats_Autoservicio WHERE Id_Empleado = @employeeId AND Estatus = 1 ORDER BY Fecha_Hora DESC) X
                    WHERE Respuesta_RRHH IS NOT NULL AND Respuesta_RRHH <> '' AND Estatus = 1) ORDER BY Fecha_Hora ASC";

                    // The one @employeeId parameter is shared by both TOP 10 subqueries, so both
                    // halves of the UNION read the same ten rows.
                    var parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("employeeId", employeeId),
                    };
                    // ToList runs inside the using block, so the rows are read before the
                    // repository is disposed.
                    result = chatRepo.GetSqlQuery(query, parameters).ToList();
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// The result comes from a single count query, and no rows are changed here;
        /// updateMessageRead is the separate call that marks replies as read.
        /// </summary>
        public ChatNewMessageResponse hasNewMessage(int employeeId)
        {
            try
            {
                using (var chatRepo = new ChatRRHHRepo())
                {
                    // Counts active rows that have a non-empty HR reply with a timestamp and
                    // Respuesta_Leida false, the unread replies that updateMessageRead marks read.
                    int result = chatRepo.GetCount(
                        x => x.Id_Empleado == employeeId 
                        && x.Respuesta_Leida == false
                        && x.Estatus == true 
                        && x.Respuesta_RRHH != null
                        && !x.Respuesta_RRHH.Equals("") 
                        && x.Fecha_Hora_RRHH != null);

                    // hasNewMessage is derived from the count. For example, 3 unread replies give
                    // count 3 and true, and 0 gives count 0 and false.
                    return new ChatNewMessageResponse()
                    {
                        count = result,
                        hasNewMessage = result > 0
                    };
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public List<Chats_Autoservicio> getChatByFilter(ChatRequest chatRequest)
        {
            // Validation errors thrown here are not wrapped in DomainException, since they happen
            // before the try block.
            if (chatRequest.employeeId <= 0)
            {
                // The employee id is checked before the dates, so a request missing both reports
                // only the id error.
                throw new Exception("Debe especificar el ID del empleado");
            }
            else if (!chatRequest.dateStart.HasValue || chatRequest.dateStart.Equals("") || !chatRequest.dateEnd.HasValue || chatRequest.dateEnd.Equals(""))
            {
                // Both dateStart and dateEnd must have values; if either is missing, this error is
                // thrown.
                throw new Exception("Debe especificar un rango de fecha");
            }

            try
            {
                using (var chatRepo = new ChatRRHHRepo())
                {
                    // Fecha_Hora is cast to date, so both bounds of BETWEEN include their whole
                    // day.
                    var query = @"SELECT Id, Fecha_Hora, Id_Empleado, Mensaje_Empleado, Respuesta_RRHH,
                          Via, Fecha_Hora_RRHH, Id_Autoservicio, Estatus 
                    FROM Chats_Autoservicio WHERE Id_Empleado = @employeeId
                    AND Estatus = 1 AND CAST(Fecha_Hora as date) BETWEEN @dateStart AND @dateEnd";

                    // status 1 keeps unanswered rows and status 2 answered rows; any other value
                    // keeps both.
                    if (chatRequest.status == 1)
                    {
                        query += " AND (Respuesta_RRHH IS NULL OR Respuesta_RRHH = '')";
                    }
                    else if (chatRequest.status == 2)
                    {
                        query += " AND Respuesta_RRHH IS NOT NULL AND Respuesta_RRHH <>''";
                    }

                    // The dates are bound as parameters and compared against the date-only cast,
                    // so any time part the caller sends has no effect on which days match.
                    var parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("employeeId", chatRequest.employeeId),
                        new SqlParameter("dateStart", chatRequest.dateStart),
                        new SqlParameter("dateEnd", chatRequest.dateEnd)
                    };


                    // ORDER BY is appended after the optional status clause, so that clause stays
                    // inside the WHERE. For status 2 the text ends with "Respuesta_RRHH <>'' ORDER
                    // BY Fecha_Hora DESC", newest first.
                    return chatRepo.GetSqlQuery($"{query} ORDER BY Fecha_Hora DESC", parameters).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Inserts the message with the current server time and returns the refreshed recent
        /// history.
        /// </summary>
        public List<ChatView> Register(CreateChatRequest request)
        {
            // Checks run in the order company, employee, message, and the first one that fails
            // decides the message thrown.
            if (request.companyId <= 0)
            {
                throw new Exception("Debe especificar el ID de empresa");
            }
            if (request.employeeId <= 0)
            {
                throw new Exception("Debe especificar el ID de empleado");
            }
            else if (request.message.Equals(""))
            {
                throw new Exception("Debe especificar el mensaje");
            }

            try
            {
                // The timestamp comes from the database server's GETDATE(), not the application
                // clock. The Via column is always 'APP' for messages created here.
                var query = @"INSERT INTO chats_autoservicio (Fecha_Hora, Id_Empleado, Mensaje_Empleado, Via, Respuesta_Leida)
                    VALUES(GETDATE(), @employeeId, @message, 'APP', NULL)";

                using (var chatRepo = new ChatRRHHRepo())
                {
                    List<SqlParameter> parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("employeeId", request.employeeId),
                        new SqlParameter("message", request.message)
                    };

                    chatRepo.ExecuteSqlQuery(query, parameters);
                    // The history is read after the insert in the same call, so the list returned
                    // reflects the write.
                    return getLastMessages(request.employeeId);
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
            
        }

        public List<ChatView> Update(CreateChatRequest request)
        {
            // Only id and message are validated here. employeeId is not checked, but a wrong one
            // makes the WHERE match no row.
            if (request.id <= 0)
            {
                throw new Exception("Debe especificar el ID");
            }
            else if (request.message.Equals(""))
            {
                throw new Exception("Debe especificar el mensaje");
            }

            try
            {
                // Only an active row owned by that employee is changed. A wrong id changes nothing
                // and does not fail. Fecha_Hora is reset, which moves the message in the history
                // ordering.
                var query = @"UPDATE Chats_Autoservicio SET Fecha_Hora = GETDATE(), Mensaje_Empleado = @message WHERE Id = @id AND Id_Empleado = @employeeId AND Estatus = 1";

                using (var chatRepo = new ChatRRHHRepo())
                {
                    List<SqlParameter> parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("id", request.id),
                        new SqlParameter("employeeId", request.employeeId),
                        new SqlParameter("message", request.message)
                    };

                    // The number of affected rows is not checked, which is why an unmatched id or
                    // employee returns normally.
                    chatRepo.ExecuteSqlQuery(query, parameters);
                }
                // alterMode returns just the affected row; otherwise the recent history is
                // returned.
                if (!request.alterMode)
                {
                    return getLastMessages(request.employeeId);
                }
                else
                {
                    // FindById returns a list, which is empty when no view row matches the id and
                    // employee.
                    return FindById(request.id, request.employeeId);
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

        }

        /// <summary>
        /// Only the id is validated. Both the delete and the history lookup that follows are scoped
        /// to request.employeeId.
        /// </summary>
        public List<ChatView> Delete(CreateChatRequest request)
        {
            if (request.id <= 0)
            {
                throw new Exception("Debe especificar el ID");
            }
            try
            {
                // Soft delete: sets Estatus to 0 so every read query skips the row.
                var query = @"UPDATE Chats_Autoservicio SET Estatus = 0 WHERE Id = @id AND Id_Empleado = @employeeId";

                using (var chatRepo = new ChatRRHHRepo())
                {
                    List<SqlParameter> parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("id", request.id),
                        new SqlParameter("employeeId", request.employeeId)
                    };

                    // As in Update, the affected row count is ignored, so deleting an unknown id
                    // still returns a result.
                    chatRepo.ExecuteSqlQuery(query, parameters);
                }
                if (!request.alterMode)
                {
                    return getLastMessages(request.employeeId);
                }
                else
                {
                    // After a delete, the view lookup can still return the row, since FindById
                    // does not filter on Estatus.
                    return FindById(request.id, request.employeeId);
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

        }

        /// <summary>
        /// This method has no try block of its own. Its exceptions reach Update's or Delete's catch
        /// and are wrapped in DomainException there.
        /// </summary>
        private List<ChatView> FindById(int chatId, int employeeId)
        {
            using (var chatRepo = new ChatViewRepo())
            {
                var query = "SELECT * FROM ChatView WHERE Id_Empleado = @employeeId AND Id = @id";
                var parameters = new List<SqlParameter>()
                {
                    new SqlParameter("employeeId", employeeId),
                    new SqlParameter("id", chatId)
                };

                return chatRepo.GetSqlQuery(query, parameters).ToList();
            }
        }

        /// <summary>
        /// Every unread reply for the employee is marked read in one statement, not message by
        /// message.
        /// </summary>
        public bool updateMessageRead(int employeeId)
        {
            try
            {
                // Only rows with Respuesta_Leida = 0 change; NULL rows, which is how Register
                // inserts them, are left untouched.
                var query = @"UPDATE Chats_Autoservicio SET Respuesta_Leida = 1 WHERE Id_Empleado = @employeeId AND Respuesta_Leida = 0 AND Estatus = 1";

                using (var chatRepo = new ChatRRHHRepo())
                {
                    List<SqlParameter> parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("employeeId", employeeId)
                    };

                    chatRepo.ExecuteSqlQuery(query, parameters);
                }

                // Returns true whenever the statement runs without an exception, even if no rows
                // changed.
                return true; 
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Returns false without sending when feature flag 18 is off. Otherwise it sends as Tipo 4,
        /// so the message goes to device tokens.
        /// </summary>
        public async Task<bool> Notify(NotificationRequest request)
        {
            try
            {
                // The flag is checked on each call, so switching feature 18 on or off takes effect
                // on the next notification.
                int fleatureId = 18;
                var helper = new FeatureFlag();
                if (!helper.IsFeatureEnable(fleatureId))
                {
                    return false;
                }
                // Only company, ids, title and description are copied. Any Tipo the caller set is
                // replaced by 4, which keeps FcmHelper on its per-employee token path instead of
                // the Tipo 1 topic path.
                var notificationToSend = new NotificationRequest()
                {
                    IdCompania = request.IdCompania,
                    ids = request.ids,
                    Titulo = request.Titulo,
                    Descripcion = request.Descripcion,
                    Tipo = 4
                };

                // A false result can mean the flag is off, an empty id list, or a failed send,
                // because FcmHelper logs its failures and returns false instead of throwing.
                return await NotificationComposer.Send(notificationToSend);
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
