namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Result of a picker screen; a null DialogResultDto means the picker was cancelled.
    /// </summary>
    public class DialogResultDto<T>
    {
        public T Result { get; set; }
    }
}
