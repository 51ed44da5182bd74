using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class AssetDto : EntityDto
    {
        public LayoutDto Layout { get; set; }

        public bool RecordReadings { get; set; }

        public DateTime CreatedDate { get; set; }

        public string TypeDescription => Type?.Description;
    }
}
