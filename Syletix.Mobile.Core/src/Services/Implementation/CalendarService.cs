/*
 * Keeps a local copy of the server's task reminders and reads it back as list items. Synchronize
 * downloads the reminders, replaces the repository rows, then raises local notifications worded
 * with the label text. GetReminders only reads the repository, so it shows what the last
 * successful sync stored.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar;
using Syletix.Mobile.Core.Localization;
using SyleBex.Services;
using Shiny.Notifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class CalendarService : BaseService, ICalendarService
    {
        private readonly ICalendarRepository _calendarRepository;
        private readonly ILabelRepository _labelRepository;
        private readonly Syletix.Mobile.Core.Infraestructure.Services.Interfaces.INotificationService _notificationService;

        public CalendarService(ICalendarRepository calendarRepository, Syletix.Mobile.Core.Infraestructure.Services.Interfaces.INotificationService notificationService, ILabelRepository labelRepository)
        {
            _calendarRepository = calendarRepository;
            _notificationService = notificationService;
            _labelRepository = labelRepository;
        }


        public async Task<List<CalendarListItem>> GetReminders()
        {
            return await ExecuteService(async () =>
            {
                // Every stored row is mapped to a list item, so an empty table gives an empty
                // list.
                return (await _calendarRepository.GetAll()).Select(s => s.MapToListItem()).ToList();

            }, ServiceExecutionMode.Query);
        }

        /// <summary>
        /// As the asset and group syncs, the local reminders are cleared only once the download
        /// has come back, so a failed request keeps them.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var client = BuildRestClientService<ICalendarRestService>();

                var token = await GetToken();
                var reminders = await client.GetReminders(token);

                // Removal comes before insertion, so if the insert fails the table stays empty
                // until the next sync.
                await _calendarRepository.RemoveAll();
                await _calendarRepository.InsertList(reminders.Select(s => s.MapToDomain()));

                // Local Notification
                var labels = await _labelRepository.Get();
                // One local notification is raised for each downloaded reminder on every sync, so
                // repeat syncs raise the same reminders again.
                foreach (var reminder in reminders)
                {
                    // Sends are awaited one at a time, so a send that throws stops the remaining
                    // notifications after the table has already been replaced.
                    await _notificationService.Send(new Shiny.Notifications.Notification
                    {
                        Title = String.Format(AppResources.TaskReminders, labels.Tasks),
                        Message = String.Format(AppResources.TaskReminderFor, reminder.Task, reminder.Asset),
                        Payload = new Dictionary<string, string> { { "category", "TASK_REMINDER" } }
                    });
                }



                // True is returned only after all reminders have been stored and notified.
                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }
    }
}
