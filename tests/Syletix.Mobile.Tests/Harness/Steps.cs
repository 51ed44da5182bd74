using System.Windows.Input;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.ViewModels;

namespace Syletix.Mobile.Tests.Harness;

/// <summary>
/// What a user does on a screen: run a command and wait for it, pick from the entity finder.
/// </summary>
public static class Steps
{
    /// <summary>
    /// Runs the command and returns its work (commands exposed as ICommand start it and return).
    /// </summary>
    public static Task Run(this ICommand command, object parameter = null)
    {
        var executeAsync = command.GetType().GetMethods().FirstOrDefault(m => m.Name == "ExecuteAsync" && m.GetParameters().Length == 1);
        if (executeAsync != null)
            return (Task)executeAsync.Invoke(command, new[] { parameter });
        command.Execute(parameter);
        return Task.CompletedTask;
    }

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
