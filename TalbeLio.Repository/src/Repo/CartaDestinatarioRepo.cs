/*
 * Repository for Destinatarios_Cartas_Certificacion rows; the constructor gives each instance its
 * own new TalbeLioDb as the inherited contexto.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;


namespace TalbeLio.Repository.Repo
{
    public class CartaDestinatarioRepo : TalbeLio.Utility.UnitWork.Repository<Destinatarios_Cartas_Certificacion>, ICartaDestinatarioRepo
    {

        public CartaDestinatarioRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
