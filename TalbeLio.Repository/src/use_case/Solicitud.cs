/*
 * Handles miscellaneous employee requests: listing them per employee, returning their attached
 * images as compressed base64, and saving a new request with optional images followed by a
 * notification. Save inserts the request row, then fetches its id from the repository by employee
 * and request type, and that id links both the attachment rows and the notification. Notification
 * runs only when the feature flags and the company's notification type allow it, and it gathers
 * requester, supervisor, company name and settings before sending email and push together. Errors
 * inside the public methods are rethrown as DomainException, while notification errors are only
 * logged, so they never fail a save.
 */
namespace TalbeLio.Repository.use_case
{
    using TalbeLio.Domain.Entity;
    using TalbeLio.Repository.Repo;
    using TalbeLio.Utility.CustomException;
    using System;
    using System.Collections.Generic;
    using TalbeLio.Utility.File;
    using System.Linq;
    using System.Data.SqlClient;
    using System.Threading.Tasks;
    using TalbeLio.Utility.Log;

    public class Solicitud
    {
        /// <summary>
        /// Returns every request the repository holds for the employee. An id of zero or less is
        /// rejected before any repository is opened, so that error is a plain Exception rather than
        /// a DomainException.
        /// </summary>
        public List<SolicitudesResponse> getByEmpleado(int empleadoId)
        {
            if (empleadoId <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado");
            }

            try
            {
                using (SolicitudRepo repo = new SolicitudRepo())
                {
                    return repo.getAll(empleadoId);
                }
            }
            catch (Exception e)
            {
                throw new DomainException(e);
            }
        }

        public List<SolicitudeImageAttached> GetFiles (int solicitudeId)
        {
            List<SolicitudeImageAttached> result = new List<SolicitudeImageAttached>();

            try
            {
                using(SolicitudeVariasDocRepo sv = new SolicitudeVariasDocRepo())
                {
                    // ToList does not return null, so a request with no documents yields an empty
                    // list and the method returns an empty result.
                    var src = sv.Get(x => x.Codigo_Solicitud_Varia == solicitudeId).ToList();
                    if (src != null)
                    {

                        // Each stored photo is recompressed through ImageHelper.CompressImage with
                        // the arguments 60 and 800 and sent as base64, so the caller receives the
                        // compressed bytes, not the stored ones.
                        result.AddRange(src.Select(x => new SolicitudeImageAttached
                        {
                            Fecha = x.Fecha,
                            Image = Convert.ToBase64String(ImageHelper.CompressImage(x.Foto,60,800)),
                            Nombre = x.Nombre
                        }));
                    }
                }

                return result;
            }catch(Exception e) { throw new DomainException(e); }
        }

        /// <summary>
        /// Both ids must be positive. These checks throw before the try block, so they are not
        /// wrapped in DomainException.
        /// </summary>
        public async Task<bool> Save(TorvoNor.Models.SolicitudResquest request)
        {
            if (request.empleadoId <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado");
            }

            if (request.tipoSolicitud <= 0)
            {
                throw new Exception("Debe especificar el tipo de solicitud");
            }

            try
            {
                bool result = false;

                List<SqlParameter> sqlParameters = new List<SqlParameter>
                {
                    new SqlParameter("tipo", request.tipoSolicitud),
                    new SqlParameter("empleadoId", request.empleadoId),
                    new SqlParameter("comment", request.comentario)
                };


                int LastId = 0;
                using (SolicitudRepo repo = new SolicitudRepo())
                {
                    // The insert stamps today's date without a time part, and result is true when
                    // at least one row was affected.
                    result =  repo.ExecuteSqlQuery("INSERT INTO Solicitudes_Varias (Fecha, No_Empleado, Tipo_Solicitud, Comentario) VALUES (CAST(GETDATE() as DATE), @empleadoId, @tipo, @comment)", sqlParameters) > 0;
                    // The new row's id is not taken from the insert itself but fetched by employee
                    // and request type while the same repository is still open.
                    LastId = repo.GetLastIdByEmployee(request.empleadoId, request.tipoSolicitud);
                }

                // Without an id nothing can be linked, so the method returns false even if the
                // insert succeeded, and it skips attachments and notification.
                if (LastId <= 0)
                {
                    return false;
                }

                // Images are stored only when the feature flag is on and the list is non-empty;
                // otherwise they are ignored without error.
                if (new FeatureFlag().HasFeatureSolicitudeVariasImage() && request.attachedImages != null && request.attachedImages.Count > 0)
                {

                    using (SolicitudeVariasDocRepo sv = new SolicitudeVariasDocRepo())
                    {
                        foreach (var image in request.attachedImages)
                        {
                            // Names are cut by TruncateImageName to 250, and image data must be
                            // valid base64 or FromBase64String throws, which surfaces as
                            // DomainException after the request row already exists.
                            sv.Create(new Solicitudes_Varias_Web_Docs
                            {
                                Codigo_Solicitud_Varia = LastId,
                                Nombre = FileName.TruncateImageName(image.Nombre, 250),
                                Foto = Convert.FromBase64String(image.Image),
                                Fecha = image.Fecha
                            });
                        }

                    }
                }



                // Awaited before returning, but failures inside Notification are logged there and
                // do not change the returned result.
                await this.Notification(request.companyId, LastId, request.tipoSolicitud);

                return result;
            }
            catch (Exception e)
            {
                throw new DomainException(e);
            }
        }

