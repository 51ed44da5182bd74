/*
 * States of a checklist detail, with explicit values 0 to 2 so stored integers stay fixed.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public enum DetailChecklistState
    {
        Unrealized = 0,
        Realized = 1,
        Canceled = 2
    }
}
