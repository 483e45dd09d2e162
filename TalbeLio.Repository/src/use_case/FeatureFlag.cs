/*
 * Reads Feature_Flag rows and reports whether a given flag id is on, with named shortcuts for
 * specific ids. The per-employee getAll overlays flag 17 with the chat settings from the
 * Parametros_Generales row of the employee's internal company, but only while flag 17 itself is
 * enabled. The methods call each other from inside their own try blocks, so a failure can reach
 * callers as a DomainException wrapping another DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalbeLio.Repository.use_case
{
    public class FeatureFlag
    {
        public List<Feature_Flag> getAll()
        {
            try
            {
                List<Feature_Flag> lista = new List<Feature_Flag>();
                using(FeatureFlagRepo repo = new FeatureFlagRepo())
                {
                    lista = repo.GetList().ToList();
                }
                return lista;

            }catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public List<Feature_Flag> getAll(int employeeId, int companyId)
        {
            try
            {
                List<Feature_Flag> lista = new List<Feature_Flag>();
                using(FeatureFlagRepo repo = new FeatureFlagRepo())
                {
                    lista = repo.GetList().ToList();
                }

                // Each early return here hands back the stored flags unchanged: when flag 17 is
                // off, when the employee is not found, or when the internal company has no
                // parameters.
                if (!this.IsFeatureEnable(17)) return lista;

                using(EmpleadoRepo repo = new EmpleadoRepo())
                {
                    Empleados empleado = repo.GetFisrtDefault(x => x.Codigo_Empleado == employeeId && x.Numero_Compania == companyId);

                    if (empleado == null) return lista;

                    using(ParametroGeneralesRepo repositorio = new ParametroGeneralesRepo())
                    {
                        Parametros_Generales parametros = repositorio.GetFisrtDefault(x => x.Compania_Codigo == empleado.Compania_Interna);

                        if (parametros == null) return lista;

                        // Select is lazy, so the ToList is what runs the lambda; its result is
                        // thrown away because the lambda edits the flag objects already held in
                        // lista. For example, a null or empty Titulo_Chat_RH keeps the stored
                        // Descripcion, and a null or false Utilizar_Chat_RH sets Estado to 0 even
                        // though flag 17 is on globally.
                        lista.Where(x => x.Id == 17).Select(x =>
                        {
                            x.Descripcion = (parametros.Titulo_Chat_RH ?? "").Equals("") ? x.Descripcion : parametros.Titulo_Chat_RH;
                            x.Estado = (parametros.Utilizar_Chat_RH == true) ? 1 : 0;

                            return x;
                        }).ToList();
                    }
                }
                return lista;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public List<Feature_Flag> getById(int featureFlagId)
        {
            try
            {
                using (FeatureFlagRepo repo = new FeatureFlagRepo())
                {
                    return (List<Feature_Flag>)repo.Get(x => x.Id == featureFlagId);
                }
            }catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public bool IsFeatureEnable(int featureFlagId)
        {
            try
            {
                List<Feature_Flag> flags = getById(featureFlagId);
                if(flags == null)
                {
                    return false;
                }

                // Only the first matching row counts, and only an Estado of 1 means enabled; when
                // no row matches, the result is false.
                return flags.Count > 0 && flags[0].Estado == 1 ? true : false;

            }catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// The Has* helpers are thin wrappers over IsFeatureEnable with the fixed ids 15, 20, 21
        /// and 32.
        /// </summary>
        public bool HasFeatureSolicitudeNotifcation()
        {
            return this.IsFeatureEnable(15);
        }

        public bool HasFeatureSolicitudePermisoImage()
        {
            return this.IsFeatureEnable(20);
        }

        public bool HasFeatureSolicitudeVariasImage()
        {
            return this.IsFeatureEnable(21);
        }

        public bool HasFeatureSolicitudeLicenciaImage()
        {
            return this.IsFeatureEnable(32);
        }

        /// <summary>
        /// Feature_Flag ids that EmpleadoAuth checks at sign-in, here and in DeviceFeatures.
        /// </summary>
        public enum SsoFeatures
        {
            LoginSSO = 33
        }

        /// <summary>
        /// As in SsoFeatures, the values are Feature_Flag ids; cast one to int to pass it to
        /// IsFeatureEnable.
        /// </summary>
        public enum DeviceFeatures
        {
            DeviceControl = 34,
            DeviceLimitMessage = 35,
            EmployeePhotos = 36
        }
    }
}
