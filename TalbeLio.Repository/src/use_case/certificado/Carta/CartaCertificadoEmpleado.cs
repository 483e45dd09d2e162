/*
 * Produces an employee certification letter as a PDF. Generar loads the employee and reads the
 * company's Parametros_Generales by the employee's Compania_Interna. It then checks those
 * parameters and the letter limits, parses the company's JSON page template, fetches letter data
 * from FN_EmpleadoDatosCarta and fills the body from one of four text templates. After that a
 * Logs_cartas_empleo entry is saved: its verification code and date feed the QR text, and its
 * Id_Carta becomes the reference. Header, footer and extra placeholders are filled last, so text
 * injected by InjectQR also passes through them. Any failure leaves as DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.Date;
using TalbeLio.Utility.Parameter.General;
using TalbeLio.Utility.PDF;
using TalbeLio.Utility.PDF.Template;
using TalbeLio.Utility.UUID;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace TalbeLio.Repository.use_case.certificado.Carta
{
    public class CartaCertificadoEmpleado
    {
        /// <summary>
        /// Idioma must be exactly "EN" for English; any other value, including "en" or null, gives
        /// Spanish. A DestinoId above 0 selects the addressed texts, otherwise the
        /// to-whom-it-may-concern ones.
        /// </summary>
        public CartaResponse Generar(CartaRequest request)
        {
            try
            {
                var resources = new List<PdfResource>();
                bool isEnglish = request.Idioma == "EN";
                bool useQR;
                bool isShowDestination;

                Empleados empleado = GetEmpleado(request.EmpleadoId);

                string template;
                string urlQR;
                Parametros_Generales parametros;

                using (var parametrosRepo = new ParametroGeneralesRepo())
                {
                    // ValidateGeneration must run before any field of parametros is read, because
                    // it is what rejects a null row.
                    parametros = parametrosRepo.GetFisrtDefault(x => x.Compania_Codigo == empleado.Compania_Interna);
                    ValidateGeneration(parametros, request);
                    // A null template throws here; an empty or blank one passes and is rejected
                    // later by GetTemplate.
                    template = parametros.Carta_Template ?? throw new DomainException("Debe configurar el template de la carta.");
                    isShowDestination = parametros.Destinatario_Abierto_En_Cartas_Certificacion_Autogeneradas ?? false;
                    // A missing verification link becomes "", which makes InjectQR leave the
                    // template untouched even when Carta_Usa_QR is set.
                    urlQR = parametros.Link_Verificacion_Carta_Empleado ?? "";
                    useQR = parametros.Carta_Usa_QR ?? false;
                    AddCompanyResources(parametros, resources, useQR);
                }

                // A null DestinoNombre stays null and renders as an empty title inside the <b>
                // tags.
                string destinatarioTitulo = request.DestinoNombre?.ToUpper();

                if (isShowDestination)
                {
                    // With the open-destination flag set the heading is underlined, so "bank"
                    // becomes "<u>BANK</u>".
                    destinatarioTitulo = $"<u>{destinatarioTitulo}</u>";
                }

                var templatePdf = GetTemplate(template);

                var empleadoDatosCarta = GetEmpleadoData(
                         empleadoId: request.EmpleadoId,
                         isDirect: request.DestinoId > 0,
                         isEnglish: isEnglish,
                         tipoSalario: request.SalarioTipo,
                         cartaDireccion: request.Direccion);

                templatePdf.Body.Text = BuildTextWithData(parametros: parametros, empleadoDatosCarta: empleadoDatosCarta, isDirect: request.DestinoId > 0, isEnglish: isEnglish);

                // Guardar log y generar QR: only once the template, the employee's data and the
                // letter text are there, so a letter that cannot be built uses no log entry.
                var log = SaveLog(request, request.DestinoNombre?.ToUpper());

                // The reference sent back is this Id with an "A" prefix, so Id_Carta 42 gives
                // "A42".
                var idCarta = log.Id_Carta;

                // Must follow SaveLog, because the QR text needs the log's verification code and
                // timestamp.
                InjectQR(templatePdf, useQR, urlQR, log);

                // The title copies Body's font size, so the destination heading matches the letter
                // text.
                templatePdf.Title = new PdfText
                {
                    Text = $"<b>{destinatarioTitulo}</b>",
                    Align = "center",
                    FontSize = templatePdf.Body.FontSize
                };

                // Runs after InjectQR, so Extra[0]'s QR text is also passed through GenerarCarta.
                SetEmpleadoData(templatePdf, empleadoDatosCarta);

                var pdf = PdfHelper.Generate(templatePdf, resources, destinatarioTitulo);

                return new CartaResponse
                {
                    CartaId = idCarta,
                    CartaRefencia = $"A{idCarta}",
                    CartaPDF = pdf
                };
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        //Utils
        private PdfTemplate GetTemplate(string jsonTemplate)
        {
            if (string.IsNullOrWhiteSpace(jsonTemplate))
            {
                throw new DomainException("La plantilla PDF está vacía.");
            }

            try
            {
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                    ReadCommentHandling = JsonCommentHandling.Skip,
                    AllowTrailingCommas = true
                };

                var data = JsonSerializer.Deserialize<PdfTemplate>(jsonTemplate, options);
                return data ?? throw new DomainException("No se pudo deserializar la plantilla.");
            }
            catch (Exception ex)
            {
                throw new DomainException("El formato de la plantilla (JSON) es incorrecto. Verifique la estructura.",
                    ex
                );
            }
        }

        /// <summary>
        /// Matches on Codigo_Empleado alone, with no company filter; a missing employee throws
        /// DomainException with the ID in the message.
        /// </summary>
        private Empleados GetEmpleado(int empleadoId)
        {
            using var empleadoRepo = new EmpleadoRepo();
            return empleadoRepo.GetFisrtDefault(x => x.Codigo_Empleado == empleadoId)
                ?? throw new DomainException($"El empleado ID {empleadoId} especificado no existe.");
        }

        /// <summary>
        /// Checks run in this order: parameters present; destination named unless the company
        /// allows an open destination; then the daily, weekly and monthly limits. A limit applies
        /// only when its configured value is above 0. For example, Limite_Carta_Empleado_Semanal =
        /// 2 with PuedeGenerarSemanal = 0 throws the weekly message, while a null or 0 limit
        /// ignores the flag.
        /// </summary>
        private void ValidateGeneration(Parametros_Generales parametros, CartaRequest request)
        {
            if (parametros == null)
            {
                throw new DomainException("No existen parámetros configurados para la empresa.");
            }

            if ((parametros.Destinatario_Abierto_En_Cartas_Certificacion_Autogeneradas ?? false) == false && string.IsNullOrWhiteSpace(request.DestinoNombre))
            {
                throw new DomainException("Debe especificar el destinatario.");
            }

            var limitRepo = new LimiteCartasEmpleadoRepo();
            // A null Compania_Codigo is passed to the limit function as 0.
            var limites = limitRepo.GetLimitByEmployee(parametros.Compania_Codigo ?? 0, request.EmpleadoId);

            if ((parametros.Limite_Carta_Empleado_Diario ?? 0) > 0 && limites.PuedeGenerarDiario == 0)
            {
                // Plain Exceptions thrown here are wrapped into DomainException by Generar's
                // catch.
                throw new Exception("Ha alcanzado el límite diario de cartas");
            }

            if ((parametros.Limite_Carta_Empleado_Semanal ?? 0) > 0 && limites.PuedeGenerarSemanal == 0)
            {
                throw new Exception("Ha alcanzado el límite semanal de cartas");
            }

            if ((parametros.Limite_Carta_Empleado_Mensual ?? 0) > 0 && limites.PuedeGenerarMensual == 0)
            {
                throw new Exception("Ha alcanzado el límite mensual de cartas");
            }
        }

        /// <summary>
        /// Language goes to the function as "EN" or "ES". Only the first returned row is used, and
        /// no row throws. A null tipoSalario fails at ToString and also ends as DomainException.
        /// </summary>
        private FN_EmpleadoDatosCarta_Result GetEmpleadoData(int empleadoId, bool isDirect, bool isEnglish, string tipoSalario, string cartaDireccion)
        {
            try
            {
                FN_EmpleadoDatosCarta_Result? empleadoDatosCarta = null;

                using (var ctx = new TalbeLioDb())
                {
                    empleadoDatosCarta = ctx.FN_EmpleadoDatosCarta(empleadoId, isEnglish ? "EN" : "ES", tipoSalario.ToString(), cartaDireccion).FirstOrDefault();
                }

                if (empleadoDatosCarta == null)
                {
                    throw new Exception("No se encontraron datos para el empleado especificado.");
                }

                return empleadoDatosCarta;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }


        /// <summary>
        /// Picks one of four company texts: English or Spanish, addressed or
        /// to-whom-it-may-concern; isEnglish true and isDirect false uses
        /// Carta_A_Quien_Pueda_Interesar_Ingles. GenerarCarta resolves [Campo == 'Valor']? {a} :
        /// {b} conditionals before {Campo} placeholders, and unknown fields print "-".
        /// </summary>
        private string BuildTextWithData(
            Parametros_Generales parametros,
            FN_EmpleadoDatosCarta_Result empleadoDatosCarta,
            bool isDirect,
            bool isEnglish)
        {
            var plantillaTexto = isEnglish
                ? (isDirect ? parametros.Carta_Dirigido_A_Ingles : parametros.Carta_A_Quien_Pueda_Interesar_Ingles)
                : (isDirect ? parametros.Carta_Dirigido_A_Espanol : parametros.Carta_A_Quien_Pueda_Interesar_Espanol);

            if (string.IsNullOrWhiteSpace(plantillaTexto))
            {
                throw new DomainException("Debe definir el contenido de la carta.");
            }

            return CartasContenidoGenerador.GenerarCarta(empleadoDatosCarta, plantillaTexto);
        }




        /// <summary>
        /// Rewrites each non-empty Text in place; null or empty lists and items are skipped, so
        /// template sections may be absent.
        /// </summary>
        private void ReplaceTextPlaceholders(List<PdfItem> items, FN_EmpleadoDatosCarta_Result empleadoData)
        {
            if (items == null || items.Count == 0) return;

            foreach (var item in items)
            {
                if (!string.IsNullOrEmpty(item.Text))
                {
                    item.Text = CartasContenidoGenerador.GenerarCarta(empleadoData, item.Text);
                }
            }
        }

        private void SetEmpleadoData(PdfTemplate template, FN_EmpleadoDatosCarta_Result empleadoData)
        {
            ReplaceTextPlaceholders(template.Header, empleadoData);
            ReplaceTextPlaceholders(template.Footer, empleadoData);
            ReplaceTextPlaceholders(template.Extra, empleadoData);
        }

        private Logs_cartas_empleo SaveLog(CartaRequest request, string? destinatario)
        {
            using var logRepo = new LogCartasEmpleoRepo();
            var log = logRepo.SaveLog(empleadoId: request.EmpleadoId, to: destinatario, ip: request.DeviceIp);

            if (log == null)
            {
                throw new Exception("No se pudo registrar la carta correctamente.");
            }

            return log;
        }

        /// <summary>
        /// The logo entry is always added, even when Logo_Empresa is null; stamp and signature are
        /// added only when present, and the qr entry carries no image.
        /// </summary>
        private void AddCompanyResources(Parametros_Generales parametros, List<PdfResource> resources, bool useQR)
        {
            resources.Add(new PdfResource
            {
                Name = "logo",
                Image = parametros.Logo_Empresa
            });

            if (parametros.Sello != null)
            {
                resources.Add(new PdfResource
                {
                    Name = "stamp",
                    Image = parametros.Sello
                });
            }

            if (parametros.Firma != null)
            {
                resources.Add(new PdfResource
                {
                    Name = "signature",
                    Image = parametros.Firma
                });
            }

            if (useQR)
            {
                resources.Add(new PdfResource
                {
                    Name = "qr",
                    Image = null
                });
            }

        }

        /// <summary>
        /// Leaves the template unchanged unless QR is on, Extra has an item and the link is
        /// non-blank. Otherwise Extra[0].Text becomes the link plus the verification code, then "|"
        /// and an HTML block with the date as dd-MM-yyyy and a 12-hour hh:mm tt time. For example,
        /// link L and code K give "LK|&lt;strong&gt;Fecha de Generación:&lt;/strong&gt; &lt;br&gt;
        /// " followed by the date and time.
        /// </summary>
        private void InjectQR(PdfTemplate template, bool useQR, string? urlQR, Logs_cartas_empleo log)
        {
            if (!useQR) return;

            if (template.Extra == null || template.Extra.Count == 0) return;

            if (string.IsNullOrWhiteSpace(urlQR))
            {
                return;
            }

            // log.Fecha is set by SaveLog, so the DateTime.Now fallback applies only when it is
            // null.
            string fecha = DateHelper.Format(log.Fecha ?? DateTime.Now, "dd-MM-yyyy");
            string hora = DateHelper.Format(log.Fecha ?? DateTime.Now, "hh:mm tt");

            template.Extra[0].Text = urlQR + log.Codigo_Verificacion_Carta + "|<strong>Fecha de Generación:</strong> <br> " + fecha + " <br> " + hora;
        }
    }
}
