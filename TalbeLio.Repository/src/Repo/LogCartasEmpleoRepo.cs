/*
 * Records each generated employment letter in Logs_cartas_empleo and stamps it with a verification
 * code, working on the repository's own TalbeLioDb cast back from contexto. SaveLog writes the row
 * in two saves. The letter generator reads Id_Carta, Fecha and Codigo_Verificacion_Carta from the
 * returned entity.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.UnitWork;
using TalbeLio.Utility.UUID;
using System;

namespace TalbeLio.Repository.Repo
{
    public class LogCartasEmpleoRepo : Repository<Logs_cartas_empleo>, ILogCartasEmpleoRepo
    {
        public LogCartasEmpleoRepo()
        {
            this.contexto = new TalbeLioDb();
        }

        public Logs_cartas_empleo SaveLog(int empleadoId, string to, string ip)
        {
            try
            {
                TalbeLioDb ctx = (TalbeLioDb)this.contexto;

                var log = new Logs_cartas_empleo
                {
                    Fecha = DateTime.Now,
                    User_Id = empleadoId,
                    IP = ip,
                    Dirigido_A = to
                };

                ctx.Logs_cartas_empleo.Add(log);

                // The row is inserted here without a code; the code is set afterwards and written
                // by the second save, with the property marked modified on the tracked entry.
                ctx.SaveChanges();

                log.Codigo_Verificacion_Carta = UUIDHelper.GenerateUUIDv7_32();

                ctx.Entry(log)
                  .Property(x => x.Codigo_Verificacion_Carta)
                  .IsModified = true;

                ctx.SaveChanges();

                return log;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

    }
}
