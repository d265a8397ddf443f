/*
 * Async identity contract: a registration check that returns a flag, plus authentication.
 */
using System.Threading.Tasks;

namespace AlneTra.Services.Identity
{
    internal interface IIdentityService
    {
        Task<bool> VerifyRegistration();
        Task Authenticate();
    }
}
