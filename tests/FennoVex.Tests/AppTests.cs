/*
 * Signs a user up, then reflects over the App assembly for every concrete MvxViewModel that is not
 * a cell view model and asks the Mvx container to construct each one. Failures are collected as a
 * name and a message instead of being thrown, so one run lists every screen that cannot be built.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.Core.MvvmCore;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

namespace FennoVex.Tests
{
    [Collection("App")]
    public class AppTests
    {
        [Fact]
        public async Task Every_screen_view_model_can_be_built_from_the_registrations()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("screens@example.com");

            var screens = typeof(App).Assembly.GetTypes()
                .Where(t => typeof(MvxViewModel).IsAssignableFrom(t) && !t.IsAbstract && !typeof(BaseCellViewModel).IsAssignableFrom(t))
                .ToList();
            // Uses the inner exception's message when there is one, because construction errors
            // come out wrapped.
            var failures = screens
                .Select(t => { try { Mvx.IocConstruct(t); return null; } catch (Exception e) { return t.Name + ": " + (e.InnerException ?? e).Message; } })
                .Where(f => f != null)
                .ToList();

            // Requiring more than 40 screens guards against a filter that matches nothing and
            // would pass with an empty failure list.
            Assert.True(screens.Count > 40);
            Assert.Empty(failures);
        }
    }
}
