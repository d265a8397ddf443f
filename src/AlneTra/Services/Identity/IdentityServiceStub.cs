/*
 * Identity service whose Authenticate throws NotImplementedException and whose VerifyRegistration
 * always returns false after a fixed delay.
 */
using System;
using System.Threading.Tasks;

namespace AlneTra.Services.Identity
{
    internal class IdentityServiceStub : IIdentityService
    {
        public Task Authenticate()
        {
            throw new NotImplementedException();
        }

        public async Task<bool> VerifyRegistration()
        {
            await Task.Delay(1337);
            return false;
        }
    }
}
