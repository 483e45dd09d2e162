/*
 * Authenticates employees and ends their sessions. Auth validates the request, finds an active
 * employee by company plus cedula or employee ID, and checks the password hash when required. It
 * then records or checks the device session according to feature flags, adds company parameters to
 * the response and logs the login. AuthByEmail resolves an email to an employee ID and delegates
 * to Auth; Signout deletes the session and FCM token rows for the pair. Validation failures return
 * a response with isValid false, while errors are rethrown as DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TalbeLio.Repository.use_case
{
    public class EmpleadoAuth
    {
        public ValidationResponse Auth(AuthEmployeeRequest authEmployeeRequest)
        {
            // The response starts invalid; each early return below sets only message and type, so
            // the employee fields stay unset on any failure.
            ValidationResponse validationResponse = new ValidationResponse() { isValid = false };

            try
            {
                // Checked before any input validation: a request that asks for password validation
                // while the LoginSSO flag is on is refused with "SSO_REQUIRED", whatever its other
                // fields hold.
                bool requireSsoCredentials = new FeatureFlag().IsFeatureEnable((int)FeatureFlag.SsoFeatures.LoginSSO);

                if (authEmployeeRequest.RequirePasswordValidation && requireSsoCredentials)
                {
                    validationResponse.message = "SSO_REQUIRED";
                    return validationResponse;
                }

                if (authEmployeeRequest.EmpresaId == 0)
                {
                    validationResponse.message = "ID Empresa inválido.";
                    validationResponse.type = ValidationResponse.TYPE_ID_COMPANIA;
                    return validationResponse;
                }

                if (authEmployeeRequest.RequirePasswordValidation)
                {
                    if ((authEmployeeRequest.Password == null) || (authEmployeeRequest.Password.Equals("")))
                    {
                        validationResponse.message = "Debe especificar la contraseña";
                        validationResponse.type = ValidationResponse.TYPE_PASSWORD;
                        return validationResponse;
                    }
                }

                if (authEmployeeRequest.AuthWithCedula)
                {
                    if ((authEmployeeRequest.EmpleadoCedula == null) || (authEmployeeRequest.EmpleadoCedula.Equals("")))
                    {
                        validationResponse.message = "Debe especificar la cédula.";
                        validationResponse.type = ValidationResponse.TYPE_CEDULA;
                        return validationResponse;
                    }
                }
                else
                {
                    // A missing or zero employee ID reports TYPE_CEDULA, the same type used for a
                    // missing cedula.
                    if ((authEmployeeRequest.EmpleadoId == null) || (authEmployeeRequest.EmpleadoId == 0))
                    {
                        validationResponse.message = "Debe especificar el ID de empleado.";
                        validationResponse.type = ValidationResponse.TYPE_CEDULA;
                        return validationResponse;
                    }

                }


                // Each flag is read once here through a new FeatureFlag instance and reused below
                // for the device check, the session handling and the parameters section.
                bool requireDeviceControl = new FeatureFlag().IsFeatureEnable((int)FeatureFlag.DeviceFeatures.DeviceControl);
                bool requireDeviceLimitMessage = new FeatureFlag().IsFeatureEnable((int)FeatureFlag.DeviceFeatures.DeviceLimitMessage);
                bool requireEmployeePhotos = new FeatureFlag().IsFeatureEnable((int)FeatureFlag.DeviceFeatures.EmployeePhotos);

                if (requireDeviceControl)
                {
                    // With device control on, an empty or missing device id stops the login before
                    // the employee is looked up, reported as TYPE_ID_COMPANIA.
                    if ((authEmployeeRequest.DeviceId == null) || (authEmployeeRequest.DeviceId.Equals("")))
                    {
                        validationResponse.message = "Debe especificar el dispositivo.";
                        validationResponse.type = ValidationResponse.TYPE_ID_COMPANIA;
                        return validationResponse;
                    }
                }

                Empleados empleado = null;
                using (EmpleadoRepo empleadoRepo = new EmpleadoRepo())
                {
                    // Both lookups are scoped to the requested company, so the same cedula or ID
                    // in another company does not match.
                    if (authEmployeeRequest.AuthWithCedula)
                    {
                        empleado = empleadoRepo.GetFisrtDefault(x => x.Numero_Compania == authEmployeeRequest.EmpresaId && x.Cedula == authEmployeeRequest.EmpleadoCedula);
                    }
                    else
                    {
                        empleado = empleadoRepo.GetFisrtDefault(x => x.Numero_Compania == authEmployeeRequest.EmpresaId && x.Codigo_Empleado == authEmployeeRequest.EmpleadoId);
                    }

                    if (empleado == null)
                    {
                        validationResponse.message = string.Format("{0} de empleado inválida.", (authEmployeeRequest.AuthWithCedula) ? "Cédula" : "ID");
                        validationResponse.type = ValidationResponse.TYPE_CEDULA;
                        return validationResponse;
                    }

                    // Only status "A" may log in; any other value returns TYPE_STATUS before the
                    // password is checked.
                    if (!empleado.Estatus.Equals("A"))
                    {
                        validationResponse.message = "Actualmente no se encuentra activo en la organización seleccionada.";
                        validationResponse.type = ValidationResponse.TYPE_STATUS;
                        return validationResponse;
                    }

                    bool passwordIsCorrect = false;
                    if (authEmployeeRequest.RequirePasswordValidation)
                    {
                        // The stored hash may have been made with either the cedula (empty string
                        // if null) or the employee code as the first input to fHashPassword; the
                        // cedula form is tried first, then the code form, and either match is
                        // accepted.
                        string pass = Encryption.fHashPassword(empleado.Cedula ?? "", authEmployeeRequest.Password);
                        // The comparison runs in the database as a count of rows with this
                        // employee code and exactly this hash.
                        passwordIsCorrect = empleadoRepo.GetCount(x => x.Codigo_Empleado == empleado.Codigo_Empleado && x.Password.Equals(pass)) > 0;

                        if (!passwordIsCorrect)
                        {
                            pass = Encryption.fHashPassword(empleado.Codigo_Empleado.ToString(), authEmployeeRequest.Password);
                            passwordIsCorrect = empleadoRepo.GetCount(x => x.Codigo_Empleado == empleado.Codigo_Empleado && x.Password.Equals(pass)) > 0;
                        }
                    }
                    else
                    {
                        passwordIsCorrect = true;
                    }

                    // The employee counts as a supervisor when at least one employee in the same
                    // company lists them as Supervisor_Codigo.
                    bool isSupervisor = empleadoRepo.GetCount(x => x.Numero_Compania == authEmployeeRequest.EmpresaId && x.Supervisor_Codigo == empleado.Codigo_Empleado) > 0;

                    validationResponse.isValid = passwordIsCorrect;
                    validationResponse.type = ValidationResponse.TYPE_PASSWORD;
                    validationResponse.message = (passwordIsCorrect) ? "Credenciales correcta." : "Contraseña inválida.";

                    if (passwordIsCorrect)
                    {
                        validationResponse.empleadoId = empleado.Codigo_Empleado;
                        // The display name is the employee code, " - " and the name; code 150
                        // gives "150 - " followed by the name.
                        validationResponse.nombre = empleado.Codigo_Empleado+" - "+ empleado.Empleado_Nombre;
                        validationResponse.posicion = empleado.Posicion_Descripcion;
                        validationResponse.cedula = empleado.Cedula;
                        validationResponse.fechaNacimiento = empleado.Fecha_Nacimiento;
                        validationResponse.fechaIngreso = empleado.Fecha_Ingreso;
                        validationResponse.salario = (decimal)(empleado.Salario_Base ?? 0);
                        validationResponse.isSupervisor = isSupervisor;
                        validationResponse.IdEmpresaInterna = empleado.Compania_Interna ?? 0;
                    }
                    else
                    {
                        // A wrong password returns here with type TYPE_PASSWORD, so no session is
                        // touched and no login is logged.
                        return validationResponse;
                    }
                }

                if (empleado == null)
                    return validationResponse;

                //Session Control
                if (requireDeviceControl)
                {
                    using (EmpleadoSessionRepo empleadoSessionRepo = new EmpleadoSessionRepo())
                    {
                        // The lookup uses the employee's Numero_Compania and the create below uses
                        // the request's EmpresaId; they hold the same value because the employee
                        // was found by that company.
                        Empleado_Session empleado_Session = empleadoSessionRepo.GetFisrtDefault(x => x.CompanyId == empleado.Numero_Compania && x.EmpleadoId == empleado.Codigo_Empleado);
                        if (empleado_Session == null)
                        {
                            // The first login creates the session with this device; if the
                            // employee code is outside the int range, Convert.ToInt32 throws
                            // OverflowException, which reaches the caller as DomainException.
                            empleadoSessionRepo.Create(new Empleado_Session()
                            {
                                CompanyId = authEmployeeRequest.EmpresaId,
                                EmpleadoId = Convert.ToInt32(empleado.Codigo_Empleado),
                                Date = DateTime.Now,
                                DeviceUID = authEmployeeRequest.DeviceId,
                                DeviceName = authEmployeeRequest.DeviceName
                            });
                        }
                        else
                        {
                            // A session without a device is free: it takes this one.
                            if (authEmployeeRequest.ReplaceDevice || string.IsNullOrEmpty(empleado_Session.DeviceUID))
                            {
                                // Replacing the device or filling an empty one updates only the
                                // device fields of the stored row; the session date is left as
                                // first created.
                                empleado_Session.DeviceUID = authEmployeeRequest.DeviceId;
                                empleado_Session.DeviceName = authEmployeeRequest.DeviceName;
                                empleadoSessionRepo.Update(empleado_Session);
                            }
                            else
                            {
                                // The same device continues normally; a different device without
                                // ReplaceDevice returns "TIENE_SESSION" in a fresh response,
                                // discarding the employee data filled in above and skipping the
                                // parameters and the session log.
                                if (!empleado_Session.DeviceUID.Equals(authEmployeeRequest.DeviceId))
                                {
                                    return new ValidationResponse
                                    {
                                        isValid = false,
                                        message = "TIENE_SESSION",
                                        type = ValidationResponse.TYPE_ID_COMPANIA
                                    };
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without device control, every login records the latest device on the single
                    // session row, creating the row on first login, so no login is refused here.
                    using (EmpleadoSessionRepo empleadoSessionRepo = new EmpleadoSessionRepo())
                    {
                        Empleado_Session empleado_Session = empleadoSessionRepo.GetFisrtDefault(x => x.CompanyId == empleado.Numero_Compania && x.EmpleadoId == empleado.Codigo_Empleado);
                        if (empleado_Session == null)
                        {
                            empleadoSessionRepo.Create(new Empleado_Session()
                            {
                                CompanyId = authEmployeeRequest.EmpresaId,
                                EmpleadoId = Convert.ToInt32(empleado.Codigo_Empleado),
                                Date = DateTime.Now,
                                DeviceUID = authEmployeeRequest.DeviceId,
                                DeviceName = authEmployeeRequest.DeviceName
                            });
                        }
                        else
                        {
                            empleado_Session.DeviceUID = authEmployeeRequest.DeviceId;
                            empleado_Session.DeviceName = authEmployeeRequest.DeviceName;
                            empleadoSessionRepo.Update(empleado_Session);
                        }
                    }
                }

                //Get Params
                using (ParametroGeneralesRepo parametroGeneralesRepo = new ParametroGeneralesRepo())
                {
                    // Parameters are read for the employee's internal company, with null treated
                    // as 0; when no row exists, these response fields keep their defaults.
                    Parametros_Generales parametros_Generales = parametroGeneralesRepo.GetFisrtDefault(x => x.Compania_Codigo == (empleado.Compania_Interna ?? 0));

                    if (parametros_Generales != null)
                    {
                        // The chat logo and help text are added only when the DeviceLimitMessage
                        // flag is on and the company has Utilizar_Chat_RH set.
                        if (requireDeviceLimitMessage && parametros_Generales.Utilizar_Chat_RH)
                        {
                            validationResponse.chatLogo = parametros_Generales.Logo_Empresa;
                            validationResponse.ChatAyuda = parametros_Generales.Ayuda_Chat_RH;
                        }

                        // Null image count or size limits become 0.
                        validationResponse.solicitudeImageCount = parametros_Generales.SolicitudeImagenCantidad ?? 0;
                        validationResponse.solicitudeImageSize = parametros_Generales.SolicitudeImagenSize ?? 0;
                        validationResponse.Supervisor_Aprueba_Licencias = parametros_Generales.Supervisor_Aprueba_Licencias;
                        validationResponse.Supervisor_Aprueba_Permisos = parametros_Generales.Supervisor_Aprueba_Permisos;

                        if (requireEmployeePhotos)
                        {
                            // The stored flag is inverted, with null counting as false: null or
                            // false give CartaEmpleadoDestinatario true, and true gives false; it
                            // is set only when the EmployeePhotos flag is on.
                            validationResponse.CartaEmpleadoDestinatario = !(parametros_Generales.Destinatario_Abierto_En_Cartas_Certificacion_Autogeneradas ?? false);
                        }

                    }
                }
                // Reached only after a correct password and a passed device check, so each logged
                // entry matches an accepted login.
                new SessionLogRegistro().save(authEmployeeRequest.EmpresaId, empleado.Codigo_Empleado, empleado.Cedula);
                return validationResponse;

            }
            catch (Exception ex)
            {
                // Any exception from the flags, repositories or logging reaches the caller wrapped
                // in DomainException.
                throw new DomainException(ex);
            }
        }

        public ValidationResponse AuthByEmail(string employeeEmail, AuthEmployeeRequest authEmployeeRequest)
        {
            Empleados empleado = null;

            try
            {
                using (EmpleadoRepo empleadoRepo = new EmpleadoRepo())
                {
                    // Returns one employee from the requested company whose work or personal email
                    // equals the given address.
                    empleado = empleadoRepo.GetFisrtDefault(x => x.Numero_Compania == authEmployeeRequest.EmpresaId && (x.E_Mail == employeeEmail || x.E_Mail_Personal == employeeEmail));

                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
            if (empleado == null)
            {
                // An unknown email returns invalid with no type set and the same message as a bad
                // ID.
                return new ValidationResponse() { isValid = false, message = "ID de empleado inválida." };
            }
            // Writes the found code into the caller's request object before delegating; Auth uses
            // it only when AuthWithCedula is false, and all of Auth's checks, including the
            // password, still apply.
            authEmployeeRequest.EmpleadoId = (int)empleado.Codigo_Empleado;
            return this.Auth(authEmployeeRequest);
        }

        /// <summary>
        /// Both ids are checked only against zero, and these checks throw plain exceptions outside
        /// the try.
        /// </summary>
        public bool Signout(int EmpresaId, int EmpleadoId)
        {
            if (EmpresaId == 0)
            {
                throw new Exception("ID Empresa inválido.");
            }

            if (EmpleadoId == 0)
            {
                throw new Exception("ID de empleado inválida.");
            }

            try
            {

                using (EmpleadoSessionRepo empleadoSessionRepo = new EmpleadoSessionRepo())
                {
                    // Removes the device session, so the next Auth call with device control
                    // creates a new session and accepts any device.
                    empleadoSessionRepo.ExecuteSqlQuery("DELETE Empleado_Session WHERE CompanyId=@EmpresaId AND EmpleadoId=@EmpleadoId", new List<SqlParameter>()
                    {
                        new SqlParameter()
                        {
                            ParameterName = "EmpresaId",
                            Value = EmpresaId
                        },
                        new SqlParameter()
                        {
                            ParameterName = "EmpleadoId",
                            Value = EmpleadoId
                        }
                    });
                }

                using (FcmTokenRepo fcmTokenRepo = new FcmTokenRepo())
                {
                    // Removes the FCM tokens for the same company and employee; if the first
                    // delete throws, this one does not run. The method returns true or throws,
                    // never false.
                    fcmTokenRepo.ExecuteSqlQuery("DELETE Fcm_Token WHERE IdCompania=@EmpresaId AND IdEmpleado=@EmpleadoId", new List<SqlParameter>()
                    {
                        new SqlParameter()
                        {
                            ParameterName = "EmpresaId",
                            Value = EmpresaId
                        },
                        new SqlParameter()
                        {
                            ParameterName = "EmpleadoId",
                            Value = EmpleadoId
                        }
                    });
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);

            }
        }
    }
}
