using System.Text.Json.Nodes;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using Syletix.Mobile.Tests.Harness;
using Xamarin.Essentials;
using Xunit;
using ZXing.Mobile;

namespace Syletix.Mobile.Tests;

/// <summary>Work orders, their tasks and the task feedback.</summary>
public class WorkOrderTests
{
    // The sample's second work order (of another user) given to the technician too.
    private static void TwoWorkOrders(JsonObject data) =>
        data["workOrders"]["1"].AsArray().Add(data["workOrders"]["2"][0].DeepClone());

    private static async Task<WorkOrderTaskFeedbackDetailsViewModel> OpenTask(AppHost host, WorkOrderViewModel workOrder, string task, string part = null)
    {
        var shown = host.Views.Shown.OfType<WorkOrderTaskFeedbackDetailsViewModel>().ToList();
        await workOrder.ItemSelectedCommand.ExecuteAsync(workOrder.Items.OfType<WorkOrderTaskDto>().Single(t => t.Task.Description == task && (part == null || t.Part.Description == part)));
        return await ShowTabs(host, shown);
    }

    // The feedback's tabs, as the root view shows them, once the details are loaded.
    private static async Task<WorkOrderTaskFeedbackDetailsViewModel> ShowTabs(AppHost host, List<WorkOrderTaskFeedbackDetailsViewModel> shown)
    {
        var root = await host.Views.Get<WorkOrderTaskFeedbackRootViewModel>();
        await root.ShowInitialViewModelsCommand.ExecuteAsync(null);
        await Steps.Until(() => host.Views.Shown.OfType<WorkOrderTaskFeedbackDetailsViewModel>().Except(shown).Any(), "the task's tabs");
        var details = await host.Views.Get<WorkOrderTaskFeedbackDetailsViewModel>();
        await Steps.Until(() => details.Initialized, "the task details");
        return details;
    }

    // The feedback of the work order's two tasks, selected together.
    private static async Task<WorkOrderTaskFeedbackDetailsViewModel> OpenBothTasks(AppHost host, WorkOrderViewModel workOrder)
    {
        var tasks = workOrder.Items.OfType<WorkOrderTaskDto>().ToList();
        await workOrder.EnterSelectMultipleCommand.ExecuteAsync(tasks[0]);
        await workOrder.ItemSelectedCommand.ExecuteAsync(tasks[1]);
        var shown = host.Views.Shown.OfType<WorkOrderTaskFeedbackDetailsViewModel>().ToList();
        await workOrder.MultipleFeedback.ExecuteAsync();
        return await ShowTabs(host, shown);
    }

    private static async Task<JsonNode> ServerWorkOrder(AppHost host, int id) =>
        (await host.Server.Get("/api/mobile/v2/workorders")).AsArray().Single(w => (int)w["id"] == id);

