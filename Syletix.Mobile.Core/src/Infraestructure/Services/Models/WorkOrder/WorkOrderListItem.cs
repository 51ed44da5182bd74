/*
 * A row in the work-order list. Counts of tasks and complementary tasks, the close date, time
 * history and sync state together choose a state mark and a colour. The two properties test the
 * same conditions in the same order, so a mark and its colour always correspond. An unsynchronized
 * order is always shown as new, "N", in the first colour.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderListItem
    {
        public int Id { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// A positive number shows as the Num text followed by the number, for example 12. Zero or
        /// a negative number shows the New text.
        /// </summary>
        public string NumberString
        {
            get
            {
                if (Number > 0)
                    return $"{AppResources.Num} {Number}";
                return AppResources.New;
            }
        }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// This formatting comes from the ToShortRelativeFormat extension.
        /// </summary>
        public string Date => CreatedDate.ToShortRelativeFormat();
        public string Type { get; set; }
        public string Layout { get; set; }
        public string Assets { get; set; }
        public string AssetTypes { get; set; }
        public string StateDescription { get; set; }
        public bool HasTimeHistory { get; set; }
        public int TasksAmount { get; set; }
        public int RealizedTasks { get; set; }
        public int ComplementaryTasksAmount { get; set; }
        public int RealizedComplementaryTasks { get; set; }
        public DateTime? CloseDate { get; set; }
        public string Details { get; set; }
        /// <summary>
        /// Nothing in the state logic reads this list. State uses only the counts.
        /// </summary>
        public IList<WorkOrderTaskDto> Tasks { get; set; }
        public SynchronizationState SynchronizationState { get; set; }
        /// <summary>
        /// The checks run in order and the first match wins. For a synchronized order with 4 of 4
        /// tasks realized and no close date, 2 of 2 complementary tasks gives "F" and 1 of 2 gives
        /// "S". With a close date and 2 of 2 it gives "C", but with 1 of 2 it gives "S", because
        /// the complementary check comes before the closed check. With time history, no close date
        /// and 3 of 4 tasks realized, it gives "❚❚".
        /// </summary>
        public string State
        {
            get
            {
                // "N" is kept whenever the order is not synchronized.
                var state = "N";
                // This comes first, so an order that is unfinished, not closed and has time
                // history shows the pause mark before any other synchronized state.
                if (SynchronizationState.Equals(SynchronizationState.Synchronized) && HasTimeHistory && !CloseDate.HasValue && TasksAmount != RealizedTasks)
                    state = "❚❚";
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == 0)
                    state = "S";
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == RealizedTasks
                    && !CloseDate.HasValue && ComplementaryTasksAmount == RealizedComplementaryTasks)
                    state = "F";
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == RealizedTasks && ComplementaryTasksAmount != RealizedComplementaryTasks)
                    state = "S";
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == RealizedTasks && CloseDate.HasValue)
                    state = "C";
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                    state = "S";
                return state;
            }
        }
        /// <summary>
        /// Each branch here matches the branch at the same position in State, with the same
        /// conditions in the same order. If State changes, change this too, or marks and colours
        /// will disagree.
        /// </summary>
        public Color StateColor
        {
            get
            {
                // This is the colour for unsynchronized orders, paired with "N".
                var color = Color.FromArgb(241, 99, 100); //new
                if (SynchronizationState.Equals(SynchronizationState.Synchronized) && HasTimeHistory && !CloseDate.HasValue && TasksAmount != RealizedTasks)
                    color = Color.FromArgb(103, 191, 116); //stopped
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == 0)
                    color = Color.FromArgb(103, 191, 116); //synchronized
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == RealizedTasks
                    && !CloseDate.HasValue && ComplementaryTasksAmount == RealizedComplementaryTasks)
                    color = Color.FromArgb(255, 209, 26); //finished
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == RealizedTasks && ComplementaryTasksAmount != RealizedComplementaryTasks)
                    color = Color.FromArgb(103, 191, 116); //synchronized
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized) && TasksAmount == RealizedTasks && CloseDate.HasValue)
                    color = Color.FromArgb(32, 147, 205); //closed
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                    color = Color.FromArgb(103, 191, 116); //synchronized
                return color;
            }
        }
    }
}
