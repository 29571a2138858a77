/*
 * Runs the settings view model against an in-memory front. It checks that defaults load, that
 * flags and time strings map into PluginConfig on save, and that the save command is enabled only
 * for valid times.
 */
using System;
using System.Reactive.Linq;
using LazyCache;
using Plugin.App.Services;
using Plugin.App.Wpf.ViewModels;
using Plugin.Sdk.Wpf.ViewModels;
using Resto.Front.Api.InMemory;
using Serilog.Core;
using Xunit;

namespace Plugin.App.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Each call makes a new configuration service and cache over the given front.
        /// </summary>
        private static ConfiguratorViewModel Configurator(InMemoryFront front) => new ConfiguratorViewModel(Logger.None,
            new AppRouterScreen(), null, front, new PluginConfigurationService(front, new CachingService(), Logger.None));

        [Fact]
        public void Configurator_LoadsDefaults_AndSavesRulesToConfigXml()
        {
            var front = TestHost.NewFront(out _);
            var viewModel = Configurator(front);
            // With no saved config the delivery time shows as "00:00".
            viewModel.LoadConfig().Wait();
            Assert.Equal("00:00", viewModel.DeliveryTimeCloseTimeString);

            viewModel.DeliverySessionCloseIsActive = true;
            viewModel.DeliverySessionIsClosingOnWayStatus = true;
            viewModel.SelfDeliveryTimeCloseIsActive = true;
            viewModel.SelfDeliveryTimeIsClosingCookedStatus = true;
            viewModel.DeliveryStatusIsClosingDeliveredStatus = true; // правило выключено, статус отмечен
            viewModel.DeliveryTimeCloseTimeString = "07:05";
            viewModel.SelfDeliveryTimeCloseTimeString = "23:30";
            // Only the flags set above end up true; a status flag without IsActive still leaves
            // its rule inactive.
            viewModel.SaveConfigCommand.Execute().Wait();

            // A separate service with its own cache reads the saved config back, instead of
            // reusing the view model's service.
            var saved = new PluginConfigurationService(front, new CachingService(), Logger.None).Load();
            Assert.True(saved.DeliverySessionCloseRule.IsActive && saved.DeliverySessionCloseRule.IsClosingOnWayStatus);
            Assert.True(saved.SelfDeliveryTimeCloseRule.IsActive && saved.SelfDeliveryTimeCloseRule.IsClosingCookedStatus);
            Assert.False(saved.DeliveryTimeCloseRule.IsActive || saved.DeliveryStatusCloseRule.IsActive);
            // "07:05" is parsed as 7 h 5 min and "23:30" as 23 h 30 min.
            Assert.Equal(new TimeSpan(7, 5, 0), saved.DeliveryTimeCloseRule.Time);
            Assert.Equal(new TimeSpan(23, 30, 0), saved.SelfDeliveryTimeCloseRule.Time);
        }

        [Fact]
        public void SaveConfig_IsAvailableOnlyWhileBothTimesAreHoursAndMinutes()
        {
            var viewModel = Configurator(TestHost.NewFront(out _));
            // Kept valid so that only the delivery time decides whether saving is allowed.
            viewModel.SelfDeliveryTimeCloseTimeString = "00:00";

            bool CanSave(string time)
            {
                viewModel.DeliveryTimeCloseTimeString = time;
                // Reads the current value of the CanExecute observable right after the time
                // changes.
                return viewModel.SaveConfigCommand.CanExecute.FirstAsync().Wait();
            }

            Assert.False(CanSave(""));
            // "24:00" and "7:60" are both refused, while "07:05" is accepted.
            Assert.False(CanSave("24:00"));
            Assert.False(CanSave("7:60"));
            Assert.True(CanSave("07:05"));
        }
    }
}
