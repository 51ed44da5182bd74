using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.AudioRecorder;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using SyleBex.ViewModel;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    /// <summary>
    /// Attachments of a work request or a task: lists them, adds photos and audio recordings,
    /// opens them and removes new ones (with undo). It works on the entity's own Attachments list,
    /// so the entity's save stores what was added here (new items have an id of 0 or less).
    /// </summary>
    public class AttachmentsViewModel : BaseViewModel<IAttachableEntityDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IAttachmentService _attachmentService;
        private readonly IFileManagerService _fileManagerService;
        private readonly Dictionary<int, (int Index, AttachmentDto Item)> _removed = new Dictionary<int, (int Index, AttachmentDto Item)>();
        private IAttachableEntityDto _entity;
        private Task<string> _recording;

        public ObservableCollection<AttachmentDto> Items { get; set; } = new ObservableCollection<AttachmentDto>();

        public bool IsRecording { get; set; }

        /// <summary>
        /// Null until the first recording starts.
        /// </summary>
        public AudioRecorderService Recorder { get; private set; }

        public AttachmentsViewModel(IMvxNavigationService navigationService, IAttachmentService attachmentService)
        {
            _navigationService = navigationService;
            _attachmentService = attachmentService;
            // The subclasses pass only these two services, so the file manager comes from the container.
            _fileManagerService = Mvx.IoCProvider.Resolve<IFileManagerService>();
        }

        /// <summary>
        /// Only attachments not stored yet can be swiped away, and only while the entity can be edited:
        /// removing a stored one would not delete it.
        /// </summary>
        public override void Prepare(IAttachableEntityDto parameter)
        {
            _entity = parameter;
            foreach (var item in _entity.Attachments)
            {
                item.CanBeSwiped = item.CanBeSwipedLeft = _entity.CanEdit && item.Id <= 0;
            }
            Items = new ObservableCollection<AttachmentDto>(_entity.Attachments);
        }

        /// <summary>
        /// Starts a recording while the record button is held; StopRecordAudio adds it.
        /// </summary>
        public IMvxAsyncCommand AttachAudio => new MvxAsyncCommand(async () =>
        {
            if (!_entity.CanEdit)
                return;

            if (await Utils.CheckAndRequestPermissionAsync(new Permissions.Microphone()) != PermissionStatus.Granted)
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }

            Recorder ??= new AudioRecorderService { StopRecordingOnSilence = false };
            _recording = await Recorder.StartRecording();
            IsRecording = true;
            await RaisePropertyChanged(() => IsRecording);
        });

        public IMvxAsyncCommand StopRecordAudio => new MvxAsyncCommand(async () =>
        {
            if (Recorder == null || !Recorder.IsRecording)
                return;

            await Recorder.StopRecording();
            var path = await _recording;
            IsRecording = false;
            await RaisePropertyChanged(() => IsRecording);

            if (!string.IsNullOrEmpty(path))
                await ResponseBuilder.ExecuteAsync(() => Add($"AUD_{DateTime.Now:yyyyMMdd_HHmmss}{Path.GetExtension(path)}", path));
        });

        /// <summary>
        /// Opens the file with the device's viewer: a new attachment from its own bytes, a stored one
        /// through the attachment service (local copy or download).
        /// </summary>
        public IMvxAsyncCommand<AttachmentDto> ItemSelectedCommand => new MvxAsyncCommand<AttachmentDto>(async item =>
        {
            await ResponseBuilder.ExecuteAsync(async () =>
            {
                var path = item.Data != null
                    ? await _fileManagerService.Write(item.Name, item.Data)
                    : (await _attachmentService.Download(item.Id)).FilePath;

                await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(path) });
            });
        });

        /// <summary>
        /// Takes the item out of the list and of the entity; it is kept by id for UndoCommand.
        /// </summary>
        public IMvxCommand<int> RemoveItemCommand => new MvxCommand<int>(index =>
        {
            if (index < 0 || index >= Items.Count)
                return;

            var item = Items[index];
            Items.RemoveAt(index);
            _entity.Attachments.Remove(item);
            _removed[item.Id] = (index, item);
        });

        public IMvxCommand<int> UndoCommand => new MvxCommand<int>(id =>
        {
            if (!_removed.TryGetValue(id, out var removed))
                return;

            _removed.Remove(id);
            Items.Insert(Math.Min(removed.Index, Items.Count), removed.Item);
            _entity.Attachments.Add(removed.Item);
        });

        /// <summary>
        /// Adds the file at filePath as a new attachment of the entity. New ids count down from 0,
        /// so every new item has its own id for undo.
        /// </summary>
        private async Task Add(string name, string filePath)
        {
            var data = await _fileManagerService.Read(filePath);
            var lowestId = _entity.Attachments.Concat(_removed.Values.Select(r => r.Item)).Select(a => a.Id).DefaultIfEmpty(1).Min();
            var attachment = new AttachmentDto
            {
                Id = Math.Min(lowestId - 1, 0),
                Name = name,
                FileType = MimeTypeMap.GetMimeType(Path.GetExtension(name)),
                FileSize = data.Length,
                Data = data,
                Date = DateTime.Now,
                EntityId = _entity.EntityId,
                EntityTypeId = (int)_entity.AttachableEntityType,
                State = SynchronizationState.New
            };

            _entity.Attachments.Add(attachment);
            Items.Add(attachment);
        }
    }
}
