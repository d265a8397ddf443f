/*
 * Async navigation contract: go back, close a modal, or go to a route string.
 */
using System.Threading.Tasks;

namespace AlneTra.Services.Routing
{
    public interface IRoutingService
    {
        Task GoBack();
        Task GoBackModal();
        Task NavigateTo(string route);
    }
}
