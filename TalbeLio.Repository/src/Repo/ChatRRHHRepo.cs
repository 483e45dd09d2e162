/*
 * Repository for Chats_Autoservicio rows; its constructor sets the inherited contexto to a new
 * TalbeLioDb per instance.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;
using System.Security.Cryptography;

namespace TalbeLio.Repository.Repo
{
    public class ChatRRHHRepo : Repository<Chats_Autoservicio>, IChatRRHHRepo
    {
        public ChatRRHHRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
