/*
 * A complementary task as sent back to the service. Task and staff are sent as references.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderComplementaryTaskPostDto
    {
        public int Id { get; set; }
        /// <summary>
        /// This is a plain bool, so the third state the display DTO can hold, null, cannot be sent.
        /// </summary>
        public bool Realized { get; set; }
        public bool Initial { get; set; }
        public EntityPostDto Task { get; set; }
        public bool SignatureRequired { get; set; }
        public EntityPostDto Staff { get; set; }
        /// <summary>
        /// The attachment goes in its upload form, with base64 data.
        /// </summary>
        public AttachmentPostDto Attachment { get; set; }
    }
}
