using System.Text.Json.Nodes;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.Common;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using Syletix.Mobile.Tests.Harness;
using Xamarin.Essentials;
using Xunit;

namespace Syletix.Mobile.Tests;

/// <summary>Work requests: list, create, edit, generate a work order, authorize; required fields; deleting and restoring.</summary>
public class WorkRequestTests
{
    private static async Task<WorkRequestListViewModel> OpenList(AppHost host, int count)
    {
        var list = await host.Open<WorkRequestListViewModel>();
        await Steps.Until(() => list.Items?.Count == count, "the work request list");
        return list;
    }

    private static async Task<WorkRequestViewModel> ShowTabs(AppHost host)
    {
        var root = await host.Views.Get<WorkRequestRootViewModel>();
        await root.ShowInitialViewModelsCommand.ExecuteAsync(null);
        var request = await host.Views.Get<WorkRequestViewModel>();
        await Steps.Until(() => request.Initialized, "the work request");
        return request;
    }

    private static async Task<JsonArray> ServerRequests(AppHost host) =>
        (await host.Server.Get("/api/mobile/v2/workrequests")).AsArray();

    [Fact]
    public async Task WorkRequestIsCreatedThroughItsCategoryAndLayout()
    {
        await using var host = await AppHost.SignedIn(editData: d =>
        {
            var categories = d["categories"].AsArray();
            var electrical = categories[1].DeepClone().AsObject();
            electrical["id"] = "c0000000-0000-0000-0000-000000000003";
            electrical["description"] = "Electrical failure";
            electrical["details"] = new JsonArray();
            categories.Add(electrical);
            // Requests are located first (FilterLocation).
            d["users"][0]["systemConfiguration"].AsArray().Add(new JsonObject { ["systemParameterId"] = 77, ["enabled"] = true, ["value"] = "" });
        });
        var list = await OpenList(host, 2);
        list.SearchTerm = "pump";
        Assert.Equal(2, Assert.Single(list.Items).Number);
        list.SearchTerm = "";

        var creating = list.NewWorkRequestCommand.ExecuteAsync();
        var category = await host.Views.Get<WorkRequestCategoryViewModel>();
        var requests = category.Items.Single(c => c.Description == "Requests");
        await category.ItemSelectedCommand.ExecuteAsync(requests);
        Assert.True(host.Views.IsShown(category));
        await category.ItemSelectedCommand.ExecuteAsync(requests.Children.Single(c => c.Description == "Mechanical failure"));

        var layout = await host.Views.Get<LayoutViewModel>();
        await Steps.Until(() => layout.Initialized, "the layouts");
        layout.SearchTerm = "work";
        var workshop = Assert.Single(layout.Items);
        Assert.Equal("Workshop", workshop.Description);
        await layout.ItemSelectedCommand.ExecuteAsync(workshop);
        await creating;

        var request = await ShowTabs(host);
        await request.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, "Asset"), host.Toasts.Last());
        var finding = request.FindEquipmentCommand.Run();
        var finder = await host.Views.Get<EntityFinderViewModel>();
        // Only the assets of the chosen layout are offered.
        await finder.ItemSelectedCommand.ExecuteAsync(Assert.Single(finder.Items));
        await finding;
        Assert.Equal("Pump P-101", request.SelectedAsset.Description);
        await request.SaveCommand.ExecuteAsync();

        await Steps.Until(() => host.Toasts.Contains(AppResources.Done), "the save");
        var stored = (await ServerRequests(host)).Single(w => (int)w["number"] == 3);
        Assert.Equal(1, (int)stored["assetId"]);
        Assert.Equal("c0000000-0000-0000-0000-000000000002", (string)stored["categoryId"]);
        Assert.Equal(4, (int?)stored["urgencyLevelId"]);
    }

    [Fact]
    public async Task WorkRequestIsViewedWithItsCommentsAndEditedWithAnAttachment()
    {
        await using var host = await AppHost.SignedIn();
        var list = await OpenList(host, 2);
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(i => i.Number == 1));
        var request = await ShowTabs(host);
        Assert.Equal("Boiler B-1", request.SelectedAsset.Description);
        var comments = await host.Views.Get<WorkRequestCommentsSolutionViewModel>();
        Assert.Contains("Gas valve checked", comments.WorkRequest.CommentsSolution);

        await host.Pick(request.FindUrgencyCommand, "Normal");
        var attachments = await host.Views.Get<Syletix.Mobile.Core.ViewModels.WorkRequestAttachmentsViewModel>();
        Permissions.OnRequest = p => PermissionStatus.Granted;
        await attachments.AttachAudio.ExecuteAsync();
        await attachments.StopRecordAudio.ExecuteAsync();
        Assert.Equal(2, attachments.Items.Count);
        await request.SaveCommand.ExecuteAsync();

        await Steps.Until(() => host.Toasts.Contains(AppResources.Done), "the save");
        var stored = (await ServerRequests(host)).Single(w => (int)w["id"] == 1);
        Assert.Equal("Normal", (string)stored["urgencyLevel"]);
        Assert.Contains(stored["attachments"].AsArray(), a => ((string)a["name"]).StartsWith("AUD_"));

        // A required date picked without a time is the start of that day.
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(i => i.Number == 2));
        request = await ShowTabs(host);
        request.Date = "10/06/2025";
        await request.SaveCommand.ExecuteAsync();
        await Steps.Until(() => host.Toasts.Count(t => t == AppResources.Done) == 2, "the second save");
        Assert.Equal("2025-06-10T00:00:00", (string)(await ServerRequests(host)).Single(w => (int)w["id"] == 2)["requiredDate"]);
    }

    [Fact]
    public async Task SelectedWorkRequestsGenerateAWorkOrder()
    {
        // The second request gets the required date that a selectable one needs.
        await using var host = await AppHost.SignedIn(editData: d => d["workRequests"][1]["requiredDate"] = "2025-06-06T00:00:00");
        var list = await OpenList(host, 2);
        await list.CreateWorkOrderCommand.ExecuteAsync();
        Assert.Equal(AppResources.NoItemsSelected, host.Alerts.Last());

        await list.EnterSelectMultipleCommand.ExecuteAsync(list.Items.Single(i => i.Number == 1));
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(i => i.Number == 2));
        Assert.Equal(2, list.SelectedItems.Count);
        var generating = list.CreateWorkOrderCommand.ExecuteAsync();
        var generate = await host.Views.Get<WorkRequestGenerateWorkOrderViewModel>();
        await Steps.Until(() => generate.Initialized, "the generation form");
        await generate.SaveCommand.ExecuteAsync();
        await generating;

        var workOrders = await host.Resolve<IWorkOrderService>().GetList();
        var generated = workOrders.Single(w => w.Number == 1003);
        Assert.All(await ServerRequests(host), r => Assert.Equal(generated.Id, (int)r["workOrderId"]));
    }

    [Fact]
    public async Task AdministratorAuthorizesAnUrgentWorkRequest()
    {
        await using var host = await AppHost.SignedIn("admin@demo", "admin123");
        var list = await host.Open<WorkRequestAuthorizationListViewModel>();
        await Steps.Until(() => list.Items?.Count == 1, "the requests to authorize");
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single());
        var request = await ShowTabs(host);

        host.Dialogs.OnActionSheet = c => c.Options.Single(o => o.Text == AppResources.Authorize);
        request.Authorize.Execute();
        await Steps.Until(() => host.Toasts.Contains(AppResources.Done), "the authorization");
        Assert.True((bool)(await ServerRequests(host)).Single(w => (int)w["id"] == 1)["authorize"]);
    }

    [Fact]
    public async Task RequiredFieldsOfTheFieldConfigurationMustBeFilledIn()
    {
        await using var host = await AppHost.SignedIn(editData: d =>
        {
            foreach (var field in d["fieldConfiguration"].AsArray())
                field["required"] = true;
        });
        var list = await OpenList(host, 2);
        var creating = list.NewWorkRequestCommand.ExecuteAsync();
        var request = await ShowTabs(host);
        await creating;
        await host.Pick(request.FindEquipmentCommand, "Boiler B-1");

        await request.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, "Project"), host.Toasts.Last());
        await host.Pick(request.FindProjectCommand, "Maintenance 2025");
        await request.SaveCommand.ExecuteAsync();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, "Contact phone"), host.Toasts.Last());
        await request.Set("CustomFields.1.Value", "555-0199");
        await request.SaveCommand.ExecuteAsync();

        await Steps.Until(() => host.Toasts.Contains(AppResources.Done), "the save");
        var stored = (await ServerRequests(host)).Single(w => (int)w["number"] == 3);
        Assert.Equal(5, (int)stored["projectId"]);
        Assert.Equal("555-0199", (string)stored["customFields"][0]["value"]);
    }

    [Fact]
    public async Task SwipedItemsCanBeRestoredUntilTheDeletionIsConfirmed()
    {
        await using var host = await AppHost.SignedIn();
        var list = await OpenList(host, 2);
        var request = list.Items.Single(i => i.Number == 2);
        Assert.True(list.RemoveItemCommand(request));
        Assert.DoesNotContain(request, list.Items);
        list.UndoCommand.Execute(request.Id);
        Assert.Contains(request, list.Items);
        list.RemoveItemCommand(request);
        await list.DeleteSwipedItemCommand.ExecuteAsync(request);
        Assert.DoesNotContain(await ServerRequests(host), w => (int)w["id"] == 2);

        var workOrder = await host.OpenWorkOrder(1001);
        var task = workOrder.Items.OfType<WorkOrderTaskDto>().Single(t => t.Task.Description == "Lubricate");
        Assert.True((bool)workOrder.Call("RemoveItemCommand", task));
        Assert.DoesNotContain(task, workOrder.Items);
        workOrder.UndoCommand.Execute(task.Id);
        Assert.Contains(workOrder.Items, t => t is WorkOrderTaskDto d && d.Id == task.Id);
        workOrder.Call("RemoveItemCommand", task);
        await workOrder.DeleteSwipedItemCommand.ExecuteAsync(task);
        var tasks = (await host.Server.Get("/api/mobile/v2/workorders"))[0]["tasks"].AsArray();
        Assert.DoesNotContain(tasks, t => (string)t["task"] == "Lubricate");
    }
}
