/*
 * Error categories are numbered explicitly from 1, so zero names no member.
 */
namespace AlneTra.Models
{
    public enum ErrorTypes
    {
        GlobalError = 1,
        ModelStateError = 2,
        AuthorizationFail = 3,
        NotFoundMethod = 4
    }
}
