/*
 * Carries a JSON payload made of a Guid, a list of integer request ids, optional group, task group
 * and supplier ids, and an internal flag.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class GenerateWorkOrderDto
    {
        [JsonPropertyName("id")]
        public Guid Id { get; set; }

        [JsonPropertyName("workRequestIds")]
        public List<int> WorkRequestIds {get;set;} = null!;

        [JsonPropertyName("groupId")]
        public int? GroupId { get; set; }

        [JsonPropertyName("tasksGroupId")]
        public int? TasksGroupId { get; set; }

        [JsonPropertyName("internal")]
        public bool Internal { get; set; }

        [JsonPropertyName("supplierId")]
        public int? SupplierId { get; set; }

    }
}
