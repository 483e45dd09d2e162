/*
 * Lists every letter recipient. It reads all rows from CartaDestinatarioRepo and maps each row's
 * id and name into a CartaDestinatarioResponse, keeping the order the repository returns. An empty
 * table gives an empty list. Any failure is rethrown wrapped in DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TalbeLio.Repository.use_case.certificado.Carta
{
    public class CartaDestinatarios
    {
        public List<CartaDestinatarioResponse> GetAll()
        {
            try
            {
                List<CartaDestinatarioResponse> certificacionesCartas = new List<CartaDestinatarioResponse>();
                using (var repo = new CartaDestinatarioRepo())
                {
                    var destinatarios = repo.GetList();
                    foreach(var destinatario in destinatarios)
                    {
                        certificacionesCartas.Add(new CartaDestinatarioResponse
                        { 
                            Id = destinatario.Id_Destinatario,
                            Nombre = destinatario.Nombre_Destinatario
                        });
                    }

                    // Returning inside the using still disposes the repository once the list is
                    // built.
                    return certificacionesCartas;
                }
            }
            catch (Exception ex)
            {
                throw new Utility.CustomException.DomainException(ex);
            }
        }
    }
}
