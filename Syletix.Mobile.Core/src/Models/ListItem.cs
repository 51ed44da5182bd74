/*
 * Holds one list entry's id, texts, price and image bytes; its string form is just its
 * Description.
 */
namespace Syletix.Mobile.Core.Models
{
    public class ListItem
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
        public string Price { get; set; }
        public byte[] Image { get; set; }
        public override string ToString()
        {
            return Description;
        }
    }
}