    [Fact]
    public async Task WorkOrderListSearchesFiltersAndFiltersByScannedAsset()
    {
        await using var host = await AppHost.SignedIn(editData: d =>
        {
            TwoWorkOrders(d);
            // A task planned for today, and one not planned yet.
            d["workOrders"]["1"][0]["tasks"][0]["plannedDate"] = DateTime.Today.ToString("s");
            d["workOrders"]["1"][0]["tasks"][1].AsObject().Remove("plannedDate");
        });
        var list = await host.Open<WorkOrderListViewModel>();
        await Steps.Until(() => list.Items?.Count == 2, "the work order list");

        list.SearchTerm = "boiler";
        Assert.Equal(1002, Assert.Single(list.Items).Number);
        list.SearchTerm = "";

        var filtering = list.FilterWorkOrderCommand.ExecuteAsync();
        var filter = await host.Views.Get<WorkOrderFilterViewModel>();
        filter.Filter = filter.FilterOptions.Single(o => o.Value == "TODAY");
        await filter.SaveCommand.ExecuteAsync();
        await filtering;
        await Steps.Until(() => list.Items.Count == 1, "today's work orders");
        Assert.Equal(1001, list.Items.Single().Number);
        filtering = list.FilterWorkOrderCommand.ExecuteAsync();
        filter = await host.Views.Get<WorkOrderFilterViewModel>();
        Assert.Equal("TODAY", filter.Filter.Value);
        filter.Filter = filter.FilterOptions.Single(o => o.Value == "ALL");
        await filter.SaveCommand.ExecuteAsync();
        await filtering;
        await Steps.Until(() => list.Items.Count == 2, "all work orders");

        MobileBarcodeScanner.OnScan = o => "https://plant.example/asset?key=B-1";
        await list.ScanQRCommand.ExecuteAsync();
        Assert.Equal(1002, Assert.Single(list.Items).Number);
        MobileBarcodeScanner.OnScan = o => "X-404";
        await list.ScanQRCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldNotFound, "Asset"), host.Toasts.Last());
    }

    [Fact]
    public async Task WorkOrderIsEditedAndGetsANewTaskOnTheServer()
    {
        await using var host = await AppHost.SignedIn();
        var workOrder = await host.OpenWorkOrder(1001);
        Assert.Equal(3, workOrder.Items.Count);

        var editing = workOrder.EditWorkOrderCommand.ExecuteAsync();
        var edit = await host.Views.Get<WorkOrderEditViewModel>();
        await Steps.Until(() => edit.StartDate == "01/06/2025", "the work order's dates");
        edit.EndDate = "01/06/2025";
        await edit.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, "End"), host.Alerts.Last());
        edit.EndTime = "07:00";
        await edit.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.StartDateGreaterThanEndDateError, "Start", "End"), host.Alerts.Last());
        edit.EndTime = "17:00";
        edit.Details = "Monthly preventive, pump seal replaced";
        await edit.SaveCommand.ExecuteAsync();
        await editing;
        var stored = await ServerWorkOrder(host, 1);
        Assert.Equal("Monthly preventive, pump seal replaced", (string)stored["details"]);
        Assert.Equal("2025-06-01T17:00:00", (string)stored["endDate"]);

        var adding = workOrder.AddTaskCommand.ExecuteAsync();
        var add = await host.Views.Get<WorkOrderAddTaskViewModel>();
        await add.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, "Asset"), host.Alerts.Last());
        await host.Pick(add.FindAssetCommand, "Pump P-101");
        await host.Pick(add.FindPartCommand, "Motor");
        await host.Pick(add.FindTaskCommand, "Inspect");
        await host.Pick(add.FindUrgencyCommand, "Urgent");
        await add.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.DuplicatedTask, "Task"), host.Alerts.Last());
        Assert.True(host.Views.IsShown(add), "a refused task keeps its form open");
        await host.Pick(add.FindTaskCommand, "Lubricate");
        await add.SaveCommand.ExecuteAsync();
        await adding;
        var tasks = (await ServerWorkOrder(host, 1))["tasks"].AsArray();
        Assert.Contains(tasks, t => (string)t["task"] == "Lubricate" && (string)t["part"] == "Motor");
        await Steps.Until(() => workOrder.Items.Count == 4, "the new task in the list");

        // A task added in the app has no expected time; its feedback opens all the same.
        await OpenTask(host, workOrder, "Lubricate", "Motor");
        await host.Views.Get<WorkOrderTaskFeedbackStaffViewModel>();
    }

    [Fact]
    public async Task WorkOrderTasksAreSearchedByTheirType()
    {
        await using var host = await AppHost.SignedIn();
        var workOrder = await host.OpenWorkOrder(1001);
        workOrder.SearchTerm = "preventive";
        Assert.Equal(2, workOrder.Items.Count);
    }

    [Fact]
    public async Task WorkOrderTasksAreSearchedWithATaskFromAWorkRequestAmongThem()
    {
        // A task generated from a request has no part and no task until it is completed.
        await using var host = await AppHost.SignedIn(editData: d =>
        {
            var fromRequest = d["workOrders"]["1"][0]["tasks"][0].DeepClone().AsObject();
            foreach (var key in new[] { "partId", "partKey", "part", "taskId", "taskKey", "task" })
                fromRequest.Remove(key);
            fromRequest["id"] = 3;
            d["workOrders"]["1"][0]["tasks"].AsArray().Add(fromRequest);
        });
        var workOrder = await host.OpenWorkOrder(1001);
        workOrder.SearchTerm = "seal";
        Assert.Equal("Lubricate", Assert.Single(workOrder.Items.OfType<WorkOrderTaskDto>()).TaskString);
    }

    [Fact]
    public async Task WorkOrderOpensAfterATaskIsAddedFromItsWorkRequest()
    {
        await using var host = await AppHost.SignedIn();
        var requests = await host.Open<WorkRequestListViewModel>();
        await Steps.Until(() => requests.Items?.Count == 2, "the work request list");
        await requests.EnterSelectMultipleCommand.ExecuteAsync(requests.Items.Single(i => i.Number == 1));
        var generating = requests.CreateWorkOrderCommand.ExecuteAsync();
        var generate = await host.Views.Get<WorkRequestGenerateWorkOrderViewModel>();
        await Steps.Until(() => generate.Initialized, "the generation form");
        await generate.SaveCommand.ExecuteAsync();
        await generating;

        var workOrder = await host.OpenWorkOrder(1003);
        var adding = workOrder.AddTaskFromWorkRequestCommand.ExecuteAsync(workOrder.Items.Single());
        var add = await host.Views.Get<WorkOrderAddTaskViewModel>();
        await host.Pick(add.FindPartCommand, "Burner");
        await host.Pick(add.FindTaskCommand, "Inspect");
        await add.SaveCommand.ExecuteAsync();
        await adding;
        workOrder = await host.OpenWorkOrder(1003);
        Assert.Equal(2, workOrder.Items.OfType<WorkOrderTaskDto>().Count(t => t.WorkRequest.Number == 1));
    }

    [Fact]
    public async Task ComplementaryTaskIsSignedByTheChosenStaff()
    {
        await using var host = await AppHost.SignedIn(editData: d => d["workOrders"]["1"][0]["complementaryTasks"][0]["initial"] = true);
        Permissions.OnRequest = p => PermissionStatus.Granted;
        var workOrder = await host.OpenWorkOrder(1001);
        var signOff = workOrder.Items.OfType<WorkOrderComplementaryTaskDto>().Single();

        host.Dialogs.OnActionSheet = c => c.Options.Single(o => o.Text == AppResources.Done);
        await workOrder.ItemSelectedCommand.ExecuteAsync(signOff);
        var signature = await host.Views.Get<WorkOrderComplementaryTaskSignatureViewModel>();
        await signature.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.Staff), host.Toasts.Last());
        await host.Pick(signature.FindStaffCommand, e => e.Id == 1);
        signature.GetData = () => Task.FromResult<byte[]>(null);
        await signature.SaveCommand.ExecuteAsync();
        Assert.Equal(AppResources.EmptySignature, host.Toasts.Last());
        signature.GetData = () => Task.FromResult(new byte[] { 137, 80, 78, 71 });
        await signature.SaveCommand.ExecuteAsync();

        await Steps.Until(() => host.Toasts.Contains(AppResources.Done), "the feedback");
        var stored = (await ServerWorkOrder(host, 1))["complementaryTasks"][0];
        Assert.True((bool)stored["realized"]);
        Assert.Equal(1, (int)stored["staffId"]);
    }

    [Fact]
    public async Task TaskFeedbackSendsResultsStaffSpecialtiesMaterialsAndTools()
    {
        await using var host = await AppHost.SignedIn();
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenTask(host, workOrder, "Inspect");

        var staff = await host.Views.Get<WorkOrderTaskFeedbackStaffViewModel>();
        var adding = staff.NewStaffCommand.ExecuteAsync();
        var addStaff = await host.Views.Get<WorkOrderTaskFeedbackAddStaffViewModel>();
        await host.Pick(addStaff.FindStaffCommand, e => e.Id == 2);
        addStaff.InsumedTimeHour = "1";
        await addStaff.SaveCommand.ExecuteAsync();
        await adding;

        var specialties = await host.Views.Get<WorkOrderTaskFeedbackSpecialtyViewModel>();
        adding = specialties.NewSpecialtyCommand.ExecuteAsync();
        var addSpecialty = await host.Views.Get<WorkOrderTaskFeedbackAddSpecialtyViewModel>();
        await host.Pick(addSpecialty.FindSpecialtyCommand, "Electrician");
        addSpecialty.Amount = "1";
        addSpecialty.ExpectedTimeHour = "2";
        await addSpecialty.SaveCommand.ExecuteAsync();
        await adding;
        // The task's mechanic is removed, with nothing added after it.
        await specialties.RemoveItemCommand.ExecuteAsync(specialties.Items.ToList().FindIndex(i => i.Specialty.Description == "Mechanic"));

        var tools = await host.Views.Get<WorkOrderTaskFeedbackToolViewModel>();
        adding = tools.NewMaterialCommand.ExecuteAsync();
        var addTool = await host.Views.Get<WorkOrderTaskFeedbackAddToolViewModel>();
        await host.Pick(addTool.FindSupplyCommand, "Wrench set");
        addTool.Necessary = "1";
        await addTool.SaveCommand.ExecuteAsync();
        await adding;

        await host.Pick(details.FindFailureCommand, "Leak");
        details.RealizationDateDate = DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy");
        details.RealizationDateTime = "10:00";
        await details.SaveCommand.ExecuteAsync();
        // The task's grease has no consumed quantity yet.
        Assert.Contains(string.Format(AppResources.ConsumedEmptyError, "Grease"), host.Toasts);

        var materials = await host.Views.Get<WorkOrderTaskFeedbackMaterialViewModel>();
        var editing = materials.ItemSelectedCommand.ExecuteAsync(materials.Items.Single(m => m.Supply.Description == "Grease"));
        var grease = await host.Views.Get<WorkOrderTaskFeedbackAddMaterialViewModel>();
        grease.Consumed = "2";
        grease.Cost = "30 EUR";
        await grease.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.Cost), host.Alerts.Last());
        (grease.Total, grease.Cost) = (true, "30");
        await grease.SaveCommand.ExecuteAsync();
        await editing;
        // Opened again, the total is shown as it was entered and saved unchanged.
        editing = materials.ItemSelectedCommand.ExecuteAsync(materials.Items.Single(m => m.Supply.Description == "Grease"));
        grease = await host.Views.Get<WorkOrderTaskFeedbackAddMaterialViewModel>();
        await grease.SaveCommand.ExecuteAsync();
        await editing;
        adding = materials.NewMaterialCommand.ExecuteAsync();
        var addMaterial = await host.Views.Get<WorkOrderTaskFeedbackAddMaterialViewModel>();
        // Found by its key, typed as it is printed.
        var finding = addMaterial.FindSupplyCommand.Run();
        var finder = await host.Views.Get<EntityFinderViewModel>();
        finder.SearchTerm = "SK-1";
        await finder.ItemSelectedCommand.ExecuteAsync(Assert.Single(finder.Items));
        await finding;
        addMaterial.Necessary = "1";
        addMaterial.Consumed = "1";
        await addMaterial.SaveCommand.ExecuteAsync();
        await adding;

        await details.SaveCommand.ExecuteAsync();
        var task = (await ServerWorkOrder(host, 1))["tasks"].AsArray().Single(t => (int)t["id"] == 1);
        Assert.StartsWith(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "T10:00", (string)task["realizationDate"]);
        Assert.Equal("Leak", (string)task["failure"]);
        var resources = task["resources"].AsArray();
        Assert.Contains(resources, r => (int)r["resource"] == 2 && (int)r["entityId"] == 2);
        Assert.Contains(resources, r => (int)r["resource"] == 1 && (int)r["entityId"] == 22);
        Assert.Contains(resources, r => (int)r["resource"] == 3 && (int)r["entityId"] == 3 && (double)r["consumed"] == 1);
        Assert.Contains(resources, r => (int)r["resource"] == 3 && (int)r["entityId"] == 1 && (double)r["consumed"] == 2 && (double)r["cost"] == 15);
        Assert.DoesNotContain(resources, r => (int)r["resource"] == 1 && (int)r["entityId"] == 21);
        Assert.Contains(resources, r => (int)r["resource"] == 4 && (int)r["entityId"] == 2);
    }

    [Fact]
    public async Task CancellingATaskKeepsItsFeedbackOpenUntilSavedWithDetails()
    {
        await using var host = await AppHost.SignedIn();
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenTask(host, workOrder, "Inspect");
        var root = await host.Views.Get<WorkOrderTaskFeedbackRootViewModel>();

        details.TaskState = details.TaskStates.Single(s => s.Value == "CANCELED");
        Assert.True(host.Views.IsShown(root));
        Assert.Equal(MessageType.HideItems, root.MessageType);
        await details.SaveCommand.ExecuteAsync();
        Assert.Contains(string.Format(AppResources.FieldEmptyError, AppResources.Details), host.Toasts);
        details.Details = "No access to the pump room";
        await details.SaveCommand.ExecuteAsync();
        var task = (await ServerWorkOrder(host, 1))["tasks"].AsArray().Single(t => (int)t["id"] == 1);
        Assert.True((bool)task["canceled"]);
        Assert.False(host.Views.IsShown(root));
    }

    [Fact]
    public async Task RefusedTaskFeedbackSaveShowsWhyAndNoDone()
    {
        await using var host = await AppHost.SignedIn();
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenTask(host, workOrder, "Inspect");

        details.InsumedTimeMinutes = "75";
        await details.SaveCommand.ExecuteAsync();
        Assert.Equal(AppResources.InvalidMinutes, host.Toasts.Last());
        Assert.DoesNotContain(AppResources.Done, host.Toasts);
        Assert.True(host.Views.IsShown(await host.Views.Get<WorkOrderTaskFeedbackRootViewModel>()));
    }

    [Fact]
    public async Task TaskFeedbackMovesTheAssetToWhereItIsAndShowsTheInstructive()
    {
        await using var host = await AppHost.SignedIn(editData: d => d["tasks"][0]["details"] = "Check the seal first");
        Permissions.OnRequest = p => PermissionStatus.Granted;
        Geolocation.OnGetLocation = r => new Location(-34.5, -58.5);
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenTask(host, workOrder, "Inspect");

        var map = await host.Views.Get<WorkOrderTaskFeedbackMapViewModel>();
        await map.UpdateLocation.ExecuteAsync();
        var location = await host.Views.Get<Syletix.Mobile.Core.ViewModels.WorkOrderTaskFeedbackUpdateLocationViewModel>();
        location.AssetLayoutState = location.AssetLayoutStates.Single(s => s.Value == "NO");
        await location.SaveCommand.ExecuteAsync();
        await details.SaveCommand.ExecuteAsync();
        var pump = (await host.Server.Get("/api/mobile/v2/entities/assets")).AsArray().Single(a => (int)a["id"] == 1);
        Assert.Equal((-34.5, -58.5), ((double)pump["latitude"], (double)pump["longitude"]));

        var instructive = Assert.Single(host.Views.Shown.OfType<WorkOrderTaskInstructiveViewModel>());
        Assert.Equal("Check the seal first", instructive.Instructive);
    }

    [Fact]
    public async Task TaskTimeHistoryRecordsStartPauseAndFinish()
    {
        // The task's grease is already counted, so the task can be finished.
        await using var host = await AppHost.SignedIn(editData: d => d["workOrders"]["1"][0]["tasks"][0]["resources"][2]["consumed"] = 2);
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenTask(host, workOrder, "Inspect");
        Assert.True(details.ShowPlay);

        await details.PlayStopCommand.ExecuteAsync(true);
        Assert.True(details.ShowStop);
        await details.SaveCommand.ExecuteAsync();
        Assert.Contains(host.Notifications.Notifications, n => n.Id == -300000001 && n.Payload["category"] == "RUNNING_TASK");
        Assert.True(await host.Resolve<IWorkOrderService>().HasRunningTasks());

        details = await OpenTask(host, workOrder, "Inspect");
        Assert.True(details.ShowStop);
        var stopping = details.PlayStopCommand.ExecuteAsync(false);
        var pause = await host.Views.Get<WorkOrderTaskFeedbackPauseTaskViewModel>();
        pause.Reason = "Waiting for parts";
        await pause.SaveCommand.ExecuteAsync();
        await stopping;
        Assert.True(details.ShowPlay);
        Assert.True(string.IsNullOrEmpty(details.RealizationDateDate));

        await details.PlayStopCommand.ExecuteAsync(true);
        stopping = details.PlayStopCommand.ExecuteAsync(false);
        var stop = await host.Views.Get<WorkOrderTaskFeedbackPauseTaskViewModel>();
        Assert.NotSame(pause, stop);
        await stop.StopItemClickCommand.ExecuteAsync();
        await stop.SaveCommand.ExecuteAsync();
        await stopping;
        Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), details.RealizationDateDate);
        Assert.False(details.ShowPlay || details.ShowStop);

        await details.SaveCommand.ExecuteAsync();
        Assert.DoesNotContain(host.Notifications.Notifications, n => n.Id == -300000001);
        Assert.False(await host.Resolve<IWorkOrderService>().HasRunningTasks());
        var task = (await ServerWorkOrder(host, 1))["tasks"].AsArray().Single(t => (int)t["id"] == 1);
        Assert.NotNull((string)task["realizationDate"]);
        var history = task["timeHistory"].AsArray();
        Assert.Equal(2, history.Count);
        Assert.Contains(history, h => (string)h["reason"] == "Waiting for parts" && (int)h["staffId"] == 1);
    }

    [Fact]
    public async Task TasksAreOfferedInOrderAndMultipleFeedbackNeedsASelection()
    {
        await using var host = await AppHost.SignedIn(editData: d => d["workOrders"]["1"][0]["complementaryTasks"][0]["initial"] = true);
        var workOrder = await host.OpenWorkOrder(1001);

        // An initial complementary task comes before the work.
        await workOrder.ItemSelectedCommand.ExecuteAsync(workOrder.Items.OfType<WorkOrderTaskDto>().First());
        Assert.DoesNotContain(host.Views.Shown, v => v is WorkOrderTaskFeedbackRootViewModel);

        await workOrder.MultipleFeedback.ExecuteAsync();
        Assert.Equal(AppResources.NoTasksSelectedForFeedback, host.Toasts.Last());
    }

    [Fact]
    public async Task MultipleFeedbackOfTwoTasksReachesTheServer()
    {
        await using var host = await AppHost.SignedIn();
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenBothTasks(host, workOrder);

        await details.SaveCommand.ExecuteAsync();
        // The signed-in technician is the staff of both.
        var stored = (await ServerWorkOrder(host, 1))["tasks"].AsArray();
        Assert.All(stored, t => Assert.Contains(t["resources"].AsArray(), r => (int)r["resource"] == 2 && (int)r["entityId"] == 1));
    }

    [Fact]
    public async Task MultipleFeedbackTimerSplitsItsTimeWhenATaskHasNoExpectedTime()
    {
        // The second task has no expected time; the first one's grease is already counted.
        await using var host = await AppHost.SignedIn(editData: d => d["workOrders"]["1"][0]["tasks"][0]["resources"][2]["consumed"] = 2);
        var workOrder = await host.OpenWorkOrder(1001);
        var details = await OpenBothTasks(host, workOrder);

        await details.PlayStopCommand.ExecuteAsync(true);
        var stopping = details.PlayStopCommand.ExecuteAsync(false);
        var stop = await host.Views.Get<WorkOrderTaskFeedbackPauseTaskViewModel>();
        await stop.StopItemClickCommand.ExecuteAsync();
        await stop.SaveCommand.ExecuteAsync();
        await stopping;
        await details.SaveCommand.ExecuteAsync();

        var stored = (await ServerWorkOrder(host, 1))["tasks"].AsArray();
        Assert.Single(stored.Single(t => (int)t["id"] == 1)["timeHistory"].AsArray());
        Assert.Equal(2, stored.Single(t => (int)t["id"] == 2)["timeHistory"].AsArray().Count);
    }
}
