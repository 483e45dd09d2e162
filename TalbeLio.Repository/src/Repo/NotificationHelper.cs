/*
 * Looks up, checks and stores push device tokens for a company's employee. Each method opens
 * short-lived repositories inside using blocks, so no context outlives a call. Reads go from the
 * employee's session to its device UID and then to tokens, while saves keep one reused row per
 * device. Failures inside the try blocks are rethrown as DomainException.
 */
using System;
using System.Collections.Generic;
using TalbeLio.Utility.CustomException;
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;
using System.Linq.Expressions;
using Google.Apis.Auth.OAuth2;
using Newtonsoft.Json;
using System.Net.Http;



namespace TalbeLio.Repository.Repo
{
    public class NotificationHelper
    {
        public List<string> GetDeviceTokens(int IdCompania, long IdEmpleado)
        {
            // These checks run before the try, so they surface as plain Exception and are not
            // wrapped in DomainException.
            if (IdCompania <= 0) {  throw new Exception("Debe especificar el ID de empresa");  }                                                         
            if (IdEmpleado <= 0) { throw new Exception("Debe especificar el ID del empleado"); }
            try 
            {
                Empleado_Session session = null;
                using (var repo = new EmpleadoSessionRepo()) 
                {
                    session = repo.GetFisrtDefault(x => x.CompanyId == IdCompania && x.EmpleadoId == IdEmpleado);
                }
                // With no session or an empty device UID there is no device to target, so the
                // result is an empty list.
                if (session == null || session.DeviceUID.Equals("")) 
                { 
                    return new List<string>(); 
                }
                using (var repo = new FcmTokenRepo())
                {
                    // Company, employee and the session's device must all match, so tokens
                    // registered from the employee's other devices are left out.
                    List<Fcm_Token> items = (List<Fcm_Token>)repo.Get(x => x.IdCompania == IdCompania && x.IdEmpleado == IdEmpleado && x.DeviceUID == session.DeviceUID);
                    List<string> tokens = new List<string>();
                    items.ForEach(item => { tokens.Add(item.Token); });
                    return tokens;
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }


        public bool ExistsTokens(int IdCompania, long IdEmpleado, string Token) 
        {
            try
            {
                using (var repo = new FcmTokenRepo())
                {
                    // This matches the token string directly and does not consult the session or
                    // device UID.
                    List<Fcm_Token> items = (List<Fcm_Token>)repo.Get(x => x.IdCompania == IdCompania && x.IdEmpleado == IdEmpleado && x.Token == Token);
                    if (items == null) { return false; }
                    return items.Count > 0;
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public bool SaveToken(int IdCompania, long IdEmpleado, string token, string deviceId)
        {
            if (IdCompania <= 0) { throw new Exception("Debe especificar el ID de empresa"); }
            if (IdEmpleado <= 0) {throw new Exception("Debe especificar el ID del empleado");}
            if (token.Equals("")) { throw new Exception("Debe especificar el token del dispositivo"); }
            try
            {
                using (var repo = new FcmTokenRepo()) {

                    // Each save first purges tokens of every company and employee whose TimeStamp
                    // is more than 60 days before today. For example, a token stamped 61 days ago
                    // is removed, while one from 60 days ago is kept.
                    repo.ExecuteSqlQuery("DELETE FROM Fcm_Token WHERE DATEDIFF(day, TimeStamp, GETDATE()) > 60  ", new List<System.Data.SqlClient.SqlParameter>());

                    // The lookup uses the device UID alone, so an existing row for the device is
                    // reassigned to the caller's company and employee with a fresh token and
                    // TimeStamp.
                    Fcm_Token item = repo.GetFisrtDefault(x => x.DeviceUID == deviceId);
                    if (item != null && item.Id != 0)
                    {
                        item.IdCompania = IdCompania;
                        item.IdEmpleado = IdEmpleado;
                        item.Token = token;
                        item.TimeStamp = DateTime.Now;
                        return repo.Update(item);
                    }
                    // A new row is inserted only when the device has none yet.
                    return repo.Save(new Fcm_Token()
                    {
                        IdCompania = IdCompania,
                        IdEmpleado = IdEmpleado,
                        Token = token,
                        DeviceUID = deviceId,
                        TimeStamp = DateTime.Now
                    });
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

    }

}
