using System.Globalization;
using System.Text.Json.Nodes;
using MvvmCross.Navigation;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.AssetLifeSheet;
using Syletix.Mobile.Core.ViewModels.Checklist;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Syletix.Mobile.Tests.Harness;
using Xamarin.Essentials;
using Xunit;
using ZXing.Mobile;

namespace Syletix.Mobile.Tests;

/// <summary>Checklists, vouchers, productivity news, reminders, life sheet, entity finder, attachments.</summary>
public class OtherTests
{
    private static async Task<ChecklistDetailsViewModel> OpenChecklist(AppHost host, int count = 1, int id = 1, int details = 2)
    {
        var list = await host.Open<ChecklistListViewModel>();
        await Steps.Until(() => list.Items?.Count == count, "the checklists");
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(c => c.Id == id));
        var checklist = await host.Views.Get<ChecklistDetailsViewModel>();
        await Steps.Until(() => checklist.Items.Count == details, "the checklist's first day");
        return checklist;
    }

    // The detail's grease, refused without a consumed quantity, then saved with 1.5; then the detail and the checklist.
    private static async Task SaveWithGrease(AppHost host, ChecklistDetailsViewModel checklist, ChecklistFeedbackViewModel feedback, Task feeding)
    {
        var supplying = feedback.ItemSelectedCommand.ExecuteAsync(Assert.Single(feedback.Supplies));
        var supply = await host.Views.Get<ChecklistSupplyViewModel>();
        await supply.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.Consumed), host.Alerts.Last());
        supply.Consumed = "1.5";
        await supply.SaveCommand.ExecuteAsync();
        await supplying;
        await feedback.SaveCommand.ExecuteAsync();
        await feeding;
        await checklist.SaveCommand.ExecuteAsync();
    }

    [Fact]
    public async Task ChecklistIsFilledInWithAnswersAndMeasurements()
    {
        // A device whose dates are written with dots.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        await using var host = await AppHost.SignedIn();
        var checklist = await OpenChecklist(host);
        Assert.Equal("01/06/2025", checklist.SelectedDate);

        var feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single(i => i.Task.Description == "Measure temperature"));
        var feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        Assert.True(feedback.ShowMeasurementValue);
        feedback.MeasurementValue = 65;
        await feedback.SaveCommand.ExecuteAsync();
        await feeding;

        feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single(i => i.Task.Description == "Inspect"));
        feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        await Steps.Until(() => feedback.Initialized, "the feedback");
        await host.Pick(feedback.FindAnswersCommand, "OK");
        feedback.Details = "Bearing noise";
        await feedback.SaveCommand.ExecuteAsync();
        await feeding;

        await checklist.ShowObservationsCommand.ExecuteAsync();
        var observations = await host.Views.Get<ChecklistObservationsViewModel>();
        await observations.Close.ExecuteAsync();

        await checklist.SaveCommand.ExecuteAsync();
        await Steps.Until(() => host.Views.Shown.OfType<ChecklistListViewModel>().Count() == 2, "the list after saving");
        var details = (await host.Server.Get("/api/mobile/v2/checklists"))[0]["details"].AsArray();
        Assert.Equal(65, (double)details.Single(d => (int)d["id"] == 2)["measurementValue"]);
        var inspected = details.Single(d => (int)d["id"] == 1);
        Assert.True((bool)inspected["realized"]);
        Assert.Equal("OK", (string)inspected["answers"][0]["description"]);
        Assert.Equal("Bearing noise", (string)inspected["details"]);

        // A second visit saves the detail's answer once.
        checklist = await OpenChecklist(host);
        feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single(i => i.Task.Description == "Inspect"));
        feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        await Steps.Until(() => feedback.Initialized, "the feedback");
        await feedback.SaveCommand.ExecuteAsync();
        await feeding;
        await checklist.SaveCommand.ExecuteAsync();
        await Steps.Until(() => host.Views.Shown.OfType<ChecklistListViewModel>().Count() == 4, "the list after saving again");
        inspected = (await host.Server.Get("/api/mobile/v2/checklists"))[0]["details"].AsArray().Single(d => (int)d["id"] == 1);
        Assert.Equal("OK", (string)Assert.Single(inspected["answers"].AsArray())["description"]);
    }

    [Fact]
    public async Task ChecklistDetailOffersTheSuppliesOfItsAssetPartAndTask()
    {
        // The sample's grease for the pump's motor, bound to the checklist's inspection.
        await using var host = await AppHost.SignedIn(editData: d => d["supplies"][3]["taskId"] = 1);
        var checklist = await OpenChecklist(host);
        var feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single(i => i.Task.Description == "Inspect"));
        var feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        await Steps.Until(() => feedback.Initialized, "the feedback");
        Assert.True(feedback.ShowSupplies);
        await SaveWithGrease(host, checklist, feedback, feeding);

        await Steps.Until(() => host.Views.Shown.OfType<ChecklistListViewModel>().Count() == 2, "the list after saving");
        var inspected = (await host.Server.Get("/api/mobile/v2/checklists"))[0]["details"].AsArray().Single(d => (int)d["id"] == 1);
        Assert.Equal(1.5, (double)inspected["supplies"][0]["consumed"]);
    }

    [Fact]
    public async Task ChecklistRefusedBySyncKeepsItsUnsentAnswersAndSuppliesWhenAnotherIsSaved()
    {
        // A second round of the same template; the grease is bound to the inspection.
        static void Data(JsonObject d)
        {
            d["supplies"][3]["taskId"] = 1;
            var other = d["checklists"]["1"][0].DeepClone();
            (other["id"], other["number"]) = (2, 2);
            foreach (var detail in other["details"].AsArray())
                (detail["id"], detail["checklistId"]) = ((int)detail["id"] + 2, 2);
            d["checklists"]["1"].AsArray().Add(other);
        }
        await using var host = await AppHost.SignedIn(editData: Data);
        Preferences.Set("connectionMode", "offline");
        var checklist = await OpenChecklist(host, count: 2);
        var feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single(i => i.Task.Description == "Inspect"));
        var feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        await Steps.Until(() => feedback.Initialized, "the feedback");
        await host.Pick(feedback.FindAnswersCommand, "OK");
        await SaveWithGrease(host, checklist, feedback, feeding);

        // Meanwhile the first round is withdrawn on the server; the second, saved from its screen, sends both.
        using var server = await Server.Start(Directory.CreateDirectory(Path.Combine(host.Folder, "withdrawn")).FullName, d =>
        {
            Data(d);
            d["checklists"]["1"].AsArray().RemoveAt(0);
        });
        Preferences.Set("apiUrl", server.Url);
        Preferences.Set("connectionMode", "online");
        checklist = await OpenChecklist(host, count: 2, id: 2);
        feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single(i => i.Task.Description == "Measure temperature"));
        feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        feedback.MeasurementValue = 65;
        await feedback.SaveCommand.ExecuteAsync();
        await feeding;
        await checklist.SaveCommand.ExecuteAsync();
        Assert.Equal("Checklist not found.", host.Toasts.Last());
        Assert.Equal(65, (double)(await server.Get("/api/mobile/v2/checklists"))[0]["details"][1]["measurementValue"]);

        // The first round stays, with the unsent inspection alone.
        checklist = await OpenChecklist(host, count: 2, details: 1);
        feeding = checklist.ItemSelectedCommand.ExecuteAsync(checklist.Items.Single());
        feedback = await host.Views.Get<ChecklistFeedbackViewModel>();
        await Steps.Until(() => feedback.Initialized, "the kept feedback");
        Assert.Equal("OK", Assert.Single(feedback.SelectedAnswers).Description);
        Assert.Equal(1.5, Assert.Single(feedback.Supplies).Consumed);
    }

    [Fact]
    public async Task VoucherIsShownAsPdfAndRejectedWithAReason()
    {
        await using var host = await AppHost.SignedIn("admin@demo", "admin123");
        var list = await host.Open<VoucherListViewModel>();
        await Steps.Until(() => list.Items?.Count == 2, "the vouchers");
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(v => v.Number == 501));
        var pdf = await host.Views.Get<VoucherAuthorizationPDFViewModel>();
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf.Report, 0, 4));

        var deciding = pdf.ShowAuthorizationModal.ExecuteAsync();
        var decision = await host.Views.Get<VoucherAuthorizationViewModel>();
        decision.AuthorizeValue = 1;
        await decision.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.Details), host.Alerts.Last());
        decision.Details = "Not in this month's budget";
        await decision.SaveCommand.ExecuteAsync();
        await deciding;

        Assert.False(host.Views.IsShown(pdf));
        var waiting = (await host.Server.Get("/api/mobile/v2/vouchers", "admin", "admin123")).AsArray();
        Assert.Equal(502, (int)Assert.Single(waiting)["number"]);
    }

    private static async Task FillIn(AppHost host, ProductivityNewViewModel report)
    {
        report.InactivityTime = 1.5;
        await host.Pick(report.FindTimeCodeCommand, "Downtime");
        await host.Pick(report.FindReasonCommand, "Power outage");
        await host.Pick(report.FindMovementCommand, "Stopped");
        await host.Pick(report.FindEquipmentCommand, "Boiler B-1");
    }

    [Fact]
    public async Task ProductivityNewsIsReportedForItsAssets()
    {
        await using var host = await AppHost.SignedIn();
        var list = await host.Open<ProductivityNewListViewModel>();
        await Steps.Until(() => list.Items?.Count == 1, "the productivity news");
        await list.NewWorkProductivityNewCommand.ExecuteAsync();
        var report = await host.Views.Get<ProductivityNewViewModel>();
        await report.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldLesserEqual0Error, AppResources.Time), host.Toasts.Last());

        await FillIn(host, report);
        report.Observations = "Boiler tripped";
        await report.SaveCommand.ExecuteAsync();
        Assert.False(host.Views.IsShown(report));

        var stored = (await host.Server.Get("/api/mobile/v2/productivity")).AsArray().Single(p => (int)p["number"] == 2);
        Assert.Equal("Boiler tripped", (string)stored["observations"]);
        Assert.Equal(2, (int)Assert.Single(stored["details"].AsArray())["assetId"]);
    }

    [Fact]
    public async Task OfflineChangesWaitAndSyncKeepsWhatTheServerRefusedAndReplacesWhatItAccepted()
    {
        await using var host = await AppHost.SignedIn(editData: d =>
        {
            var reports = d["productivity"]["1"].AsArray();
            reports[0]["workOrderId"] = null;
            var other = reports[0].DeepClone();
            (other["id"], other["number"]) = (2, 2);
            reports.Add(other);
        });
        var list = await host.Open<ProductivityNewListViewModel>();
        await Steps.Until(() => list.Items?.Count == 2, "the productivity news");
        Preferences.Set("connectionMode", "offline");
        // Meanwhile another device removes the report.
        await host.Server.Call("tech", "tech123", HttpMethod.Post, "/api/mobile/v2/productivity",
            new JsonArray(new JsonObject { ["id"] = 1, ["syncState"] = 3 }));

        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(p => p.Id == 1));
        var edited = await host.Views.Get<ProductivityNewViewModel>();
        edited.Observations = "Edited offline";
        await edited.SaveCommand.ExecuteAsync();
        await list.NewWorkProductivityNewCommand.ExecuteAsync();
        var added = await host.Views.Get<ProductivityNewViewModel>();
        await FillIn(host, added);
        await added.SaveCommand.ExecuteAsync();
        Assert.Equal(2, (int)Assert.Single((await host.Server.Get("/api/mobile/v2/productivity")).AsArray())["id"]);

        Preferences.Set("connectionMode", "online");
        await list.ForceSynchronizationCommand.ExecuteAsync();
        Assert.Equal("Productivity news not found.", host.Toasts.Last());
        var added3 = Assert.Single((await host.Server.Get("/api/mobile/v2/productivity")).AsArray(), p => (int)p["number"] == 3);
        Assert.Equal(3, list.Items.Count);
        var kept = list.Items.Single(p => p.Id == 1);
        Assert.Equal("Edited offline", (await host.Resolve<Syletix.Mobile.Core.Infraestructure.Services.Interfaces.IProductivityNewService>().GetById(1)).Observations);
        Assert.Equal(SynchronizationState.Updated, kept.SynchronizationState);
        var accepted = list.Items.Single(p => p.Number == 3);
        Assert.Equal(((int)added3["id"], SynchronizationState.Synchronized), (accepted.Id, accepted.SynchronizationState));
    }

    [Fact]
    public async Task TaskRemindersListTheOpenTasksPlannedUntilToday()
    {
        await using var host = await AppHost.SignedIn();
        var reminders = await host.Open<TaskRemindersListViewModel>();
        await Steps.Until(() => reminders.Items?.Count == 1, "the reminders");
        Assert.Equal(("Inspect", "Pump P-101"), (reminders.Items[0].Task, reminders.Items[0].Asset));
        reminders.SearchTerm = "boiler";
        Assert.Empty(reminders.Items);
        reminders.SearchTerm = "motor";
        Assert.Single(reminders.Items);

        // A refresh that can't reach the server keeps them.
        host.Server.Dispose();
        await reminders.ForceSynchronizationCommand.ExecuteAsync();
        Assert.Single(reminders.Items);
    }

    [Fact]
    public async Task AssetLifeSheetShowsTheRealizedTasksAndOpensTheAssetsAttachments()
    {
        await using var host = await AppHost.SignedIn();
        await host.Resolve<IMvxNavigationService>().Navigate<AssetLifeSheetViewModel>();
        var filter = await host.Views.Get<AssetLifeSheetFilterViewModel>();
        await filter.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.DateFrom), host.Alerts.Last());
        await host.Pick(filter.FindAssetCommand, "Pump P-101");
        Assert.Equal("01/01/2024", filter.DateFrom);
        // The attachments have no date range to fill in.
        filter.InformationType = filter.InformationTypes.Single(t => t.Value == "ATTACHMENTS");
        await filter.SaveCommand.ExecuteAsync();

        var sheet = await host.Views.Get<AssetLifeSheetViewModel>();
        var manual = Assert.IsType<AttachmentDto>(Assert.Single(sheet.Items));
        await sheet.ItemSelectedCommand.ExecuteAsync(manual);
        Assert.StartsWith("Pump P-101 manual", File.ReadAllText(Launcher.LastOpened));

        var filtering = sheet.FilterCommand.ExecuteAsync();
        filter = await host.Views.Get<AssetLifeSheetFilterViewModel>();
        filter.InformationType = filter.InformationTypes.Single(t => t.Value == "LIFE_SHEET");
        host.Dialogs.OnDatePrompt = c => new DateTime(2025, 1, 1);
        await filter.OnDateFromPickerCommand.Run();
        host.Dialogs.OnDatePrompt = c => DateTime.Today;
        await filter.OnDateToPickerCommand.Run();
        await filter.SaveCommand.ExecuteAsync();
        await filtering;
        Assert.IsNotType<AttachmentDto>(Assert.Single(sheet.Items));
    }

    [Fact]
    public async Task EntityFinderSearchesAndTakesAScannedCode()
    {
        await using var host = await AppHost.SignedIn();
        var list = await host.Open<ProductivityNewListViewModel>();
        await list.NewWorkProductivityNewCommand.ExecuteAsync();
        var report = await host.Views.Get<ProductivityNewViewModel>();

        var finding = report.FindEquipmentCommand.Run();
        var finder = await host.Views.Get<EntityFinderViewModel>();
        Assert.True(finder.ShowQRScanner);
        finder.SearchTerm = "boil";
        Assert.Equal("Boiler B-1", Assert.Single(finder.Items).Description);
        finder.SearchTerm = "";
        var codes = new Queue<string>(new[] { "UNKNOWN-1", "https://plant.example/asset?key=P-101" });
        MobileBarcodeScanner.OnScan = o => codes.Count > 0 ? codes.Dequeue() : null;
        finder.ScanQR.Execute();
        // The finder closes with the code when it shows again after the camera.
        finder.ViewAppeared();
        await finding;
        Assert.Equal("Pump P-101", Assert.Single(report.SelectedAssets).Description);
    }

    [Fact]
    public async Task AttachmentsOpenRecordAudioAndAreRemovedOrRestoredBeforeSaving()
    {
        await using var host = await AppHost.SignedIn();
        Permissions.OnRequest = p => PermissionStatus.Granted;
        var workOrder = await host.OpenWorkOrder(1001);
        await workOrder.ItemSelectedCommand.ExecuteAsync(workOrder.Items.OfType<WorkOrderTaskDto>().Single(t => t.Task.Description == "Lubricate"));
        var root = await host.Views.Get<WorkOrderTaskFeedbackRootViewModel>();
        await root.ShowInitialViewModelsCommand.ExecuteAsync(null);
        var attachments = await host.Views.Get<WorkOrderTaskFeedbackAttachmentsViewModel>();

        var leak = Assert.Single(attachments.Items);
        await attachments.ItemSelectedCommand.ExecuteAsync(leak);
        Assert.StartsWith("Leak seen", File.ReadAllText(Launcher.LastOpened));

        await attachments.AttachAudio.ExecuteAsync();
        Assert.True(attachments.IsRecording);
        await Task.Delay(200);
        await attachments.StopRecordAudio.ExecuteAsync();
        var audio = attachments.Items.Last();
        Assert.Equal("audio/wav", audio.FileType);
        attachments.RemoveItemCommand.Execute(1);
        Assert.DoesNotContain(audio, attachments.Items);
        attachments.UndoCommand.Execute(audio.Id);
        Assert.Contains(audio, attachments.Items);

        var details = await host.Views.Get<WorkOrderTaskFeedbackDetailsViewModel>();
        await Steps.Until(() => details.Initialized, "the task details");
        await details.SaveCommand.ExecuteAsync();
        var task = (await host.Server.Get("/api/mobile/v2/workorders"))[0]["tasks"].AsArray().Single(t => (int)t["id"] == 2);
        Assert.Contains(task["attachments"].AsArray(), a => ((string)a["name"]).StartsWith("AUD_") && (int)a["fileSize"] > 44);
    }
}
