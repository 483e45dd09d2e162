/*
 * Repository over ChatView records; each instance's constructor assigns a fresh TalbeLioDb to the
 * inherited contexto field.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;
using System.Security.Cryptography;

namespace TalbeLio.Repository.Repo
{
    public class ChatViewRepo : Repository<ChatView>, IChatViewRepo
    {
        public ChatViewRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