        private async Task Notification(int companyId, int solicitudId, int tipoSolicitud)
        {
            try
            {
                // Each guard returns quietly: the flag is off, the id is not positive, or the
                // company is configured with NotificacionTipo.None.
                if (!new FeatureFlag().HasFeatureSolicitudeNotifcation()) { return; }

                if (solicitudId <= 0) {  return; }

                var handle = new Notification.ConfiguracionNotificaionHelper(companyId);

                var tipo = handle.GetNotificacionTipo();

                if (tipo == Solicitudes.NotificacionTipo.None)
                {
                    return;
                }

                SolicitudesResponse solicitud;
                using (SolicitudRepo sr = new SolicitudRepo())
                {
                    solicitud = sr.GetById(solicitudId);
                }

                // The requester is loaded with statusValid false and emailValid true, and the
                // supervisor is found through the requester's Supervisor_Codigo; missing ids
                // become 0 through GetValueOrDefault.
                var solicitante = new Empleado().getById(companyId, solicitud.No_Empleado.GetValueOrDefault(), inclirMensajes: false, statusValid: false, emailValid: true);
                var supervisor = new Empleado().getById(companyId, solicitante.Supervisor_Codigo.GetValueOrDefault(), inclirMensajes: false, statusValid: false, emailValid: true);

                var volantes = (new VolanteConsulta()).getDefault(new FiltroNomina { empresaId = companyId, empleadoId = solicitud.No_Empleado.GetValueOrDefault(), ultimaNomina = true });
                // The company name comes from the first pay stub of the latest payroll; with no
                // stubs it is an empty string.
                string companyNameInterna = volantes.volantes.Count > 0 ? volantes.volantes[0].NombreCompania : "";


                
                TorvoNor.Models.NotificationRequest pushMessage = solicitudes.notificaciones.PushMessages.VariosSolicitud(companyId, solicitudId, supervisor, solicitante);

                bool flujoAprobacion = false;
                using (TipoSolicitudRepo sr = new TipoSolicitudRepo())
                {
                    // A missing Flujo_Aprobacion value counts as false, and the flag is passed to
                    // the email builder.
                    flujoAprobacion = sr.GetFisrtDefault(x => x.Codigo == tipoSolicitud).Flujo_Aprobacion.GetValueOrDefault();
                }


                Parametros_Generales configGenerales;
                using (ParametroGeneralesRepo pgr = new ParametroGeneralesRepo())
                {
                    // General parameters are chosen by the requester's internal company, not by
                    // companyId.
                    configGenerales = pgr.GetFisrtDefault(x => x.Compania_Codigo == solicitante.Compania_Interna);
                }

                var email = new solicitudes.notificaciones.EmailMessages(handle.GetConfig, configGenerales).VariosSolicitud(solicitud, supervisor, solicitante, companyNameInterna, flujoAprobacion);
                await new Solicitudes.SolicitudNotificacion(handle.GetConfig).Send(tipo, email, pushMessage);
            }
            catch (Exception e)
            {
                // Any exception in this chain is logged and swallowed, so the caller carries on.
                Log.Create(e, e.Message);
            }

        }
    }
}
