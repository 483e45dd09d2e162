/*
 * Tests ChatUseCase against chats_autoservicio rows for employee 7. Each row is one message,
 * inserted one hour apart, with text "m" followed by its hour. One test checks the latest-messages
 * list; the other checks the unread-reply count and marking replies read.
 */
using System.Linq;
using TalbeLio.Repository.use_case.chat;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The employee's chat with HR: the latest messages and the replies not read yet.
    /// </summary>
    public class ChatRulesTests
    {
        public ChatRulesTests()
        {
            TestDb.Clear();
        }

        /// <summary>
        /// hora shifts the message time by that many hours, so a higher hora is a later message.
        /// activo is stored in estatus and leida in respuesta_leida.
        /// </summary>
        static void Mensaje(int hora, bool activo, string respuesta = null, bool? leida = null)
        {
            TestDb.Exec(@"INSERT INTO chats_autoservicio (fecha_hora, id_empleado, mensaje_empleado, respuesta_rrhh, fecha_hora_rrhh, estatus, respuesta_leida)
                          VALUES (timestamp '2024-01-01' + @p0 * interval '1 hour', 7, @p1, @p2, timestamp '2024-01-02', @p3, @p4)", hora, "m" + hora, respuesta, activo, leida);
        }

        [Fact]
        public void DeletedMessagesLeaveTheTenLatestLiveOnes()
        {
            foreach (var hora in Enumerable.Range(1, 15))
            {
                // Hours 1 to 12 are live and 13 to 15 are deleted. The ten latest live messages
                // are hours 3 to 12, and they are expected oldest first.
                Mensaje(hora, activo: hora <= 12);
            }

            var mensajes = new ChatUseCase().getLastMessages(7);

            Assert.Equal("10:m3:m12", $"{mensajes.Count}:{mensajes.First().Mensaje}:{mensajes.Last().Mensaje}");
        }

        [Fact]
        public void UnreadRepliesAreNewUntilRead()
        {
            Mensaje(1, true, "Listo", leida: false);
            Mensaje(2, true, "Hecho", leida: false);
            Mensaje(3, true, "Visto", leida: true);
            var chat = new ChatUseCase();

            // Two replies are unread and one is read. After updateMessageRead, no reply counts as
            // new.
            Assert.Equal(2, chat.hasNewMessage(7).count);
            chat.updateMessageRead(7);
            Assert.False(chat.hasNewMessage(7).hasNewMessage);
        }
    }
}
