/*
 * Calls NotificationHelper.SaveToken directly to check that it purges stale tokens and refuses
 * missing input. Each test starts from a cleared database.
 */
using System;
using TalbeLio.Repository.Repo;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// NotificationHelper.SaveToken keeps one row per device and purges stale tokens.
    /// </summary>
    public class FcmTokenRulesTests
    {
        public FcmTokenRulesTests()
        {
            TestDb.Clear();
        }

        static void Token(string device, int diasAtras)
        {
            // The token text is "token-" plus the device id, and the timestamp is set diasAtras
            // days before now. Every row belongs to employee 9.
            TestDb.Exec("INSERT INTO fcm_token (idcompania, idempleado, token, deviceuid, timestamp) VALUES (1, 9, 'token-' || @p0, @p0, now() - @p1 * INTERVAL '1 day')", device, diasAtras);
        }

        [Fact]
        public void SavePurgesTokensOlderThanSixtyDays()
        {
            // 61 days is past the sixty-day limit and 59 is not. Employee 7's save purges employee
            // 9's stale row, so the purge is not limited to the saving employee.
            Token("viejo", 61);
            Token("reciente", 59);

            Assert.True(new NotificationHelper().SaveToken(1, 7, "token-nuevo", "nuevo"));

            Assert.Equal("nuevo reciente", TestDb.Scalar("SELECT string_agg(deviceuid, ' ' ORDER BY deviceuid) FROM fcm_token"));
        }

        [Fact]
        public void SaveRefusesMissingCompanyEmployeeOrToken()
        {
            var helper = new NotificationHelper();

            // A zero company, a zero employee and an empty token each throw a plain Exception with
            // its own message.
            Assert.Equal("Debe especificar el ID de empresa", Assert.Throws<Exception>(() => helper.SaveToken(0, 7, "t", "d")).Message);
            Assert.Equal("Debe especificar el ID del empleado", Assert.Throws<Exception>(() => helper.SaveToken(1, 0, "t", "d")).Message);
            Assert.Equal("Debe especificar el token del dispositivo", Assert.Throws<Exception>(() => helper.SaveToken(1, 7, "", "d")).Message);
        }
    }
}
