using System.Windows.Input;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Syletix.Mobile.Example;

namespace Syletix.Mobile.Tests.Harness;

/// <summary>
/// What a user does on a screen: run a command and wait for it, call a view's method, type a
/// value, pick from the entity finder, open a work order.
/// </summary>
public static class Steps
{
    /// <summary>
    /// Runs the command and returns its work (commands exposed as ICommand start it and return),
    /// as the example host runs a typed command.
    /// </summary>
    public static Task Run(this ICommand command, object parameter = null) => Program.ExecuteCommand(command, parameter);

    /// <summary>
    /// Calls the view model's method as a view does (a swipe, a custom field's picker), as the
    /// example host runs a typed name that is no command, and returns what it returns.
    /// </summary>
    public static object Call(this object viewModel, string method, object argument = null) => Program.CallMethod(viewModel, method, argument);

    /// <summary>
    /// Sets a property by its path as typed in the example host (CustomFields.1.Value).
    /// </summary>
    public static Task Set(this object viewModel, string path, string value) => Program.Set(viewModel, path, value);

    /// <summary>
    /// Runs a Find command and picks the first item that matches in the entity finder it opens.
    /// </summary>
    public static async Task Pick(this AppHost host, ICommand find, Func<EntityDto, bool> which)
    {
        var running = find.Run();
        var finder = await host.Views.Get<EntityFinderViewModel>();
        await finder.ItemSelectedCommand.ExecuteAsync(finder.Items.First(which));
        await running.WaitAsync(TimeSpan.FromSeconds(30));
    }

    public static Task Pick(this AppHost host, ICommand find, string description) =>
        host.Pick(find, e => e.Description == description);

    /// <summary>
    /// Opens the work order from the work order list, once its tasks are listed.
    /// </summary>
    public static async Task<WorkOrderViewModel> OpenWorkOrder(this AppHost host, int number)
    {
        var list = await host.Open<WorkOrderListViewModel>();
        await Until(() => list.Items.Any(i => i.Number == number), "the work order list");
        await list.ItemSelectedCommand.ExecuteAsync(list.Items.Single(i => i.Number == number));
        var workOrder = await host.Views.Get<WorkOrderViewModel>();
        await Until(() => workOrder.Items?.Count > 0, "the task list");
        return workOrder;
    }

    /// <summary>
    /// Waits for what a screen does after a command returns (loads started and not awaited).
    /// </summary>
    public static async Task Until(Func<bool> condition, string what = "the condition")
    {
        bool Holds()
        {
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
        }

        for (var waited = 0; !Holds(); waited += 20)
        {
            if (waited > 15000)
                throw new TimeoutException("Timed out waiting for " + what);
            await Task.Delay(20);
        }
    }
}
