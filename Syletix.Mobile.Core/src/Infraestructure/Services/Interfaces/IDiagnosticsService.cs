/*
 * SendDiagnostics takes no input, plus the shared IBaseService members.
 */
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IDiagnosticsService : IBaseService
    {
        Task SendDiagnostics();
    }
}
