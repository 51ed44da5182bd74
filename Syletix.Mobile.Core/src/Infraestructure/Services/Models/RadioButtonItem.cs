/*
 * Plain data holder for one radio option's caption, value and enabled state.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class RadioButtonItem
    {
        public string Caption { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// New items start enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;
    }
}
