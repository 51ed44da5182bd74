namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    /// <summary>
    /// A maintenance task. A task with a MeasurementUnit asks for a measured value, judged against
    /// the three bounds; MotherTask is the task it depends on.
    /// </summary>
    public class TaskDto : EntityDto
    {
        public bool AdmitsSupplies { get; set; }

        public bool AllowSingleAnswer { get; set; }

        public bool? IsPreviousTask { get; set; }

        public ParameterDto MeasurementUnit { get; set; }

        public double? LowerBound { get; set; }

        public double? MediumBound { get; set; }

        public double? UpperBound { get; set; }

        public TaskDto MotherTask { get; set; }
    }
}
