/*
 * How a service runs; the members take implicit values 0, 1 and 2.
 */
namespace SyleBex.Services
{
    public enum ServiceExecutionMode
    {
        Query,
        Synchronization,
        Command
    }
}
